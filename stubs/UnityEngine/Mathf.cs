// Stand-in for Unity's Mathf and Random: the few helpers the game calls.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180.0);

        public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => Clamp(v, 0f, 1f);
        public static int Min(int a, int b) => a < b ? a : b;
        public static float Min(params float[] v) => v.Length == 0 ? 0f : System.Linq.Enumerable.Min(v);
        public static int Max(int a, int b) => a > b ? a : b;
    }

    // Named by an alias in the game; its members are not called.
    public static class Random
    {
    }
}
