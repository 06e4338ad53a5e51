using System;

namespace Velletra.Base.Math
{
    /// <summary>
    /// A half line from <see cref="Start"/> along <see cref="Direction"/>.
    /// </summary>
    [Serializable]
    public struct Ray : IEquatable<Ray>
    {
        public Float3 Start;
        public Float3 Direction;

        public Ray(Float3 start, Float3 direction)
        {
            Start = start;
            Direction = direction;
        }

        /// <summary>The point at distance <paramref name="t"/> (in units of Direction's length).</summary>
        public Float3 GetPoint(float t) => Start + Direction * t;

        public bool Equals(Ray other) => Start == other.Start && Direction == other.Direction;
        public override bool Equals(object obj) => obj is Ray o && Equals(o);
        public override int GetHashCode() => HashCode.Combine(Start, Direction);
        public override string ToString() => $"Ray({Start} -> {Direction})";
    }
}
