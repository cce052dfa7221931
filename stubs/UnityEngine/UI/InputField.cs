// Stand-in for the engine's InputField (UnityEngine.UI). The text is kept here; its textComponent
// (a Text) shows it (masked for passwords and pins) and its placeholder is enabled only while the
// text is empty. Setting text applies the content type's character rules and the character limit
// and raises onValueChanged when it changes. Focus follows the event system's selection: selecting
// the field activates it, selecting something else deactivates it, which raises onEndEdit.
// The host types with TypeText (focus, keystrokes, end of the edit).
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
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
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
        [NonSerialized] bool m_AllSelected;

        public Text textComponent { get => m_TextComponent; set { m_TextComponent = value; UpdateLabel(); } }
        public Graphic placeholder { get => m_Placeholder; set { m_Placeholder = value; UpdateLabel(); } }
        public OnChangeEvent onValueChanged { get => m_OnValueChanged ?? (m_OnValueChanged = new OnChangeEvent()); set => m_OnValueChanged = value; }
        public EndEditEvent onEndEdit { get => m_OnEndEdit ?? (m_OnEndEdit = new EndEditEvent()); set => m_OnEndEdit = value; }
        public ContentType contentType { get => m_ContentType; set { m_ContentType = value; UpdateLabel(); } }
        /// <summary>Most characters the field takes; 0 means no limit.</summary>
        public int characterLimit { get => m_CharacterLimit; set { m_CharacterLimit = Math.Max(0, value); } }
        public bool isFocused => m_Focused;
        public int caretPosition { get => Math.Min(m_Caret, text.Length); set => m_Caret = Mathf.Clamp(value, 0, text.Length); }

        public string text
        {
            get => m_Text ?? "";
            set => SetText(value, true);
        }

        public void SetTextWithoutNotify(string input) => SetText(input, false);

        void SetText(string value, bool notify)
        {
            value = (value ?? "").Replace("\0", "");
            string result;
            if (Validates)
            {
                var sb = new StringBuilder();
                foreach (char ch in value)
                {
                    if (m_CharacterLimit > 0 && sb.Length >= m_CharacterLimit) break;
                    char v = Validate(sb.ToString(), sb.Length, ch);
                    if (v != '\0') sb.Append(v);
                }
                result = sb.ToString();
            }
            else result = m_CharacterLimit > 0 && value.Length > m_CharacterLimit ? value.Substring(0, m_CharacterLimit) : value;
            Assign(result, notify);
        }

        void Assign(string result, bool notify)
        {
            if (result == (m_Text ?? "")) return;
            m_Text = result;
            m_Caret = result.Length;
            UpdateLabel();
            if (notify) onValueChanged.Invoke(result);
        }

        bool Validates => m_ContentType == ContentType.IntegerNumber || m_ContentType == ContentType.DecimalNumber
            || m_ContentType == ContentType.Alphanumeric || m_ContentType == ContentType.Name
            || m_ContentType == ContentType.EmailAddress || m_ContentType == ContentType.Pin;

        /// <summary>The content type's rule for one character typed at pos: the character to insert, or '\0' to refuse it.</summary>
        char Validate(string current, int pos, char ch)
        {
            char prev = pos > 0 ? current[pos - 1] : ' ';
            switch (m_ContentType)
            {
                case ContentType.IntegerNumber:
                case ContentType.Pin:
                    if (ch >= '0' && ch <= '9') return ch;
                    if (ch == '-' && pos == 0 && !current.Contains("-") && m_ContentType == ContentType.IntegerNumber) return ch;
                    return '\0';
                case ContentType.DecimalNumber:
                    if (ch >= '0' && ch <= '9') return ch;
                    if (ch == '-' && pos == 0 && !current.Contains("-")) return ch;
                    if (ch == '.' && !current.Contains(".")) return ch;
                    return '\0';
                case ContentType.Alphanumeric:
                    return (ch >= 'A' && ch <= 'Z') || (ch >= 'a' && ch <= 'z') || (ch >= '0' && ch <= '9') ? ch : '\0';
                case ContentType.Name:
                    // letters, capitalised at the start of each word; single spaces and apostrophes between letters
                    if (char.IsLetter(ch)) return prev == ' ' ? char.ToUpper(ch) : (prev == '\'' ? ch : char.ToLower(ch));
                    if (ch == ' ') return pos > 0 && prev != ' ' && prev != '\'' ? ch : '\0';
                    if (ch == '\'') return pos > 0 && prev != ' ' && prev != '\'' && !current.Contains("'") ? ch : '\0';
                    return '\0';
                case ContentType.EmailAddress:
                    if ((ch >= 'A' && ch <= 'Z') || (ch >= 'a' && ch <= 'z') || (ch >= '0' && ch <= '9')) return ch;
                    if (ch == '@') return current.IndexOf('@') < 0 ? ch : '\0';
                    if (ch == '.') return pos > 0 && prev != '.' ? ch : '\0';
                    return "!#$%&'*+-/=?^_`{|}~".IndexOf(ch) >= 0 ? ch : '\0';
                default:
                    return ch;
            }
        }

        void UpdateLabel()
        {
            string t = text;
            if (m_TextComponent != null)
                m_TextComponent.text = m_ContentType == ContentType.Password || m_ContentType == ContentType.Pin ? new string('*', t.Length) : t;
            if (m_Placeholder != null) m_Placeholder.enabled = t.Length == 0;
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
            m_AllSelected = true;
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

        /// <summary>
        /// Host-facing: a player typing into the field. Clicks it (which selects and focuses it, with
        /// all its text selected), types each character with TypeKey (the first replaces the old
        /// text), then ends the edit (onEndEdit), as pressing Enter does. An empty string clears the
        /// field. Exceptions from listeners are logged. Returns false if the field can't take input
        /// (inactive, disabled, not interactable, or without a textComponent).
        /// </summary>
        public bool TypeText(string input)
        {
            input = input ?? "";
            if (!Press() || this == null) return false;
            try
            {
                ActivateInputField();
                if (!m_Focused) return false;
                m_AllSelected = true;
                foreach (char ch in input) TypeKey(ch);
                if (input.Length == 0) { m_AllSelected = false; Assign("", true); }
                DeactivateInputField();
            }
            catch (Exception e) { Debug.LogException(e); }
            return true;
        }

        /// <summary>
        /// Host-facing: one keystroke. Focuses the field first if it is not focused (a click, which
        /// selects all its text, so the key replaces it). The character is checked against the
        /// content type and the character limit and, if taken, appended (onValueChanged is raised).
        /// The edit is not ended: call DeactivateInputField (or select something else) for that.
        /// Typing one key per frame lets scripts react between keys, as with a real player.
        /// </summary>
        public bool TypeKey(char ch)
        {
            if (!m_Focused)
            {
                if (!Press() || this == null) return false;
                ActivateInputField();
                if (!m_Focused) return false;
            }
            string current = m_AllSelected ? "" : text;
            if (ch == '\0' || (m_CharacterLimit > 0 && current.Length >= m_CharacterLimit)) return true;
            char v = Validates ? Validate(current, current.Length, ch) : ch;
            if (v == '\0') return true;
            m_AllSelected = false;
            Assign(current + v, true);
            return true;
        }
    }
}
