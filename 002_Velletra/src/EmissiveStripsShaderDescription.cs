/*
 * Describes the editable inputs of the EmissiveStrips shader graph as per-kind lists of property
 * records, built once in the constructor. It declares two colours, one vector and one scalar, and
 * leaves the texture, UV, boolean, keyword and custom lists empty. Each record pairs a display
 * name, the shader key, a default and editor metadata. Render order and keyword upgrade do not
 * depend on the material's keywords.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;
using VectorEditingMetadata = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata;

/// <summary>
/// Tells the Velletra material system which properties of the EmissiveStrips shader graph users can
/// edit and sync, with their defaults and editing ranges.
/// </summary>
public class EmissiveStripsShaderDescription : IShaderDescription
{
    /// <summary>
    /// Ignores the keywords and returns a constant, so the render order cannot differ between
    /// materials of this shader.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 3000;
    }

    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
        //Nothing at the moment.
    }

    /// <summary>
    /// Key returns this name, so both identify the description by the same path text.
    /// </summary>
    public static string ShaderGraph_Name => $"Shader Graphs/EmissiveStrips";
    public string Key => ShaderGraph_Name;
    
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }

    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }

    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }

    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }

    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }

    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }
    
    public EmissiveStripsShaderDescription()
    {
        // Both colours default to (0, 0, 0, 0), black with zero alpha. Only EmissiveColor sets
        // AllowHdr, so only its components may go above 1. Color maps to the underscore-prefixed
        // _Color key, while EmissiveColor keeps the same name on both sides.
        ColorPropAndShaderKeys = new List<ColorMatPropInfo>
        {
            new ColorMatPropInfo("Color", "_Color", new Color4F(0, 0, 0, 0), new ColorPropertyMetadata
            {
                Name = "Color",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ColorEditingMetadata
                {
                    AllowHdr = false,
                    UsesAlpha = true
                }
            }),
            new ColorMatPropInfo("EmissiveColor", "EmissiveColor", new Color4F(0, 0, 0, 0), new ColorPropertyMetadata
            {
                Name = "EmissiveColor",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ColorEditingMetadata
                {
                    AllowHdr = true,
                    UsesAlpha = true
                }
            }),
        };
        // Only the x component of NoiseTime is set (1); the other three are zero and carry no
        // special interpretation.
        VectorPropAndShaderKeys = new List<VectorMatPropInfo>
        {
            new VectorMatPropInfo("NoiseTime", "NoiseTime", new Float4(1, 0, 0, 0), new VectorPropertyMetadata
            {
                Name = "NoiseTime",
                Category = WellKnownPropertyCategories.Material,
                Edit = new VectorEditingMetadata
                {
                    Usage = VectorEditingMetadata.Types.VectorInterpretationEnum.Untyped
                }
            }),
        };
        // These kinds are unused by this shader, and empty lists mean readers see zero entries
        // instead of null.
        TexturePropAndShaderKeys = new List<TextureMatPropInfo>();
        UvPropAndShaderKeys = new List<VectorMatPropInfo>();
        // The default of 11 sits exactly at the midpoint of the 0 to 22 UI range.
        ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>
        {
            new ScalarMatPropInfo("NoiseScale", "NoiseScale", 11, new ScalarPropertyMetadata
            {
                Name = "NoiseScale",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Basic,
                    UiRangeMin = 0,
                    UiRangeMax = 22,
                    UiIncrement = null,
                }
            }),
        };
        // With no boolean or keyword entries, UpgradeOldShaderKeywords has no keyword properties
        // to act on.
        BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>();
        KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>();
        CustomPropAndShaderKeys = new List<CustomMatPropInfo>();
    }
}
