// Stand-in for Unity's Random (UnityEngine): System.Random seeded from RANDOM_SEED when set, else the clock.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = NewRandom();

        static System.Random NewRandom()
        {
            int seed;
            string s = Environment.GetEnvironmentVariable("RANDOM_SEED");
            return int.TryParse(s, out seed) ? new System.Random(seed) : new System.Random();
        }

        public static void InitState(int seed) { rng = new System.Random(seed); }

        // Integer range: max exclusive (min when max <= min).
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }

        // Float range: both ends inclusive.
        public static float Range(float min, float max) { return min + (max - min) * value; }

        public static float value { get { return rng.Next(0, 16777217) / 16777216f; } }

        public static Vector2 insideUnitCircle
        {
            get
            {
                double a = rng.NextDouble() * 2 * Math.PI, r = Math.Sqrt(rng.NextDouble());
                return new Vector2((float)(r * Math.Cos(a)), (float)(r * Math.Sin(a)));
            }
        }
    }
}
