// Part of the plain stand-in of the Unity engine API.
using System;

namespace UnityEngine
{
    /// <summary>Unity's shared random generator, here over System.Random; InitState reseeds it. It starts
    /// from a fixed seed (and Engine.Reset seeds it again), so runs repeat.</summary>
    public static class Random
    {
        static System.Random generator = new System.Random(0);

        public static void InitState(int seed) { generator = new System.Random(seed); }

        /// <summary>A number in 0..1, both ends included.</summary>
        public static float value { get { return generator.Next(0, 16777217) / 16777216f; } }

        /// <summary>A number from minInclusive to maxInclusive.</summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        /// <summary>A whole number from minInclusive up to but not including maxExclusive (min when they are equal).</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive) return generator.Next(minInclusive, maxExclusive);
            if (minInclusive > maxExclusive) return minInclusive - generator.Next(0, minInclusive - maxExclusive);
            return minInclusive;
        }

        /// <summary>A random point on the surface of the unit sphere.</summary>
        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f);
                float angle = Range(0f, 2f * Mathf.PI);
                float r = (float)Math.Sqrt(Math.Max(0f, 1f - z * z));
                return new Vector3(r * (float)Math.Cos(angle), r * (float)Math.Sin(angle), z);
            }
        }

    }
}
