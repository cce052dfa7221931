// Stand-in for the engine's Dropdown (UnityEngine.UI): options and the chosen index; the host picks with Choose.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        [Serializable] public class OptionData { public string text = ""; }
        [Serializable] public class DropdownEvent : UnityEvent<int> { }
        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] DropdownEvent m_OnValueChanged = new DropdownEvent();
        public List<OptionData> options { get => m_Options; set => m_Options = value; }
        public DropdownEvent onValueChanged => m_OnValueChanged;
        public int value { get; private set; }
        /// <summary>Host-facing: the player clicks the dropdown and picks the option at index (onValueChanged if it changed).</summary>
        public bool Choose(int index)
        {
            if (index < 0 || index >= options.Count || !Press()) return false;
            if (index != value) { value = index; try { onValueChanged.Invoke(index); } catch (Exception e) { Debug.LogException(e); } }
            return true;
        }
    }
}
