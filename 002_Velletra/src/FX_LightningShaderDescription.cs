/*
 * Describes a lightning effect shader to the material system: one HDR color, one texture, a fixed
 * render order and a keyword upgrade that does nothing. The static path also serves as Key. Each
 * instance builds its own property lists when it is constructed, so adding to one instance's lists
 * leaves the others unchanged.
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

public class FX_LightningShaderDescription : IShaderDescription
{
    /// <summary>
    /// Returns 3000 for any keyword array, because the argument is never read.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords) => 3000;

    /// <summary>
    /// Does nothing. This shader declares no keyword properties that would need to be migrated.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }

    public static string ShaderGraph_Name => "Shader Graphs/FX_Lightning";
    
    public string Key => ShaderGraph_Name;
    
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>
    {
        new("Color", "Color_58196754", new Color4F(6.953063f, 15.86725f, 34.05218f, 0f), new ColorPropertyMetadata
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
    /// An empty collection initializer gives an empty list, the same result as the parameterless
    /// form used for the other lists.
    /// </summary>
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
    {
    };

    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>
    {
        new("Texture2D", "_SampleTexture2D_4cf4f196894ca584ae2ac16a4dbe548d_Texture_1", PropertyId.Empty, new LinkPropertyMetadata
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
