/*
 * Describes one effect shader to the material system as fixed data: a constant render order, a
 * keyword upgrade that does nothing, the shader path used as its lookup key, and a single texture
 * slot. Every other property list is empty. Callers read all of this through IShaderDescription,
 * and the only state is the property lists that each instance builds when it is constructed.
 */
using System.Collections.Generic;
using Velletra.Base;
using Velletra.Comm.Content;
using Velletra.Comm;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Base.Math;
using Velletra.Holo.HoloComponents;

using Velletra.Comm.Prop;

using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.TransformProp;

public class FX_GlowShaderDescription : IShaderDescription
{
    /// <summary>
    /// The keyword array is never read, so any input, including an empty array, yields 3000.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords) => 3000;

    /// <summary>
    /// Leaves the component as it is. KeywordPropAndShaderKeys is empty, so this shader declares no
    /// keywords that could be rewritten.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }

    public static string ShaderGraph_Name => "Shader Graphs/FX_Glow";
    
    /// <summary>
    /// Key returns ShaderGraph_Name, so editing the path string also changes the lookup key.
    /// </summary>
    public string Key => ShaderGraph_Name;
    
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>();

    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>();

    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>
    {
        new("Texture2D", "_SampleTexture2D_ba5ce8b459fc2d868defa32eb10885e0_Texture_1", PropertyId.Empty, new LinkPropertyMetadata
        {
            Name = "Texture2D",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata
            {
                ContentType = new TextureContentType { Usage = TextureContentType.TextureType.DEFAULT },
            },
        }),
    };

    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
    {
    };

    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>();

    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo>();

    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo>();
    
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo>();
}
