/*
 * Describes one shader graph to the material property system through a lookup key, a fixed render
 * order and lists grouped by property type. Each list entry pairs an exposed shader property with
 * a display label, a default value and editor metadata. Apart from the lists, every member returns
 * a constant or does nothing. Each instance builds its own lists once in the initializers and
 * hands them out by reference. Two colours, one texture and eight scalars are exposed; the vector,
 * UV, boolean, keyword and custom lists are empty rather than null.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;
using UnityEngine;

/// <summary>
/// Descriptor for Material Shader Property interoperation
/// </summary>
public class WaterShaderShaderDescription : IShaderDescription
{
    /// <summary>
    /// Returns 3000 on every call. The keyword array is never read, so a null or empty array gives
    /// the same result, and no keyword can move this material to another render order.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords) => 3000;
    /// <summary>
    /// Leaves the passed component unchanged, so any keywords it carries are neither renamed nor
    /// removed here.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma) { }
    /// <summary>
    /// Static, so the shader graph name can be read without an instance.
    /// </summary>
    public static string ShaderGraph_Name => "Shader Graphs/WaterShader";
    /// <summary>
    /// Returns the same string as ShaderGraph_Name, so lookups by instance and by type use one key.
    /// </summary>
    public string Key => ShaderGraph_Name;
    /// <summary>
    /// Each colour entry gives a label that matches its metadata Name, a second identifier, a
    /// default Color4F and editing rules. Both defaults have alpha 0 even though UsesAlpha is true,
    /// and AllowHdr is false for both.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>
    {
        new ColorMatPropInfo("Fresnel Colour A", "Fresnel_Colour_A", new Color4F(1f, 0f, 0.9233203f, 0f), new ColorPropertyMetadata()
        {
            Name = "Fresnel Colour A",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ColorEditingMetadata() { AllowHdr = false, UsesAlpha = true },
        }),
        new ColorMatPropInfo("Fresnel Colour B", "Fresnel_Colour_B", new Color4F(0.04096198f, 1f, 0f, 0f), new ColorPropertyMetadata()
        {
            Name = "Fresnel Colour B",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ColorEditingMetadata() { AllowHdr = false, UsesAlpha = true },
        }),
    };
    /// <summary>
    /// Empty rather than null, so code that enumerates this descriptor's vector properties finds
    /// nothing instead of failing.
    /// </summary>
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
    {
    };
    /// <summary>
    /// The single texture entry uses a long generated identifier as its second string, unlike its
    /// short label. Its default link is PropertyId.Empty, and its content type declares the texture
    /// usage as Unknown.
    /// </summary>
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>
    {
        new TextureMatPropInfo("Texture2D", "_Texture2DAsset_a099287431a24e2592068678c410b54b_Out_0", PropertyId.Empty, new LinkPropertyMetadata()
        {
            Name = "Texture2D",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata()
            {
                ContentType = new TextureContentType()
                {
                    Usage = TextureContentType.TextureType.Unknown,
                },
            },
        }),
    };
    /// <summary>
    /// Empty, like the vector list, so no UV properties are described.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
    {
    };
    /// <summary>
    /// Every scalar is tagged Normal_0_to_1 with UiIncrement null, while the UI ranges vary by
    /// entry. Disort Strength runs from 0.01 to 10, Normal Strength from 0.01 to 100, and Tiling
    /// from 0.01 to 1000 with a default of 400. Metallic, Smoothness and Opacity run from 0 to 1,
    /// and Fresnel and Opacity Tile set no range. The long decimals are single-precision values
    /// such as 0.01 and 0.1 written out as doubles.
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>
    {
        new ScalarMatPropInfo("Disort Strength", "Disort_Strength", 1d, new ScalarPropertyMetadata()
        {
            Name = "Disort Strength",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal_0_to_1, UiRangeMin = 0.00999999977648258d, UiRangeMax = 10d, UiIncrement = null }
        }),
        new ScalarMatPropInfo("Normal Strength", "Normal_Strength", 0.100000001490116d, new ScalarPropertyMetadata()
        {
            Name = "Normal Strength",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal_0_to_1, UiRangeMin = 0.00999999977648258d, UiRangeMax = 100d, UiIncrement = null }
        }),
        new ScalarMatPropInfo("Tiling", "_Tiling", 400d, new ScalarPropertyMetadata()
        {
            Name = "Tiling",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal_0_to_1, UiRangeMin = 0.00999999977648258d, UiRangeMax = 1000d, UiIncrement = null }
        }),
        new ScalarMatPropInfo("Metallic", "_Metallic", 0.100000001490116d, new ScalarPropertyMetadata()
        {
            Name = "Metallic",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal_0_to_1, UiRangeMin = 0d, UiRangeMax = 1d, UiIncrement = null }
        }),
        new ScalarMatPropInfo("Smoothness", "_Smoothness", 1d, new ScalarPropertyMetadata()
        {
            Name = "Smoothness",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal_0_to_1, UiRangeMin = 0d, UiRangeMax = 1d, UiIncrement = null }
        }),
        new ScalarMatPropInfo("Fresnel", "Fresnel", 0.889999985694885d, new ScalarPropertyMetadata()
        {
            Name = "Fresnel",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal_0_to_1, UiRangeMin = null, UiRangeMax = null, UiIncrement = null }
        }),
        new ScalarMatPropInfo("Opacity", "Opacity", 0.5d, new ScalarPropertyMetadata()
        {
            Name = "Opacity",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal_0_to_1, UiRangeMin = 0d, UiRangeMax = 1d, UiIncrement = null }
        }),
        new ScalarMatPropInfo("Opacity Tile", "Opacity_Tile", 0d, new ScalarPropertyMetadata()
        {
            Name = "Opacity Tile",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal_0_to_1, UiRangeMin = null, UiRangeMax = null, UiIncrement = null }
        }),
    };
    /// <summary>
    /// Empty, so no boolean toggles are exposed for this shader.
    /// </summary>
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo>
    {
    };
    /// <summary>
    /// Empty, so no shader keywords are switched through this descriptor, which fits the render
    /// order ignoring keywords.
    /// </summary>
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo>
    {
    };
    /// <summary>
    /// Empty, so no custom properties are described.
    /// </summary>
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo>
    {
    };
}
