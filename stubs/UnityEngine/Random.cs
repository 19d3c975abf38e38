// Stand-in for Unity's UnityEngine.Random (engine not rebuilt here): deterministic xorshift128 with Unity's range rules and a saveable State.
using System;

namespace UnityEngine
{
    public static class Random
    {
        [Serializable]
        public struct State
        {
            private uint s0;
            private uint s1;
            private uint s2;
            private uint s3;
            internal State(uint a, uint b, uint c, uint d) { s0 = a; s1 = b; s2 = c; s3 = d; }
            internal uint A => s0; internal uint B => s1; internal uint C => s2; internal uint D => s3;
        }

        // Unity seeds from the clock at start; here the default seed is fixed so runs repeat.
        internal const int DefaultSeed = 0;
        private static uint x, y, z, w;

        static Random() { InitState(DefaultSeed); }

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void RegisterHooks() { EngineHooks.reset += () => InitState(DefaultSeed); }

        public static void InitState(int seed)
        {
            x = (uint)seed;
            y = x * 1812433253u + 1u;
            z = y * 1812433253u + 1u;
            w = z * 1812433253u + 1u;
        }

        public static State state
        {
            get => new State(x, y, z, w);
            set { x = value.A; y = value.B; z = value.C; w = value.D; if ((x | y | z | w) == 0) InitState(DefaultSeed); }
        }

        private static uint NextUInt()
        {
            uint t = x ^ (x << 11);
            x = y; y = z; z = w;
            w = w ^ (w >> 19) ^ t ^ (t >> 8);
            return w;
        }

        // In [0, 1], both ends included.
        public static float value => (NextUInt() & 0x7FFFFFu) / 8388607f;

        // Float range: max is included.
        public static float Range(float minInclusive, float maxInclusive)
        {
            float t = value;
            return t >= 1f ? maxInclusive : minInclusive + (maxInclusive - minInclusive) * t;
        }

        // Int range: max is excluded (if min > max the range is (max, min]); equal bounds return min.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive) return (int)(minInclusive + (long)(NextUInt() % (uint)((long)maxExclusive - minInclusive)));
            if (minInclusive > maxExclusive) return (int)(minInclusive - (long)(NextUInt() % (uint)((long)minInclusive - maxExclusive)));
            return minInclusive;
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = value * 2f * Mathf.PI;
                float r = Mathf.Sqrt(value);
                return new Vector2(r * Mathf.Cos(angle), r * Mathf.Sin(angle));
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                float zc = Range(-1f, 1f);
                float angle = value * 2f * Mathf.PI;
                float r = Mathf.Sqrt(1f - zc * zc);
                return new Vector3(r * Mathf.Cos(angle), r * Mathf.Sin(angle), zc);
            }
        }

        public static Vector3 insideUnitSphere => onUnitSphere * (float)Math.Pow(value, 1.0 / 3.0);
        public static Quaternion rotation => Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f));
    }
}
