// Stand-in for the engine's event system (UnityEngine.EventSystems): EventSystem with the current
// selection, the select and pointer enter/exit handlers, UIBehaviour, and the EventTrigger component
// (pointer enter/exit entries). No pointer: the host clicks (Selectable.Press) and hovers
// (EventSystem.Hover) objects by name.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public class BaseEventData { }
    public class PointerEventData : BaseEventData { }

    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> s_Systems = new List<EventSystem>();
        /// <summary>The first enabled event system.</summary>
        public static EventSystem current { get { s_Systems.RemoveAll(e => e == null); return s_Systems.Count > 0 ? s_Systems[0] : null; } }
        [NonSerialized] GameObject m_Hovered;
        public GameObject currentSelectedGameObject { get; private set; }
        public bool alreadySelecting { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            if (alreadySelecting || ReferenceEquals(selected, currentSelectedGameObject)) return;
            alreadySelecting = true;
            try
            {
                var old = currentSelectedGameObject;
                currentSelectedGameObject = selected;
                if (old != null) Send<IDeselectHandler>(old, h => h.OnDeselect(null));
                if (selected != null) Send<ISelectHandler>(selected, h => h.OnSelect(null));
            }
            finally { alreadySelecting = false; }
        }

        /// <summary>Host-facing: moves the pointer onto an object (null: off all); objects it leaves or enters (with their parents) get OnPointerExit/OnPointerEnter.</summary>
        public void Hover(GameObject target)
        {
            List<GameObject> before = Chain(m_Hovered), after = Chain(target);
            m_Hovered = target;
            foreach (var go in before) if (!after.Contains(go)) Send<IPointerExitHandler>(go, h => h.OnPointerExit(new PointerEventData()));
            foreach (var go in after) if (!before.Contains(go)) Send<IPointerEnterHandler>(go, h => h.OnPointerEnter(new PointerEventData()));
        }

        static List<GameObject> Chain(GameObject go)
        {
            var list = new List<GameObject>();
            for (var t = go != null ? go.transform : null; t != null; t = t.parent) list.Add(t.gameObject);
            return list;
        }

        /// <summary>Calls the handler on each active and enabled component of the object that implements T.</summary>
        static void Send<T>(GameObject go, Action<T> call) where T : class, IEventSystemHandler
        {
            foreach (var c in go.GetComponents<Component>())
                if (c is T handler && !(c is Behaviour b && !b.isActiveAndEnabled))
                    try { call(handler); } catch (Exception e) { Debug.LogException(e); }
        }

        protected internal override void EngineOnEnable() { base.EngineOnEnable(); if (!s_Systems.Contains(this)) s_Systems.Add(this); }
        protected internal override void EngineOnDisable() { base.EngineOnDisable(); s_Systems.Remove(this); }
    }

    public enum EventTriggerType { PointerEnter = 0, PointerExit = 1 }

    /// <summary>Calls each entry's callback (persistent calls as the editor stores them) on its pointer event.</summary>
    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
        [Serializable] public class Entry { public EventTriggerType eventID; public TriggerEvent callback = new TriggerEvent(); }

        [SerializeField] List<Entry> m_Delegates = new List<Entry>();
        public List<Entry> triggers { get => m_Delegates; set => m_Delegates = value; }

        public virtual void OnPointerEnter(PointerEventData eventData) => Execute(EventTriggerType.PointerEnter, eventData);
        public virtual void OnPointerExit(PointerEventData eventData) => Execute(EventTriggerType.PointerExit, eventData);

        void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (var entry in triggers) if (entry.eventID == id) entry.callback?.Invoke(eventData);
        }
    }
}
