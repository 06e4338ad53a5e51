/*
 * Exposes a shader graph to the program as lists of material properties that are created once in
 * the constructor and never reassigned. Only the texture and scalar lists have entries: four
 * texture slots and five multipliers, each tying a display name to a shader property reference
 * plus editing metadata. The remaining members are fixed: Key returns the shader path, the render
 * order is a constant, and the upgrade hook is empty, so instances carry no other state.
 */
using System.Collections.Generic;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Holo.HoloComponents;
using UnityEngine;

public class StandardNFTShaderDescription : IShaderDescription
{
    /// <summary>
    /// currKeywords is never read, so every call returns 2000, whatever keywords are passed, null
    /// included.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 2000;
    }

    /// <summary>
    /// Empty body, so calling it has no effect on any component passed in.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }

    /// <summary>
    /// Key forwards to this static path, so looking the description up by Key or by
    /// ShaderGraph_Name gives the same string.
    /// </summary>
    public static string ShaderGraph_Name => "Shader Graphs/StandardNFT";
    public string Key => ShaderGraph_Name;

    /// <summary>
    /// Each list reference is set only in the constructor. The list contents can still be changed
    /// through these getters, and any change affects all users of the instance.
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
    /// Every list is allocated here, so none of the eight properties is ever null; six of them end
    /// up with no entries.
    /// </summary>
    public StandardNFTShaderDescription()
    {
        ColorPropAndShaderKeys = new List<ColorMatPropInfo>();
        VectorPropAndShaderKeys = new List<VectorMatPropInfo>();
        // Arguments per entry: display name, shader property reference, PropertyId.Empty, and link
        // metadata in the Material category. The TextureContentType usage marks the slot kind:
        // Albedo for both "Albedo" and "Texture2D", Various for "Combination", Normal for
        // "Normal".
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
        // Kept separate from VectorPropAndShaderKeys although it holds the same info type; no UV
        // properties are declared.
        UvPropAndShaderKeys = new List<VectorMatPropInfo>();
        // Defaults, passed as the third argument: 0.800000011920929 for albedo, which is 0.8 as a
        // float widened to double, 0.5 for emission, and 1 for smoothness, metallic and AO blend.
        // ScalarType None with null UI range and increment gives editors no bounds or step.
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
        // No boolean, keyword or custom properties are declared, so these three lists stay empty.
        BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>();
        KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>();
        CustomPropAndShaderKeys = new List<CustomMatPropInfo>();
    }
}
