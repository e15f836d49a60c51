// Stand-in for Unity's Random (UnityEngine): a pseudo-random source started from a fixed seed, so that every
// run draws the same numbers. Range(int, int) excludes max; Range(float, float) and value include both ends.
namespace UnityEngine
{
    public static class Random
    {
        private const int Seed = 12345;

        private static System.Random s_Source = new System.Random(Seed);

        // 0..1, both ends included.
        public static float value { get { return (float)(s_Source.Next() / (double)(int.MaxValue - 1)); } }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive) return minInclusive;
            return s_Source.Next(minInclusive, maxExclusive);
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        // A point inside or on the sphere of radius 1, uniformly spread.
        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 p = new Vector3(value * 2f - 1f, value * 2f - 1f, value * 2f - 1f);
                    if (p.sqrMagnitude <= 1f) return p;
                }
            }
        }
    }
}
