// Stand-in for the engine's Input (UnityEngine): keys and axes set by the host. A key the host presses
// is down for one frame; an axis it holds keeps its value until set back to 0. "Submit" is Return/KeypadEnter.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        /// <summary>Host-facing: presses a key for one frame.</summary>
        public static void PressKey(KeyCode key) => down.Add(key);
        /// <summary>Host-facing: holds a virtual axis at a value until it is set to 0.</summary>
        public static void SetAxis(string axis, float value) { if (value == 0f) axes.Remove(axis); else axes[axis] = value; }
        public static void ResetAll() { down.Clear(); axes.Clear(); }
        internal static void EndFrame() => down.Clear();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetButtonDown(string buttonName) => buttonName == "Submit" && (GetKeyDown(KeyCode.Return) || GetKeyDown(KeyCode.KeypadEnter));
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
    }
}
