/*
 * Describes the editable inputs of the Electric_Arc_FX shader graph as lists of property records,
 * one list per property kind. Each record pairs a display name with the shader-side key, a default
 * value and editor metadata. The constructor fills all eight lists once, and the get-only
 * properties return those same list instances afterwards. The render order ignores keywords, and
 * the keyword upgrade does nothing, so materials of this shader are treated the same whatever
 * keywords they carry.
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
/// Tells the Velletra material system which properties of the Electric_Arc_FX shader graph users can
/// edit and sync, with their defaults and editing ranges.
/// </summary>
public class Electric_Arc_FXShaderDescription : IShaderDescription
{
    /// <summary>
    /// The argument is never read, so the result is the same for any keyword array, including null
    /// or empty.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 3000;
    }

    /// <summary>
    /// Leaves the component untouched; with no keyword properties declared there is nothing here to
    /// rewrite.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
        //Nothing at the moment.
    }

    /// <summary>
    /// The interpolated string has no placeholders, so every read yields the same text; Key returns
    /// it, so the key and the shader graph name always match.
    /// </summary>
    public static string ShaderGraph_Name => $"Shader Graphs/Electric_Arc_FX";
    public string Key => ShaderGraph_Name;
    
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }

    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }

    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }

    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }

    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }

    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }
    
    public Electric_Arc_FXShaderDescription()
    {
        // Only this entry maps a display name to a differently spelled shader key (Color to
        // _Color); every other entry here uses identical names on both sides, so renaming one side
        // means keeping the other in step. The default alpha is 0 while UsesAlpha is true, so the
        // alpha channel is editable and starts at zero.
        ColorPropAndShaderKeys = new List<ColorMatPropInfo>
        {
            new ColorMatPropInfo("Color", "_Color", new Color4F(0.9622642f, 0.4493592f, 0.7829466f, 0f), new ColorPropertyMetadata
            {
                Name = "Color",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ColorEditingMetadata
                {
                    AllowHdr = false,
                    UsesAlpha = true
                }
            }),
        };
        // Only the first two components of the default are set (0.02, 0.02), and the last two are
        // zero; Untyped gives the four floats no special interpretation.
        VectorPropAndShaderKeys = new List<VectorMatPropInfo>
        {
            new VectorMatPropInfo("Distortion_Amount", "Distortion_Amount", new Float4(0.02f, 0.02f, 0f, 0f), new VectorPropertyMetadata
            {
                Name = "Distortion_Amount",
                Category = WellKnownPropertyCategories.Material,
                Edit = new VectorEditingMetadata
                {
                    Usage = VectorEditingMetadata.Types.VectorInterpretationEnum.Untyped
                }
            }),
        };
        // The default is PropertyId.Empty, so the link starts with no texture assigned.
        TexturePropAndShaderKeys = new List<TextureMatPropInfo>
        {
            new TextureMatPropInfo("Gradient_Texture", "Gradient_Texture", PropertyId.Empty, new LinkPropertyMetadata
            {
                Name = "Gradient_Texture",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata
                {
                    ContentType = new TextureContentType
                    {
                        Usage = TextureContentType.TextureType.Generic
                    }
                }
            }),
        };
        // An empty list rather than null, so anything iterating the UV entries sees zero items.
        UvPropAndShaderKeys = new List<VectorMatPropInfo>();
        // A null range and increment leave Noise_Scale, Noise_Speed and Offset_Speed without
        // editor limits, while Color_Blend, Transparancy and Transparancy_Variations get a 0 to 1
        // UI range.
        ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>
        {
            new ScalarMatPropInfo("Noise_Scale", "Noise_Scale", 50, new ScalarPropertyMetadata
            {
                Name = "Noise_Scale",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Basic,
                    UiRangeMin = null,
                    UiRangeMax = null,
                    UiIncrement = null,
                }
            }),
            new ScalarMatPropInfo("Noise_Speed", "Noise_Speed", 1, new ScalarPropertyMetadata
            {
                Name = "Noise_Speed",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Basic,
                    UiRangeMin = null,
                    UiRangeMax = null,
                    UiIncrement = null,
                }
            }),
            new ScalarMatPropInfo("Color_Blend", "Color_Blend", 1.02f, new ScalarPropertyMetadata
            {
                Name = "Color_Blend",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Basic,
                    UiRangeMin = 0,
                    UiRangeMax = 1,
                    UiIncrement = null,
                }
            }),
            new ScalarMatPropInfo("Offset_Speed", "Offset_Speed", 1, new ScalarPropertyMetadata
            {
                Name = "Offset_Speed",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Basic,
                    UiRangeMin = null,
                    UiRangeMax = null,
                    UiIncrement = null,
                }
            }),
            new ScalarMatPropInfo("Transparancy", "Transparancy", 1f, new ScalarPropertyMetadata
            {
                Name = "Transparancy",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Basic,
                    UiRangeMin = 0,
                    UiRangeMax = 1,
                    UiIncrement = null,
                }
            }),
            new ScalarMatPropInfo("Transparancy_Variations", "Transparancy_Variations", 0f, new ScalarPropertyMetadata
            {
                Name = "Transparancy_Variations",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Basic,
                    UiRangeMin = 0,
                    UiRangeMax = 1,
                    UiIncrement = null,
                }
            }),
        };
        // No boolean, keyword or custom properties; the empty keyword list is why
        // UpgradeOldShaderKeywords has nothing to act on.
        BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>();
        KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>();
        CustomPropAndShaderKeys = new List<CustomMatPropInfo>();
    }
}
