namespace Velletra.Base.Math
{
    /// <summary>
    /// Straight line helpers in the plane.
    /// </summary>
    public static class LineSegment2D
    {
        /// <summary>
        /// The point where the line through <paramref name="p1"/> along <paramref name="d1"/> meets
        /// the line through <paramref name="p2"/> along <paramref name="d2"/>. Parallel lines have no
        /// single crossing; then the midpoint of p1 and p2 is returned.
        /// </summary>
        public static Float2 CalculateLineIntersection(Float2 p1, Float2 d1, Float2 p2, Float2 d2)
        {
            var denom = d1.x * d2.y - d1.y * d2.x;
            if (System.Math.Abs(denom) < 1e-12f)
                return (p1 + p2) * 0.5f;
            var diff = p2 - p1;
            var t = (diff.x * d2.y - diff.y * d2.x) / denom;
            return p1 + d1 * t;
        }
    }
}
