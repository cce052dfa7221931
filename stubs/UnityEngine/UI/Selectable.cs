// Stand-in for the engine's Selectable and Button (UnityEngine.UI). A Button's onClick fires on a
// click only while the button is active, enabled and interactable; a click also selects what was
// clicked (EventSystem.current.currentSelectedGameObject), as the engine's pointer input does.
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
        public Graphic targetGraphic { get => m_TargetGraphic; set => m_TargetGraphic = value; }
        /// <summary>The target graphic as an Image.</summary>
        public Image image { get => m_TargetGraphic as Image; set => m_TargetGraphic = value; }

        public virtual bool IsInteractable() => m_Interactable;

        /// <summary>Makes this the event system's selected object.</summary>
        public virtual void Select()
        {
            var es = EventSystem.current;
            if (es == null || es.alreadySelecting) return;
            es.SetSelectedGameObject(gameObject);
        }

        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }

        // As the editor does when the component is added: the target graphic defaults to the
        // object's own graphic.
        protected internal override void EngineAwake()
        {
            base.EngineAwake();
            if (m_TargetGraphic == null) m_TargetGraphic = GetComponent<Graphic>();
        }

        /// <summary>
        /// Host-facing: a click on this object. Returns false when it cannot be clicked (inactive) or
        /// does not react (disabled or not interactable; the selection is then cleared, as a click on
        /// nothing selectable does). Otherwise the object becomes selected and OnClick runs.
        /// </summary>
        public bool Press()
        {
            if (this == null || !gameObject.activeInHierarchy) return false;
            var es = EventSystem.current;
            if (!enabled || !IsInteractable())
            {
                if (es != null && !es.alreadySelecting) es.SetSelectedGameObject(null);
                return false;
            }
            if (es != null && !es.alreadySelecting) es.SetSelectedGameObject(gameObject);
            if (this == null || !isActiveAndEnabled || !IsInteractable()) return false;
            try { OnClick(); }
            catch (Exception e) { Debug.LogException(e); }
            return true;
        }

        /// <summary>What a click does after selecting (Button: onClick).</summary>
        protected virtual void OnClick() { }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get => m_OnClick ?? (m_OnClick = new ButtonClickedEvent()); set => m_OnClick = value; }

        protected override void OnClick() => onClick.Invoke();
    }
}
