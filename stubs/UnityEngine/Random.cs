// Stand-in for UnityEngine.Random: a seedable pseudo-random source (seeded 0 by Engine.Reset,
// so every run repeats). Range(int, int) excludes max; Range(float, float) includes it.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random source = new System.Random(0);

        public static void InitState(int seed)
        {
            source = new System.Random(seed);
        }

        /// <summary>
        /// NextDouble stays below 1, while Unity's value can be exactly 1; here 1 comes only from
        /// rounding to float.
        /// </summary>
        public static float value => (float)source.NextDouble();

        public static int Range(int minInclusive, int maxExclusive)
        {
            return minInclusive < maxExclusive ? source.Next(minInclusive, maxExclusive) : minInclusive;
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f)
                    {
                        return v;
                    }
                }
            }
        }
    }
}
