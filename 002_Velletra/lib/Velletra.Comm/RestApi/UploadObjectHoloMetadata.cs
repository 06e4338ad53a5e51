using System.Collections.Generic;
using Velletra.Base.Math;

namespace Velletra.Comm.Comm.RestApi
{
    /// <summary>What the server read from a .holo model: its flags ("ScaleDisabled"...) and its bounds.</summary>
    public class UploadObjectHoloMetadata
    {
        public Dictionary<string, string> metadata = new Dictionary<string, string>();
        /// <summary>minX, minY, minZ, maxX, maxY, maxZ; null when not known.</summary>
        public float[] bounds;

        /// <summary>The bounds as a box; null when not known.</summary>
        public AxisAlignedBoundingBox AsAABB() =>
            bounds != null && bounds.Length == 6 ? new AxisAlignedBoundingBox(new Float3(bounds[0], bounds[1], bounds[2]), new Float3(bounds[3], bounds[4], bounds[5])) : null;
    }
}
