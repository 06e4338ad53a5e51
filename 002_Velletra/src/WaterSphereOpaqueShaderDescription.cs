/*
 * Describes a second shader graph in the same form as the water shader descriptor. It has a lookup
 * key, a render order of 3000 that ignores keywords, and per-type lists of exposed properties with
 * labels, defaults and editor metadata. One colour, one texture and five scalars are exposed, and
 * the remaining lists are empty rather than null. Each instance builds its lists once in the
 * initializers.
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
public class WaterSphereOpaqueShaderDescription : IShaderDescription
{
    /// <summary>
    /// Returns 3000 whatever the keyword array holds, including null, because the array is never
    /// read.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords) => 3000;
    /// <summary>
    /// Makes no changes to the passed component.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma) { }
    /// <summary>
    /// Static, so the graph name can be read without an instance.
    /// </summary>
    public static string ShaderGraph_Name => "Shader Graphs/WaterSphereOpaque";
    /// <summary>
    /// Matches ShaderGraph_Name, so lookups by type and by instance agree.
    /// </summary>
    public string Key => ShaderGraph_Name;
    /// <summary>
    /// Tint defaults to all-zero components, alpha included, with UsesAlpha true and AllowHdr
    /// false.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>
    {
        new ColorMatPropInfo("Tint", "Tint", new Color4F(0f, 0f, 0f, 0f), new ColorPropertyMetadata()
        {
            Name = "Tint",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ColorEditingMetadata() { AllowHdr = false, UsesAlpha = true },
        }),
    };
    /// <summary>
    /// Empty rather than null, so enumeration yields no vector properties.
    /// </summary>
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
    {
    };
    /// <summary>
    /// The Mask entry reuses its label as the second identifier. Its default link is
    /// PropertyId.Empty, and its usage is declared Unknown.
    /// </summary>
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>
    {
        new TextureMatPropInfo("Mask", "Mask", PropertyId.Empty, new LinkPropertyMetadata()
        {
            Name = "Mask",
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
    /// Empty, so no UV properties are described.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
    {
    };
    /// <summary>
    /// All five scalars are tagged Normal_0_to_1 but set no UI range or increment, so the metadata
    /// gives the editor no bounds. Every default is 0 except Wobble, whose long decimal is
    /// single-precision 0.1 written as a double. Emission and Float use underscore-prefixed
    /// identifiers, while the other three reuse their labels.
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>
    {
        new ScalarMatPropInfo("Distortion", "Distortion", 0d, new ScalarPropertyMetadata()
        {
            Name = "Distortion",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal_0_to_1, UiRangeMin = null, UiRangeMax = null, UiIncrement = null }
        }),
        new ScalarMatPropInfo("Dissolve", "Dissolve", 0d, new ScalarPropertyMetadata()
        {
            Name = "Dissolve",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal_0_to_1, UiRangeMin = null, UiRangeMax = null, UiIncrement = null }
        }),
        new ScalarMatPropInfo("Emission", "_Emission", 0d, new ScalarPropertyMetadata()
        {
            Name = "Emission",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal_0_to_1, UiRangeMin = null, UiRangeMax = null, UiIncrement = null }
        }),
        new ScalarMatPropInfo("Float", "_Float", 0d, new ScalarPropertyMetadata()
        {
            Name = "Float",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal_0_to_1, UiRangeMin = null, UiRangeMax = null, UiIncrement = null }
        }),
        new ScalarMatPropInfo("Wobble", "Wobble", 0.100000001490116d, new ScalarPropertyMetadata()
        {
            Name = "Wobble",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal_0_to_1, UiRangeMin = null, UiRangeMax = null, UiIncrement = null }
        }),
    };
    /// <summary>
    /// Empty, so no boolean toggles are exposed.
    /// </summary>
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo>
    {
    };
    /// <summary>
    /// Empty, so no keywords are driven through this descriptor.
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
