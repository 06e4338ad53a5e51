/*
 * Two shader descriptions, each a fixed table that pairs material property names with shader-side
 * names, default values and editor metadata, grouped by kind: color, vector, texture, UV, scalar,
 * boolean, keyword and custom. Key returns each class's static graph name. Render order is a
 * constant that ignores keywords, and the keyword upgrade hook does nothing. Every list is built
 * once per instance by a property initializer, and a getter-only property hands back that same
 * list on each read.
 */
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;
using System.Collections.Generic;

/// <summary>
/// Describes the alpha graph: one HDR color with alpha, one opacity scalar, four texture slots, and
/// empty lists for the other kinds.
/// </summary>
public class SG_BaseAlphaShaderDescription : IShaderDescription
{
    public static string ShaderGraph_Name => "Shader Graphs/SG_BaseAlpha";
    /// <summary>
    /// Forwards to the static name, so callers can read the name without creating an instance.
    /// </summary>
    public string Key => ShaderGraph_Name;
    /// <summary>
    /// Returns 3000 for any keyword array, including null or empty, because currKeywords is never
    /// read.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords) => 3000;
    /// <summary>
    /// Left empty, so the component passed in is returned to the caller unchanged.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {

    }

    /// <summary>
    /// Both names here are "MainColor" with no underscore prefix, unlike the Blend entry, which
    /// maps "Color" to "_Color". The default is opaque white (1,1,1,1).
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>
        {
            new ColorMatPropInfo("MainColor", "MainColor", new Color4F(1,1,1,1f), ColorPropertyMetadata.New("MainColor", WellKnownPropertyCategories.Material, new ColorEditingMetadata(allowHDR: true, usesAlpha: true))  )
        };
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
    {
    };
    /// <summary>
    /// Each slot starts at PropertyId.Empty, so no texture is linked by default. All four slots use
    /// the Diffuse content type, including the lightmap and shadow-mask slots.
    /// </summary>
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>
    {
        new TextureMatPropInfo("Texture2D", "_Texture2D", PropertyId.Empty, LinkPropertyMetadata.New("Texture2D", WellKnownPropertyCategories.Material, new LinkEditingMetadata(new TextureContentType(TextureContentType.TextureType.Diffuse)))  ),
        new TextureMatPropInfo("unity_Lightmaps", "unity_Lightmaps", PropertyId.Empty, LinkPropertyMetadata.New("unity_Lightmaps", WellKnownPropertyCategories.Material, new LinkEditingMetadata(new TextureContentType(TextureContentType.TextureType.Diffuse)))  ),
        new TextureMatPropInfo("unity_LightmapsInd", "unity_LightmapsInd", PropertyId.Empty, LinkPropertyMetadata.New("unity_LightmapsInd", WellKnownPropertyCategories.Material, new LinkEditingMetadata(new TextureContentType(TextureContentType.TextureType.Diffuse)))  ),
        new TextureMatPropInfo("unity_ShadowMasks", "unity_ShadowMasks", PropertyId.Empty, LinkPropertyMetadata.New("unity_ShadowMasks", WellKnownPropertyCategories.Material, new LinkEditingMetadata(new TextureContentType(TextureContentType.TextureType.Diffuse)))  ),
    };
    /// <summary>
    /// Empty lists are still created, so iterating them yields nothing instead of failing on null.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
    {
    };
    /// <summary>
    /// Opacity defaults to 1 and is edited as a NormalizedDouble. The UI minimum, maximum and
    /// increment are explicitly null.
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>
    {
        new ScalarMatPropInfo("Opacity", "Opacity", 1d, ScalarPropertyMetadata.New("Opacity", WellKnownPropertyCategories.Material, 
            new ScalarEditingMetadata(ScalarEditingMetadata.ScalarInterpretationEnum.NormalizedDouble)
            {
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null,
            }
        ))
    };
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo>
    {
    };
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo>
    {
    };
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo>
    {
    };
}
/// <summary>
/// Describes the blend graph: a grey color, a tiling/offset vector, four texture slots and a
/// soft-particle flag.
/// </summary>
public class SG_BlendShaderDescription : IShaderDescription
{
    public static string ShaderGraph_Name => "BaseSG/SG_Blend";
    public string Key => ShaderGraph_Name;
    /// <summary>
    /// Uses the same fixed 3000 as the alpha graph, whatever keywords are passed.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords) => 3000;
    /// <summary>
    /// Left empty, the same as the alpha description.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {

    }

    /// <summary>
    /// The default is mid-grey (0.5, 0.5, 0.5) with alpha 1, stored under the shader name "_Color".
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>
        {
            new ColorMatPropInfo("Color", "_Color", new Color4F(0.5f,0.5f,0.5f,1f), ColorPropertyMetadata.New("Color", WellKnownPropertyCategories.Material, new ColorEditingMetadata(allowHDR: true, usesAlpha: true))  )
        };
    /// <summary>
    /// The default (1,1,0,0) follows the usual tiling/offset layout: xy tiling of 1 and zw offset
    /// of 0, which leaves UVs unchanged.
    /// </summary>
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
        {
            new VectorMatPropInfo("TilingOffset", "_TilingOffset", new Float4(1,1,0,0), VectorPropertyMetadata.New("TilingOffset", WellKnownPropertyCategories.Material, new VectorEditingMetadata(Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Default)))
        };
    /// <summary>
    /// Apart from MainTex replacing Texture2D, these are the same slots with the same metadata as
    /// the alpha description.
    /// </summary>
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>
    {
        new TextureMatPropInfo("MainTex", "_MainTex",
                PropertyId.Empty, LinkPropertyMetadata.New("MainTex", WellKnownPropertyCategories.Material,
                new LinkEditingMetadata(new TextureContentType(TextureContentType.TextureType.Diffuse)))
            ),
        new TextureMatPropInfo("unity_Lightmaps", "unity_Lightmaps",
                PropertyId.Empty, LinkPropertyMetadata.New("unity_Lightmaps", WellKnownPropertyCategories.Material,
                new LinkEditingMetadata(new TextureContentType(TextureContentType.TextureType.Diffuse)))
            ),
        new TextureMatPropInfo("unity_LightmapsInd", "unity_LightmapsInd",
            PropertyId.Empty, LinkPropertyMetadata.New("unity_LightmapsInd", WellKnownPropertyCategories.Material,
                new LinkEditingMetadata(new TextureContentType(TextureContentType.TextureType.Diffuse)))
            ),
        new TextureMatPropInfo("unity_ShadowMasks", "unity_ShadowMasks",
            PropertyId.Empty, LinkPropertyMetadata.New("unity_ShadowMasks", WellKnownPropertyCategories.Material,
                new LinkEditingMetadata(new TextureContentType(TextureContentType.TextureType.Diffuse)))
        ),
    };
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
    {
    };
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>
    {
    };
    /// <summary>
    /// SoftParticle defaults to false and is the only boolean entry in this file.
    /// </summary>
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo>
    {
        new BooleanMatPropInfo("SoftParticle", "_SoftParticle", false, BooleanPropertyMetadata.New("SoftParticle", WellKnownPropertyCategories.Material))
    };
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo>
    {
    };
    /// <summary>
    /// Custom properties are empty for both graphs.
    /// </summary>
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo>
    {
    };
}
