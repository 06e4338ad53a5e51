/*
 * Describes a shader graph to the rest of the program as a fixed set of editable material
 * properties. The constructor fills eight getter-only lists once. Two of them have entries: four
 * texture slots and five scalar multipliers, each pairing a display name with the property
 * reference inside the shader and its editing metadata. Key and ShaderGraph_Name return the same
 * shader path, the render order is a constant, and the keyword upgrade hook does nothing, so an
 * instance holds no state beyond these lists.
 */
using System.Collections.Generic;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Holo.HoloComponents;
using UnityEngine;

public class StandardNFTDSShaderDescription : IShaderDescription
{
    /// <summary>
    /// The parameter is never read, so this returns 2000 for any input, including null or an empty
    /// array.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 2000;
    }

    /// <summary>
    /// Has no body, so calling it on any component, or with null, changes nothing.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }

    /// <summary>
    /// The shader path is shared by this static accessor and the instance Key, so both always yield
    /// the same string.
    /// </summary>
    public static string ShaderGraph_Name => "Shader Graphs/StandardNFT-DS";
    public string Key => ShaderGraph_Name;
    

    /// <summary>
    /// Getter-only, so each list reference is fixed by the constructor. The lists themselves stay
    /// mutable, and entries added later are seen by every reader of this instance.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }

    /// <summary>
    /// Builds every list eagerly, so each property is non-null after construction, even the six
    /// kinds that get no entries.
    /// </summary>
    public StandardNFTDSShaderDescription()
    {
        ColorPropAndShaderKeys = new List<ColorMatPropInfo>();
        VectorPropAndShaderKeys = new List<VectorMatPropInfo>();
        // Each entry gives a display name, the property reference in the shader graph,
        // PropertyId.Empty as the third argument, and link metadata whose TextureContentType
        // states what kind of texture suits the slot. "Albedo" and "Texture2D" both carry the
        // Albedo usage, "Combination" is Various, and "Normal" is Normal.
        TexturePropAndShaderKeys = new List<TextureMatPropInfo>
        {
            new TextureMatPropInfo("Albedo", "Texture2D_4D03C2A7", Velletra.Comm.Prop.PropertyId.Empty, new LinkPropertyMetadata
            {
                Name = "Albedo",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Albedo } },
            }),
            new TextureMatPropInfo("Combination", "Texture2D_E31C9C44", Velletra.Comm.Prop.PropertyId.Empty, new LinkPropertyMetadata
            {
                Name = "Combination",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Various } },
            }),
            new TextureMatPropInfo("Normal", "Texture2D_7C404AC7", Velletra.Comm.Prop.PropertyId.Empty, new LinkPropertyMetadata
            {
                Name = "Normal",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Normal } },
            }),
            new TextureMatPropInfo("Texture2D", "_Texture2DAsset_374809affd1d436eb55747b28b2925ea_Out_0", Velletra.Comm.Prop.PropertyId.Empty, new LinkPropertyMetadata
            {
                Name = "Texture2D",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Albedo } },
            }),
        };
        // UV properties reuse the vector info type but are kept in their own list, which is empty
        // here.
        UvPropAndShaderKeys = new List<VectorMatPropInfo>();
        // Five multipliers, each taking a default as the third argument. 0.800000011920929 is 0.8
        // rounded to single precision and widened back to double; Emission defaults to 0.5 and the
        // other three to 1. ScalarType None and the null range and increment leave editors with no
        // bounds or step for any of them.
        ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>
        {
            new ScalarMatPropInfo("Albedo Multiplier", "Vector1_A4FE606A", 0.800000011920929, new ScalarPropertyMetadata
            {
                Name = "Albedo Multiplier",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.None,
                    UiRangeMin = null,
                    UiRangeMax = null,
                    UiIncrement = null,
                },
            }),
            new ScalarMatPropInfo("Emission Multiplier", "Vector1_AA6DE798", 0.5, new ScalarPropertyMetadata
            {
                Name = "Emission Multiplier",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.None,
                    UiRangeMin = null,
                    UiRangeMax = null,
                    UiIncrement = null,
                },
            }),
            new ScalarMatPropInfo("Smoothness Multiplier", "Vector1_971CE768", 1d, new ScalarPropertyMetadata
            {
                Name = "Smoothness Multiplier",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.None,
                    UiRangeMin = null,
                    UiRangeMax = null,
                    UiIncrement = null,
                },
            }),
            new ScalarMatPropInfo("Metallic Multiplier", "Vector1_980FE249", 1d, new ScalarPropertyMetadata
            {
                Name = "Metallic Multiplier",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.None,
                    UiRangeMin = null,
                    UiRangeMax = null,
                    UiIncrement = null,
                },
            }),
            new ScalarMatPropInfo("AO Blend", "Vector1_FEDEF69B", 1d, new ScalarPropertyMetadata
            {
                Name = "AO Blend",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.None,
                    UiRangeMin = null,
                    UiRangeMax = null,
                    UiIncrement = null,
                },
            }),
        };
        // Booleans, keywords and custom properties stay empty, so this description declares no
        // shader keywords.
        BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>();
        KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>();
        CustomPropAndShaderKeys = new List<CustomMatPropInfo>();
    }
}
