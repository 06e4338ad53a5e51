using System;

namespace Velletra.Base.Math
{
    /// <summary>
    /// A closed range [Min, Max] of floats, e.g. the part of a parent's progress a step covers.
    /// </summary>
    [Serializable]
    public struct Span : IEquatable<Span>
    {
        public float Min;
        public float Max;

        public Span(float min, float max)
        {
            Min = min;
            Max = max;
        }

        /// <summary>The whole unit range [0, 1].</summary>
        public static Span Unit => new Span(0, 1);

        /// <summary>The <paramref name="index"/>th of <paramref name="count"/> equal parts of [0, 1].</summary>
        public static Span IndOfSequence(int index, int count) =>
            count <= 0 ? Unit : new Span(index / (float)count, (index + 1) / (float)count);

        public bool Equals(Span other) => Min == other.Min && Max == other.Max;
        public override bool Equals(object obj) => obj is Span o && Equals(o);
        public override int GetHashCode() => HashCode.Combine(Min, Max);
        public override string ToString() => $"[{Min}, {Max}]";
    }
}
