// Stand-in for UnityEngine.Random (Unity engine): a seeded pseudo-random source.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_Random = new System.Random();

        /// <summary>Float range, max inclusive.</summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            // NextDouble stays below 1, so maxInclusive never comes back here, unlike Unity, where
            // it can.
            return minInclusive + (float)s_Random.NextDouble() * (maxInclusive - minInclusive);
        }

        /// <summary>A uniformly distributed random rotation.</summary>
        public static Quaternion rotation
        {
            get
            {
                double u1 = s_Random.NextDouble(), u2 = s_Random.NextDouble() * 2 * System.Math.PI, u3 = s_Random.NextDouble() * 2 * System.Math.PI;
                double a = System.Math.Sqrt(1 - u1), b = System.Math.Sqrt(u1);
                return new Quaternion((float)(a * System.Math.Sin(u2)), (float)(a * System.Math.Cos(u2)), (float)(b * System.Math.Sin(u3)), (float)(b * System.Math.Cos(u3)));
            }
        }
    }
}
