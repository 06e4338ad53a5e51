using System.Collections.Generic;

namespace Velletra.Holo.HoloComponents
{
    /// <summary>
    /// A triangle mesh. Vertex attributes are packed: three floats a position or normal, two a UV.
    /// </summary>
    public class GeometryAssetHoloStreamComponent : HoloStreamComponent
    {
        public string Name;
        public float[] Positions = new float[0];

        /// <summary>Empty when the mesh has none; the loader then computes them.</summary>
        public float[] Normals = new float[0];
        public float[] Uvs = new float[0];

        /// <summary>The triangle indices of each sub-mesh.</summary>
        public List<int[]> SubMeshes = new List<int[]>();

        [Newtonsoft.Json.JsonIgnore]
        public int VertexCount => Positions.Length / 3;
    }
}
