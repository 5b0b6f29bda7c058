// Stand-in for Unity's UI components (UnityEngine.UI: Graphic, Text, Image, Selectable, Button,
// ScrollRect): their state only, nothing is drawn. A Button takes clicks as an IPointerClickHandler
// and calls its onClick while it is active and interactable.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Something drawn on the UI: its tint and its rectangle.</summary>
    public class Graphic : Behaviour
    {
        [SerializeField] Color m_Color = Color.white;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }

        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Image : Graphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

        /// <summary>The shown part of a filled image, kept in [0, 1].</summary>
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

        /// <summary>Sizes the rectangle to the sprite's own size; without a sprite nothing changes.</summary>
        public void SetNativeSize()
        {
            if (m_Sprite == null) return;
            rectTransform.sizeDelta = new Vector2(m_Sprite.rect.width, m_Sprite.rect.height);
        }
    }

    /// <summary>A UI control that can be turned off (interactable) and that has a target image.</summary>
    public class Selectable : Behaviour
    {
        [SerializeField] bool m_Interactable = true;
        [SerializeField] Image m_Image;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

        /// <summary>The image the control shows; when none is set, the Image on the same object.</summary>
        public Image image
        {
            get { return m_Image != null ? m_Image : GetComponent<Image>(); }
            set { m_Image = value; }
        }

        public bool IsActive() { return isActiveAndEnabled; }
        public bool IsInteractable() { return m_Interactable; }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) return;
            m_OnClick.Invoke();
        }
    }

    /// <summary>A scrolled view: its content and how far it is scrolled (1 top, 0 bottom).</summary>
    public class ScrollRect : Behaviour
    {
        [SerializeField] RectTransform m_Content;
        float vertical = 1f;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }

        public float verticalNormalizedPosition
        {
            get { return vertical; }
            set { vertical = Mathf.Clamp01(value); }
        }
    }
}
