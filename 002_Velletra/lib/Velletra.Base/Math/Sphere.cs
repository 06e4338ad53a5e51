using System;

namespace Velletra.Base.Math
{
    /// <summary>
    /// A solid sphere (e.g. a visibility volume).
    /// </summary>
    [Serializable]
    public class Sphere
    {
        public Float3 Center;
        public float Radius;

        public Sphere(Float3 center, float radius)
        {
            Center = center;
            Radius = radius;
        }

        /// <summary>True when the two spheres overlap or touch.</summary>
        public bool CalcSphereIntersects(Sphere other) =>
            other != null && Float3.Distance(Center, other.Center) <= Radius + other.Radius;

        public override string ToString() => $"Sphere({Center}, {Radius})";
    }
}
