using System.Collections.Generic;
using Velletra.Base.Math;

namespace Velletra.Holo.HoloComponents
{
    /// <summary>
    /// A material: its shader and the shader's property values by shader property name.
    /// </summary>
    public class GenericMaterialAssetHoloStreamComponent : HoloStreamComponent
    {
        public string Name;
        public string ShaderName;
        public Dictionary<string, Color4F> Colors = new Dictionary<string, Color4F>();
        public Dictionary<string, Float4> Vectors = new Dictionary<string, Float4>();
        public Dictionary<string, float> Scalars = new Dictionary<string, float>();

        /// <summary><see cref="TextureAssetHoloStreamComponent"/>s by shader property name.</summary>
        public Dictionary<string, HoloComponentIdentifier> Textures = new Dictionary<string, HoloComponentIdentifier>();
        public List<string> Keywords = new List<string>();
    }
}
