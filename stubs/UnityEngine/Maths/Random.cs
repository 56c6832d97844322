// Stand-in for UnityEngine's Random (engine maths).
using System;

namespace UnityEngine
{
    // One generator for the whole game. GAME_RANDOM_SEED (an int) makes runs repeatable;
    // without it the seed is time-based.
    public static class Random
    {
        const int Steps = 1 << 24;
        static System.Random rng = Create();

        static System.Random Create() =>
            int.TryParse(Environment.GetEnvironmentVariable("GAME_RANDOM_SEED"), out int seed)
                ? new System.Random(seed)
                : new System.Random(Environment.TickCount);

        // 0..1 with both ends included.
        public static float value => rng.Next(Steps + 1) / (float)Steps;

        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (maxInclusive - minInclusive) * value;

        // max is excluded; when min > max the result lies in (max, min], and min == max gives min.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            long span = (long)maxExclusive - minInclusive;
            long offset = rng.NextInt64(Math.Abs(span));
            return (int)(span > 0 ? minInclusive + offset : minInclusive - offset);
        }
    }
}
