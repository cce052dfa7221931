// Stand-in for the engine's ScrollRect and Scrollbar (UnityEngine.UI): nothing scrolls; positions are kept as set.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [SerializeField] RectTransform m_Content;
        public RectTransform content { get => m_Content; set => m_Content = value; }
        public float verticalNormalizedPosition { get; set; } = 1f;
    }

    public class Scrollbar : Selectable
    {
        [SerializeField] float m_Value;
        public float value { get => m_Value; set => m_Value = Mathf.Clamp01(value); }
    }
}
