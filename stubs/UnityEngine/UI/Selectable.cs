// Stand-in for the engine's Selectable and Button (UnityEngine.UI). A Button's onClick fires on a
// click only while it is active, enabled and interactable; a click also selects what was clicked.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, ISelectHandler, IDeselectHandler
    {
        [SerializeField] bool m_Interactable = true;
        [SerializeField] Graphic m_TargetGraphic;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public Image image => m_TargetGraphic as Image;
        public virtual bool IsInteractable() => m_Interactable;
        public virtual void Select() => EventSystem.current?.SetSelectedGameObject(gameObject);
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
        // As the editor does when the component is added: the target graphic is the object's own.
        protected internal override void EngineAwake()
        {
            base.EngineAwake();
            if (m_TargetGraphic == null) m_TargetGraphic = GetComponent<Graphic>();
        }

        /// <summary>Host-facing: a click. False when inactive, or disabled / not interactable (the selection
        /// is then cleared); otherwise the object becomes selected and OnClick runs.</summary>
        public bool Press()
        {
            if (this == null || !gameObject.activeInHierarchy) return false;
            var es = EventSystem.current;
            bool reacts = enabled && IsInteractable();
            es?.SetSelectedGameObject(reacts ? gameObject : null);
            if (!reacts || this == null || !isActiveAndEnabled || !IsInteractable()) return false;
            try { OnClick(); }
            catch (Exception e) { Debug.LogException(e); }
            return true;
        }
        protected virtual void OnClick() { }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick => m_OnClick;
        protected override void OnClick() => onClick.Invoke();
    }
}
