/*
 * Describes the glow variant of the lightning shader as fixed data. It has a constant render
 * order, a keyword upgrade that does nothing, and one texture slot, with every other property list
 * left empty. The static shader path doubles as the lookup key. Its property lists are declared
 * the same way as in FX_Glow.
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

public class FX_Lightning_GlowShaderDescription : IShaderDescription
{
    /// <summary>
    /// Keywords have no effect here, and every call returns 3000.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords) => 3000;

    /// <summary>
    /// Left empty because no keyword properties are declared.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }

    public static string ShaderGraph_Name => "Shader Graphs/FX_Lightning_Glow";
    
    /// <summary>
    /// Key returns ShaderGraph_Name, so there is only one place to rename the shader path.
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
