// Stand-in for the engine's ScrollRect and Scrollbar (UnityEngine.UI). Nothing scrolls on screen:
// the scroll positions are kept as set (0 is the bottom/left, 1 the top/right).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] RectTransform m_Content;
        [SerializeField] RectTransform m_Viewport;
        [SerializeField] Scrollbar m_VerticalScrollbar;
        [SerializeField] Scrollbar m_HorizontalScrollbar;
        [SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        [SerializeField] Vector2 m_Position = new Vector2(0f, 1f);

        public RectTransform content { get => m_Content; set => m_Content = value; }
        public RectTransform viewport { get => m_Viewport; set => m_Viewport = value; }
        public Scrollbar verticalScrollbar { get => m_VerticalScrollbar; set => m_VerticalScrollbar = value; }
        public Scrollbar horizontalScrollbar { get => m_HorizontalScrollbar; set => m_HorizontalScrollbar = value; }
        public ScrollRectEvent onValueChanged { get => m_OnValueChanged ?? (m_OnValueChanged = new ScrollRectEvent()); set => m_OnValueChanged = value; }

        public Vector2 normalizedPosition
        {
            get => m_Position;
            set { horizontalNormalizedPosition = value.x; verticalNormalizedPosition = value.y; }
        }
        public float horizontalNormalizedPosition
        {
            get => m_Position.x;
            set { if (m_Position.x == value) return; m_Position = new Vector2(value, m_Position.y); Moved(); }
        }
        public float verticalNormalizedPosition
        {
            get => m_Position.y;
            set { if (m_Position.y == value) return; m_Position = new Vector2(m_Position.x, value); Moved(); }
        }

        void Moved()
        {
            if (m_VerticalScrollbar != null) m_VerticalScrollbar.SetValueWithoutNotify(Mathf.Clamp01(m_Position.y));
            if (m_HorizontalScrollbar != null) m_HorizontalScrollbar.SetValueWithoutNotify(Mathf.Clamp01(m_Position.x));
            onValueChanged.Invoke(m_Position);
        }
    }

    public class Scrollbar : Selectable
    {
        [Serializable] public class ScrollEvent : UnityEvent<float> { }

        [SerializeField] float m_Value;
        [SerializeField] float m_Size = 0.2f;
        [SerializeField] ScrollEvent m_OnValueChanged = new ScrollEvent();

        public float size { get => m_Size; set => m_Size = Mathf.Clamp01(value); }
        public ScrollEvent onValueChanged { get => m_OnValueChanged ?? (m_OnValueChanged = new ScrollEvent()); set => m_OnValueChanged = value; }
        public float value
        {
            get => m_Value;
            set { float v = Mathf.Clamp01(value); if (v == m_Value) return; m_Value = v; onValueChanged.Invoke(v); }
        }
        public void SetValueWithoutNotify(float input) => m_Value = Mathf.Clamp01(input);
    }
}
