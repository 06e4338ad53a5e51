using System.Collections.Generic;
using Velletra.Base.Math;

namespace Velletra.Holo.HoloComponents
{
    /// <summary>
    /// A visible object: a transform carrying a geometry drawn with one material per sub-mesh.
    /// </summary>
    public class ObjectHoloStreamComponent : HoloStreamComponent
    {
        public string Name;
        public bool DefaultActive = true;
        public Matrix34 OffsetTransform = Matrix34.Identity;

        /// <summary>A <see cref="GeometryAssetHoloStreamComponent"/> or <see cref="ProceduralGeometryAssetHoloStreamComponent"/>.</summary>
        public HoloComponentIdentifier Geometry;

        /// <summary><see cref="GenericMaterialAssetHoloStreamComponent"/>s, one per sub-mesh.</summary>
        public List<HoloComponentIdentifier> Materials = new List<HoloComponentIdentifier>();

        /// <summary>Tags the app can look the built object up by.</summary>
        public List<string> Tags = new List<string>();
    }
}
