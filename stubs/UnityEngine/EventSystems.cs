// Stand-in for Unity's UnityEngine.EventSystems: the current EventSystem with its selected object and
// input module, the click handler interface and its event data. There is no pointer raycasting here:
// the host names the object that is clicked.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public GameObject pointerPress;   // the object whose handler receives the click

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public class BaseInputModule : Behaviour { }

    public class StandaloneInputModule : BaseInputModule { }

    public class EventSystem : Behaviour
    {
        static EventSystem()
        {
            Engine.OnReset += () => current = null;
        }

        /// <summary>The EventSystem enabled last (or another still enabled once it is disabled).</summary>
        public static EventSystem current { get; set; }

        GameObject selected;

        public GameObject currentSelectedGameObject { get { return selected; } }

        public void SetSelectedGameObject(GameObject selected) { this.selected = selected; }

        /// <summary>The first enabled input module on this object.</summary>
        public BaseInputModule currentInputModule
        {
            get
            {
                foreach (var m in GetComponents<BaseInputModule>())
                    if (m.isActiveAndEnabled) return m;
                return null;
            }
        }

        void OnEnable() { current = this; }

        // Another enabled EventSystem (the one kept across scenes) takes over when the current one goes.
        void OnDisable()
        {
            if (!ReferenceEquals(current, this)) return;
            current = null;
            foreach (var e in Engine.ActiveComponents<EventSystem>())
                if (e != this && e.isActiveAndEnabled) current = e;
        }
    }
}
