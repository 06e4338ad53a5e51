// Stand-in for UnityEngine.LineRenderer: the line's points, widths and colours, as data.
namespace UnityEngine
{
    /// <summary>A polyline drawn through its positions (world or local space).</summary>
    public sealed class LineRenderer : Renderer
    {
        private Vector3[] points = new Vector3[0];

        public bool useWorldSpace { get; set; } = true;

        public float startWidth { get; set; } = 1f;

        public float endWidth { get; set; } = 1f;

        public Color startColor { get; set; } = new Color(1f, 1f, 1f, 1f);

        public Color endColor { get; set; } = new Color(1f, 1f, 1f, 1f);

        public int positionCount
        {
            get { return points.Length; }
            set { System.Array.Resize(ref points, System.Math.Max(0, value)); }
        }

        /// <summary>Replaces the points with <paramref name="positions"/> and sets positionCount to match.</summary>
        public void SetPositions(Vector3[] positions)
        {
            points = positions == null ? new Vector3[0] : (Vector3[])positions.Clone();
        }

        internal override bool TryGetLocalBounds(out Bounds local)
        {
            local = default(Bounds);
            if (points.Length == 0 || useWorldSpace)
            {
                return false;
            }
            local = new Bounds(points[0], Vector3.zero);
            foreach (Vector3 p in points)
            {
                local.Encapsulate(p);
            }
            return true;
        }
    }
}
