/*
 * Describes the long lightning shader: one HDR color, one texture, a constant render order and a
 * keyword upgrade that does nothing. Callers find it by Key, which is the same string as the
 * static path. Each instance creates its own property lists, so changes to one instance's lists do
 * not carry over to another.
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

public class FX_Lightning_LongShaderDescription : IShaderDescription
{
    /// <summary>
    /// currKeywords is ignored, and 3000 comes back whatever keywords the material has.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords) => 3000;

    /// <summary>
    /// Has no keyword properties to upgrade, so the component stays unchanged.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }

    public static string ShaderGraph_Name => "Shader Graphs/FX_Lightning_Long";
    
    public string Key => ShaderGraph_Name;
    
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>
    {
        new("Color", "Color_58196754", new Color4F(0.3607843f, 0.3215686f, 1.498039f, 0f), new ColorPropertyMetadata
        {
            Name = "Color",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ColorEditingMetadata
            {
                AllowHdr = true,
                UsesAlpha = true,
            },
        }),
    };

    /// <summary>
    /// Empty, which gives the same result as the parameterless form.
    /// </summary>
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
    {
    };

    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>
    {
        new("Texture2D", "_SampleTexture2D_1f0ae171a4fd468d8276adad97874f47_Texture_1", PropertyId.Empty, new LinkPropertyMetadata
        {
            Name = "Texture2D",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata
            {
                ContentType = new TextureContentType { Usage = TextureContentType.TextureType.DEFAULT },
            },
        }),
    };

    /// <summary>
    /// No UV properties are declared, so this list stays empty.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
    {
    };

    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>();

    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo>();

    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo>();
    
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo>();
}
