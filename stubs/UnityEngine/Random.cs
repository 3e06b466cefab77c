// Stand-in for UnityEngine.Random (Unity 4): a xorshift128 generator, seeded from the clock when a process starts
// (as Unity seeds anew on each start) and with 0 by UnityHost.Reset, so that runs after it repeat.
// Range(int, int) excludes max, Range(float, float) includes both ends. The sequence is not Unity's own.
using System;

namespace UnityEngine
{
    public sealed class Random
    {
        static uint s0, s1, s2, s3;

        static Random()
        {
            Seed((uint)DateTime.UtcNow.Ticks);
        }

        internal static void Reset()
        {
            Seed(0u);
        }

        // expand the seed into four words (splitmix32 steps), never all zero
        static void Seed(uint v)
        {
            s0 = Mix(ref v);
            s1 = Mix(ref v);
            s2 = Mix(ref v);
            s3 = Mix(ref v);
            if ((s0 | s1 | s2 | s3) == 0u) s3 = 1u;
        }

        static uint Mix(ref uint state)
        {
            state += 0x9E3779B9u;
            uint z = state;
            z = (z ^ (z >> 16)) * 0x85EBCA6Bu;
            z = (z ^ (z >> 13)) * 0xC2B2AE35u;
            return z ^ (z >> 16);
        }

        static uint NextUInt()
        {
            uint t = s0 ^ (s0 << 11);
            s0 = s1;
            s1 = s2;
            s2 = s3;
            s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
            return s3;
        }

        // [0, 1], both ends included
        static float NextFloat() { return (NextUInt() & 0x7FFFFFu) * (1f / 8388607f); }

        public static float Range(float min, float max)
        {
            float t = NextFloat();
            return t * min + (1f - t) * max;
        }

        public static int Range(int min, int max)
        {
            if (min < max) return (int)(min + (long)(NextUInt() % (uint)((long)max - min)));
            if (min > max) return (int)(min - (long)(NextUInt() % (uint)((long)min - max)));
            return min;
        }
    }
}
