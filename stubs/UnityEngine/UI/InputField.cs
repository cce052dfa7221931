// Stand-in for the engine's InputField (UnityEngine.UI). Its textComponent shows the text and its
// placeholder is enabled only while the text is empty; setting text applies the Name and IntegerNumber
// content types' rules and the character limit and raises onValueChanged. Selecting the field focuses it; selecting
// something else ends the edit (onEndEdit).
using System;
using System.Text;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class EndEditEvent : UnityEvent<string> { }

        [SerializeField] Text m_TextComponent;
        [SerializeField] Graphic m_Placeholder;
        [SerializeField] ContentType m_ContentType = ContentType.Standard;
        [SerializeField] int m_CharacterLimit;
        [SerializeField] string m_Text = "";
        [SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] EndEditEvent m_OnEndEdit = new EndEditEvent();
        [NonSerialized] bool m_Focused;
        [NonSerialized] int m_Caret;

        public Text textComponent { get => m_TextComponent; set { m_TextComponent = value; UpdateLabel(); } }
        public Graphic placeholder { get => m_Placeholder; set { m_Placeholder = value; UpdateLabel(); } }
        public OnChangeEvent onValueChanged => m_OnValueChanged;
        public EndEditEvent onEndEdit => m_OnEndEdit;
        public ContentType contentType { get => m_ContentType; set => m_ContentType = value; }
        public int characterLimit { get => m_CharacterLimit; set => m_CharacterLimit = Math.Max(0, value); }
        public bool isFocused => m_Focused;
        public int caretPosition { get => Math.Min(m_Caret, text.Length); set => m_Caret = Mathf.Clamp(value, 0, text.Length); }

        public string text
        {
            get => m_Text ?? "";
            set
            {
                var sb = new StringBuilder();
                foreach (char ch in value ?? "")
                {
                    if (m_CharacterLimit > 0 && sb.Length >= m_CharacterLimit) break;
                    char v = m_ContentType == ContentType.Name ? NameRule(sb.ToString(), ch)
                        : m_ContentType == ContentType.IntegerNumber ? ((ch >= '0' && ch <= '9') || (ch == '-' && sb.Length == 0) ? ch : '\0') : ch;
                    if (v != '\0') sb.Append(v);
                }
                var result = sb.ToString();
                if (result == text) return;
                m_Text = result;
                m_Caret = result.Length;
                UpdateLabel();
                onValueChanged.Invoke(result);
            }
        }

        /// <summary>Letters, capitalised at the start of each word; single spaces and one apostrophe between letters.</summary>
        static char NameRule(string current, char ch)
        {
            char prev = current.Length > 0 ? current[current.Length - 1] : ' ';
            if (char.IsLetter(ch)) return prev == ' ' ? char.ToUpper(ch) : (prev == '\'' ? ch : char.ToLower(ch));
            if (ch == ' ' || ch == '\'') return current.Length > 0 && prev != ' ' && prev != '\'' && (ch == ' ' || !current.Contains("'")) ? ch : '\0';
            return '\0';
        }

        void UpdateLabel()
        {
            if (m_TextComponent != null) m_TextComponent.text = text;
            if (m_Placeholder != null) m_Placeholder.enabled = text.Length == 0;
        }

        /// <summary>Focuses the field: it becomes the selected object and takes typing.</summary>
        public void ActivateInputField()
        {
            if (m_TextComponent == null || !IsActive() || !IsInteractable()) return;
            if (m_Focused) return;
            var es = EventSystem.current;
            if (es != null && !ReferenceEquals(es.currentSelectedGameObject, gameObject) && !es.alreadySelecting)
                es.SetSelectedGameObject(gameObject);
            m_Focused = true;
            m_Caret = text.Length;
        }

        /// <summary>Ends the edit: the field loses focus and raises onEndEdit.</summary>
        public void DeactivateInputField()
        {
            if (!m_Focused) return;
            m_Focused = false;
            onEndEdit.Invoke(text);
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            ActivateInputField();
        }

        protected override void OnClick() => ActivateInputField(); // a click on a selected field focuses it again

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            base.OnDeselect(eventData);
        }

        protected internal override void EngineOnEnable()
        {
            base.EngineOnEnable();
            UpdateLabel();
        }

        protected internal override void EngineOnDisable()
        {
            m_Focused = false;
            base.EngineOnDisable();
        }
    }
}
