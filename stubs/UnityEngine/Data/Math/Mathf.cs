// Stand-in for the engine's Mathf (UnityEngine): float maths helpers.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Helpers forward to System.Math or compare inline; Lerp clamps t to 0..1.
    /// </summary>
    public static class Mathf
    {
        public const float Deg2Rad = (float)Math.PI / 180f, Rad2Deg = 180f / (float)Math.PI;
        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int v) => Math.Abs(v);
        public static float Tan(float f) => (float)Math.Tan(f);
        public static float Max(float a, float b) => a > b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;
        public static float Clamp(float v, float min, float max) => v < min ? min : (v > max ? max : v);
        public static int Clamp(int v, int min, int max) => v < min ? min : (v > max ? max : v);
        public static float Clamp01(float v) => Clamp(v, 0f, 1f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    }
}
