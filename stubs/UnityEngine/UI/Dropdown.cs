// Stand-in for the engine's Dropdown (UnityEngine.UI): a list of options, the chosen index (setting
// it raises onValueChanged) and the caption showing the chosen option. No list is drawn; the host
// picks an option with Choose.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] string m_Text = "";
            [SerializeField] Sprite m_Image;
            public OptionData() { }
            public OptionData(string text) { m_Text = text; }
            public OptionData(Sprite image) { m_Image = image; }
            public OptionData(string text, Sprite image) { m_Text = text; m_Image = image; }
            public string text { get => m_Text; set => m_Text = value; }
            public Sprite image { get => m_Image; set => m_Image = value; }
        }

        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] Text m_CaptionText;
        [SerializeField] Image m_CaptionImage;
        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] int m_Value;
        [SerializeField] DropdownEvent m_OnValueChanged = new DropdownEvent();

        public Text captionText { get => m_CaptionText; set { m_CaptionText = value; RefreshShownValue(); } }
        public Image captionImage { get => m_CaptionImage; set { m_CaptionImage = value; RefreshShownValue(); } }
        public List<OptionData> options { get => m_Options ?? (m_Options = new List<OptionData>()); set { m_Options = value; RefreshShownValue(); } }
        public DropdownEvent onValueChanged { get => m_OnValueChanged ?? (m_OnValueChanged = new DropdownEvent()); set => m_OnValueChanged = value; }

        public int value
        {
            get => m_Value;
            set => Set(value, true);
        }
        public void SetValueWithoutNotify(int input) => Set(input, false);

        void Set(int v, bool notify)
        {
            if (options.Count == 0) return;
            v = Mathf.Clamp(v, 0, options.Count - 1);
            if (v == m_Value) return;
            m_Value = v;
            RefreshShownValue();
            if (notify) onValueChanged.Invoke(m_Value);
        }

        public void RefreshShownValue()
        {
            var data = m_Options != null && m_Value >= 0 && m_Value < m_Options.Count ? m_Options[m_Value] : null;
            if (m_CaptionText != null) m_CaptionText.text = data != null ? data.text ?? "" : "";
            if (m_CaptionImage != null) { m_CaptionImage.sprite = data?.image; m_CaptionImage.enabled = data?.image != null; }
        }

        public void AddOptions(List<OptionData> options) { this.options.AddRange(options); RefreshShownValue(); }
        public void AddOptions(List<string> options) { foreach (var s in options) this.options.Add(new OptionData(s)); RefreshShownValue(); }
        public void AddOptions(List<Sprite> options) { foreach (var s in options) this.options.Add(new OptionData(s)); RefreshShownValue(); }
        public void ClearOptions() { options.Clear(); m_Value = 0; RefreshShownValue(); }

        protected internal override void EngineOnEnable()
        {
            base.EngineOnEnable();
            RefreshShownValue();
        }

        /// <summary>
        /// Host-facing: the player opens the list and picks the option at index (clicks the dropdown,
        /// then sets value, raising onValueChanged if it changed). False if it can't be used or the
        /// index is out of range.
        /// </summary>
        public bool Choose(int index)
        {
            if (index < 0 || index >= options.Count || !Press()) return false;
            try { value = index; } catch (Exception e) { Debug.LogException(e); }
            return true;
        }

        /// <summary>Host-facing: as Choose(int), by the option's text.</summary>
        public bool Choose(string optionText) => Choose(options.FindIndex(o => o.text == optionText));
    }
}
