// Stand-in for the engine's event system (UnityEngine.EventSystems): EventSystem with the current
// selection, the event data classes, the pointer/select handler interfaces and UIBehaviour.
// There is no pointer or raycasting: the host "clicks" and "hovers" objects by name through the
// host-facing members (Button.Press, InputField.TypeText, EventSystem.Hover).
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

    public abstract class AbstractEventData
    {
        protected bool m_Used;
        public virtual void Use() { m_Used = true; }
        public virtual void Reset() { m_Used = false; }
        public virtual bool used => m_Used;
    }

    public class BaseEventData : AbstractEventData
    {
        readonly EventSystem m_EventSystem;
        public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
        public GameObject selectedObject
        {
            get => m_EventSystem != null ? m_EventSystem.currentSelectedGameObject : null;
            set { if (m_EventSystem != null) m_EventSystem.SetSelectedGameObject(value, this); }
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public Vector2 position { get; set; }
        public int clickCount { get; set; }
    }

    /// <summary>Base of the UI components: a MonoBehaviour with IsActive.</summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
        public bool IsDestroyed() => this == null;
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> s_Systems = new List<EventSystem>();

        /// <summary>The first enabled event system (the engine keeps one per scene).</summary>
        public static EventSystem current
        {
            get
            {
                s_Systems.RemoveAll(e => e == null);
                return s_Systems.Count > 0 ? s_Systems[0] : null;
            }
            set
            {
                if (value == null) return;
                s_Systems.Remove(value);
                s_Systems.Insert(0, value);
            }
        }

        [NonSerialized] GameObject m_Selected;
        [NonSerialized] bool m_Selecting;
        [NonSerialized] GameObject m_Hovered;

        public GameObject currentSelectedGameObject => m_Selected;
        public bool alreadySelecting => m_Selecting;

        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_Selecting)
            {
                Debug.LogError("Attempting to select " + (selected != null ? selected.name : "null") + "while already selecting an object.");
                return;
            }
            m_Selecting = true;
            try
            {
                if (ReferenceEquals(selected, m_Selected)) return;
                var old = m_Selected;
                m_Selected = selected;
                if (old != null) Send<IDeselectHandler>(old, h => h.OnDeselect(pointer));
                if (selected != null) Send<ISelectHandler>(selected, h => h.OnSelect(pointer));
            }
            finally { m_Selecting = false; }
        }

        /// <summary>
        /// Host-facing: moves the pointer onto an object (null: off every object). Objects it leaves get
        /// OnPointerExit, objects it enters get OnPointerEnter, counting each object and its parents.
        /// </summary>
        public void Hover(GameObject target)
        {
            var before = Chain(m_Hovered);
            var after = Chain(target);
            m_Hovered = target;
            var data = new PointerEventData(this) { pointerEnter = target };
            foreach (var go in before) if (!after.Contains(go)) Send<IPointerExitHandler>(go, h => h.OnPointerExit(data));
            foreach (var go in after) if (!before.Contains(go)) Send<IPointerEnterHandler>(go, h => h.OnPointerEnter(data));
        }

        /// <summary>Host-facing: the object the pointer is over (see Hover).</summary>
        public GameObject hoveredGameObject => m_Hovered;

        static List<GameObject> Chain(GameObject go)
        {
            var list = new List<GameObject>();
            for (var t = go != null ? go.transform : null; t != null; t = t.parent) list.Add(t.gameObject);
            return list;
        }

        /// <summary>Calls the handler on each active and enabled component of the object that implements T.</summary>
        internal static void Send<T>(GameObject go, Action<T> call) where T : class, IEventSystemHandler
        {
            if (go == null) return;
            foreach (var c in go.GetComponents<Component>())
            {
                if (!(c is T handler)) continue;
                if (c is Behaviour b && !b.isActiveAndEnabled) continue;
                try { call(handler); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        protected internal override void EngineOnEnable()
        {
            base.EngineOnEnable();
            if (!s_Systems.Contains(this)) s_Systems.Add(this);
        }

        protected internal override void EngineOnDisable()
        {
            base.EngineOnDisable();
            s_Systems.Remove(this);
        }
    }
}
