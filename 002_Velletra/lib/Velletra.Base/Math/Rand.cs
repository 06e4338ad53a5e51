using System;
using System.Text;

namespace Velletra.Base.Math
{
    /// <summary>
    /// Random numbers, points and strings from one shared, thread-safe generator.
    /// </summary>
    public static class Rand
    {
        const string StringChars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";

        static Random Gen => Random.Shared;

        /// <summary>A float in [0, 1).</summary>
        public static float RandomF() => (float)Gen.NextDouble();

        /// <summary>A float in [min, max).</summary>
        public static float RandomF(float min, float max) => min + (max - min) * RandomF();

        /// <summary>An int in [min, max] (both ends included).</summary>
        public static int RandomI(int min, int max) => Gen.Next(min, max + 1);

        /// <summary>A uniformly distributed point on the unit sphere's surface.</summary>
        public static Float3 RandomShell()
        {
            while (true)
            {
                var p = new Float3(RandomF(-1, 1), RandomF(-1, 1), RandomF(-1, 1));
                var m = p.SqrMagnitude();
                if (m > 1e-6f && m <= 1f)
                    return p / MathF.Sqrt(m);
            }
        }

        /// <summary>A uniformly distributed point inside the unit sphere.</summary>
        public static Float3 RandomSphere()
        {
            while (true)
            {
                var p = new Float3(RandomF(-1, 1), RandomF(-1, 1), RandomF(-1, 1));
                if (p.SqrMagnitude() <= 1f)
                    return p;
            }
        }

        /// <summary>A string of <paramref name="length"/> random letters and digits.</summary>
        public static string RandomString(int length)
        {
            var sb = new StringBuilder(length);
            for (int i = 0; i < length; i++)
                sb.Append(StringChars[Gen.Next(StringChars.Length)]);
            return sb.ToString();
        }
    }
}
