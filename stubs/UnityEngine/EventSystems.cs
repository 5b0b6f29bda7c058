// Stand-in for Unity's UnityEngine.EventSystems: the current EventSystem with its selected object and
// input module, the click handler interface and its event data. There is no pointer raycasting here:
// the host names the object that is clicked (EventSystem.SendPointerClick).
using System.Collections.Generic;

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
        public Vector2 position;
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

        /// <summary>
        /// Host side: a tap on <paramref name="target"/>. The click goes to the nearest object from
        /// the target up through its parents that has an enabled IPointerClickHandler (a Button is
        /// one), and to every such handler on that object. Returns false when nothing took it (an
        /// inactive target, or no handler). A handler that throws is logged and the others still run.
        /// </summary>
        public static bool SendPointerClick(GameObject target, Vector2 position = default(Vector2))
        {
            if (target == null || !target.activeInHierarchy) return false;
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                var handlers = new List<IPointerClickHandler>();
                foreach (var c in t.gameObject.GetComponents<Component>())
                {
                    if (!(c is IPointerClickHandler h)) continue;
                    if (c is Behaviour b && !b.isActiveAndEnabled) continue;
                    handlers.Add(h);
                }
                if (handlers.Count == 0) continue;
                var data = new PointerEventData(current) { position = position, pointerPress = t.gameObject };
                foreach (var h in handlers)
                {
                    try { h.OnPointerClick(data); }
                    catch (System.Exception e) { Debug.LogException(e); }
                }
                return true;
            }
            return false;
        }
    }
}
