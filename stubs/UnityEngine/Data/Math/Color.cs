// Stand-in for the engine's Color (UnityEngine): RGBA floats 0..1.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Holds four float channels; every named colour is opaque except clear.
    /// </summary>
    [Serializable]
    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1f, 1f, 1f);
        public static Color black => new Color(0f, 0f, 0f);
        public static Color green => new Color(0f, 1f, 0f);
        public static Color clear => new Color(0f, 0f, 0f, 0f);
        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }
}
