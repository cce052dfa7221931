// Stand-in for the engine's Input (UnityEngine): keys, mouse buttons, virtual buttons and axes,
// all set by the host. A key or button the host presses is down for one frame (GetKeyDown and
// GetKey true in that frame, GetKeyUp in the next); an axis the host holds keeps its value until
// it is set back to 0. The default input manager's buttons and axes are mapped onto keys
// (Submit: Return/KeypadEnter, Cancel: Escape, Jump: Space, Horizontal: A/D/arrows, ...).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        static readonly HashSet<string> buttonsDown = new HashSet<string>();
        static readonly HashSet<string> buttonsUp = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Vector3 mouse;
        static Vector2 scroll;

        static readonly Dictionary<string, KeyCode[]> buttonKeys = new Dictionary<string, KeyCode[]>
        {
            ["Submit"] = new[] { KeyCode.Return, KeyCode.KeypadEnter, KeyCode.JoystickButton0 },
            ["Cancel"] = new[] { KeyCode.Escape, KeyCode.JoystickButton1 },
            ["Jump"] = new[] { KeyCode.Space, KeyCode.JoystickButton3 },
            ["Fire1"] = new[] { KeyCode.LeftControl, KeyCode.Mouse0, KeyCode.JoystickButton0 },
            ["Fire2"] = new[] { KeyCode.LeftAlt, KeyCode.Mouse1, KeyCode.JoystickButton1 },
            ["Fire3"] = new[] { KeyCode.LeftShift, KeyCode.Mouse2, KeyCode.JoystickButton2 },
        };

        static readonly Dictionary<string, (KeyCode[] neg, KeyCode[] pos)> axisKeys = new Dictionary<string, (KeyCode[], KeyCode[])>
        {
            ["Horizontal"] = (new[] { KeyCode.LeftArrow, KeyCode.A }, new[] { KeyCode.RightArrow, KeyCode.D }),
            ["Vertical"] = (new[] { KeyCode.DownArrow, KeyCode.S }, new[] { KeyCode.UpArrow, KeyCode.W }),
        };

        static readonly HashSet<string> knownAxes = new HashSet<string> { "Horizontal", "Vertical", "Mouse X", "Mouse Y", "Mouse ScrollWheel" };

        // ---------------- host-facing

        /// <summary>Host-facing: presses a key for one frame (down now, up the frame after).</summary>
        public static void PressKey(KeyCode key) { down.Add(key); }

        /// <summary>Host-facing: holds a key down (GetKeyDown on the next frame) or lets it go (GetKeyUp on the next frame).</summary>
        public static void SetKey(KeyCode key, bool isHeld)
        {
            if (isHeld) { if (held.Add(key)) down.Add(key); }
            else if (held.Remove(key)) up.Add(key);
        }

        /// <summary>Host-facing: holds a virtual axis at a value until it is set to 0.</summary>
        public static void SetAxis(string axis, float value)
        {
            if (axis == null) throw new ArgumentNullException(nameof(axis));
            knownAxes.Add(axis);
            if (value == 0f) axes.Remove(axis); else axes[axis] = value;
        }

        /// <summary>Host-facing: presses a virtual button (e.g. "Submit", "Jump") for one frame.</summary>
        public static void PressButton(string buttonName)
        {
            if (buttonName == null) throw new ArgumentNullException(nameof(buttonName));
            buttonsDown.Add(buttonName);
        }

        /// <summary>Host-facing: sets the mouse position in screen pixels (bottom-left origin).</summary>
        public static void SetMousePosition(Vector3 position) { mouse = position; }

        /// <summary>Host-facing: sets the scroll wheel delta for one frame.</summary>
        public static void SetMouseScroll(Vector2 delta) { scroll = delta; }

        /// <summary>Host-facing: forgets every key, button and axis.</summary>
        public static void ResetAll()
        {
            held.Clear(); down.Clear(); up.Clear(); buttonsDown.Clear(); buttonsUp.Clear(); axes.Clear();
            mouse = Vector3.zero; scroll = Vector2.zero;
        }

        /// <summary>Called by the loop at the end of each frame: one-frame presses end.</summary>
        internal static void EndFrame()
        {
            up.Clear();
            foreach (var k in down) if (!held.Contains(k)) up.Add(k);
            down.Clear();
            buttonsUp.Clear();
            foreach (var b in buttonsDown) buttonsUp.Add(b);
            buttonsDown.Clear();
            scroll = Vector2.zero;
        }

        // ---------------- the engine's API

        public static bool GetKey(KeyCode key) => held.Contains(key) || down.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        public static bool GetKey(string name) => GetKey(KeyFromName(name));
        public static bool GetKeyDown(string name) => GetKeyDown(KeyFromName(name));
        public static bool GetKeyUp(string name) => GetKeyUp(KeyFromName(name));

        static KeyCode KeyFromName(string name)
        {
            if (name == null) throw new ArgumentNullException(nameof(name));
            string n = name.Trim().ToLowerInvariant();
            switch (n)
            {
                case "enter": return KeyCode.KeypadEnter;
                case "return": return KeyCode.Return;
                case "space": return KeyCode.Space;
                case "escape": return KeyCode.Escape;
                case "tab": return KeyCode.Tab;
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "left shift": return KeyCode.LeftShift;
                case "right shift": return KeyCode.RightShift;
                case "left ctrl": return KeyCode.LeftControl;
                case "right ctrl": return KeyCode.RightControl;
                case "left alt": return KeyCode.LeftAlt;
                case "right alt": return KeyCode.RightAlt;
                case "backspace": return KeyCode.Backspace;
                case "delete": return KeyCode.Delete;
            }
            if (n.Length == 1 && n[0] >= 'a' && n[0] <= 'z') return (KeyCode)n[0];
            if (n.Length == 1 && n[0] >= '0' && n[0] <= '9') return KeyCode.Alpha0 + (n[0] - '0');
            if (Enum.TryParse(name, true, out KeyCode k)) return k;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        static void CheckButton(string name)
        {
            if (name == null) throw new ArgumentNullException(nameof(name));
            if (!buttonKeys.ContainsKey(name) && !buttonsDown.Contains(name) && !buttonsUp.Contains(name) && !knownAxes.Contains(name))
                throw new ArgumentException("Input Button " + name + " is not setup.\n To change the input settings use: Edit -> Settings -> Input");
        }

        public static bool GetButton(string buttonName)
        {
            CheckButton(buttonName);
            if (buttonsDown.Contains(buttonName)) return true;
            if (axes.TryGetValue(buttonName, out var v) && v != 0f) return true;
            return buttonKeys.TryGetValue(buttonName, out var keys) && keys.Any(GetKey);
        }

        public static bool GetButtonDown(string buttonName)
        {
            CheckButton(buttonName);
            if (buttonsDown.Contains(buttonName)) return true;
            return buttonKeys.TryGetValue(buttonName, out var keys) && keys.Any(GetKeyDown);
        }

        public static bool GetButtonUp(string buttonName)
        {
            CheckButton(buttonName);
            if (buttonsUp.Contains(buttonName)) return true;
            return buttonKeys.TryGetValue(buttonName, out var keys) && keys.Any(GetKeyUp) && !keys.Any(GetKey);
        }

        public static float GetAxis(string axisName) => GetAxisRaw(axisName);

        public static float GetAxisRaw(string axisName)
        {
            if (axisName == null) throw new ArgumentNullException(nameof(axisName));
            if (!knownAxes.Contains(axisName) && !buttonKeys.ContainsKey(axisName))
                throw new ArgumentException("Input Axis " + axisName + " is not setup.\n To change the input settings use: Edit -> Settings -> Input");
            if (axes.TryGetValue(axisName, out var v)) return v;
            if (axisName == "Mouse ScrollWheel") return scroll.y;
            if (axisKeys.TryGetValue(axisName, out var k))
            {
                float r = 0f;
                if (k.neg.Any(GetKey)) r -= 1f;
                if (k.pos.Any(GetKey)) r += 1f;
                return r;
            }
            if (buttonKeys.TryGetValue(axisName, out var bk)) return bk.Any(GetKey) || buttonsDown.Contains(axisName) ? 1f : 0f;
            return 0f;
        }

        public static bool GetMouseButton(int button) => GetKey(MouseKey(button));
        public static bool GetMouseButtonDown(int button) => GetKeyDown(MouseKey(button));
        public static bool GetMouseButtonUp(int button) => GetKeyUp(MouseKey(button));

        static KeyCode MouseKey(int button)
        {
            if (button < 0 || button > 6) throw new ArgumentException("Invalid mouse button index.");
            return KeyCode.Mouse0 + button;
        }

        public static Vector3 mousePosition => mouse;
        public static Vector2 mouseScrollDelta => scroll;
        public static bool mousePresent => true;
        public static bool anyKey => held.Count > 0 || down.Count > 0 || buttonsDown.Count > 0;
        public static bool anyKeyDown => down.Count > 0 || buttonsDown.Count > 0;
        public static string inputString => "";
        public static int touchCount => 0;
        public static bool touchSupported => false;
    }
}
