/*
 * Describes one alpha-capable material shader entirely as data, so the code holding it can look up
 * properties without special code per shader. Each list pairs a display name with a shader
 * property name and editing metadata, and scalars also carry a default value. The render order is
 * a constant and the keyword upgrade does nothing, so the lists are the only per-shader behaviour.
 * Only the texture and scalar lists have entries; the colour, vector, UV, boolean, keyword and
 * custom lists are empty.
 */
using System.Collections.Generic;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Holo.HoloComponents;

/// <summary>
/// Has no state beyond the get-only lists, which are filled once per instance, so two instances
/// describe the same shader but each owns separate list objects.
/// </summary>
public class StandardNFTAlphaShaderDescription : IShaderDescription
{

    /// <summary>
    /// Ignores currKeywords, so any keyword set gets 3000, including an empty array or null.
    /// Changing this value shifts every material using this description, because no keyword can
    /// override it.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 3000;
    }

    /// <summary>
    /// The empty body leaves every material passed in unchanged and never reads gma, so this shader
    /// has no keyword migration step.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }


    /// <summary>
    /// Static and expression-bodied, so the same literal is returned each time without needing an
    /// instance.
    /// </summary>
    public static string ShaderGraph_Name => "Shader Graphs/StandardNFT-Alpha";



    /// <summary>
    /// Returns ShaderGraph_Name, so the key and the shader graph name stay equal: renaming one
    /// renames the other.
    /// </summary>
    public string Key => ShaderGraph_Name;

    /// <summary>
    /// Empty lists are still created rather than left null, so code that iterates these properties
    /// gets zero items instead of a null list.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new()
    {

    };

    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new()
    {

    };

    /// <summary>
    /// Four textures. Each entry passes the display name twice, once as the first argument and once
    /// as metadata Name, so both must change together. Each uses PropertyId.Empty and sets
    /// TextureContentType.Usage to the kind of texture the slot expects, for example VisibilityMask
    /// for the alpha slot.
    /// </summary>
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new()
    {
        new TextureMatPropInfo("Albedo", "Texture2D_4D03C2A7", PropertyId.Empty, new LinkPropertyMetadata()
        {
            Name = "Albedo",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata()
            {
                ContentType = new TextureContentType()
                {
                    Usage = TextureContentType.TextureType.Albedo
                }
            }
        }),
        new TextureMatPropInfo("Combination", "Texture2D_E31C9C44", PropertyId.Empty, new LinkPropertyMetadata()
        {
            Name = "Combination",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata()
            {
                ContentType = new TextureContentType()
                {
                    Usage = TextureContentType.TextureType.OsmMonotextureCombination
                }
            }
        }),
        new TextureMatPropInfo("Normal", "Texture2D_7C404AC7", PropertyId.Empty, new LinkPropertyMetadata()
        {
            Name = "Normal",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata()
            {
                ContentType = new TextureContentType()
                {
                    Usage = TextureContentType.TextureType.Normal
                }
            }
        }),
        new TextureMatPropInfo("Alpha", "_Alpha", PropertyId.Empty, new LinkPropertyMetadata()
        {
            Name = "Alpha",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata()
            {
                ContentType = new TextureContentType()
                {
                    Usage = TextureContentType.TextureType.VisibilityMask
                }
            }
        })
    };

    /// <summary>
    /// Uses the same VectorMatPropInfo type as the vector list but is a separate list, so UV
    /// entries would be kept apart from plain vectors.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new()
    {

    };

    /// <summary>
    /// The third argument is the default value. 0.800000011920929 is the float 0.8 widened to
    /// double. Emission defaults to 0.5 and the other five default to 1. Null range and increment
    /// leave the editor without limits or a step for any of these seven.
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new()
    {
        new ScalarMatPropInfo("Albedo Multiplier", "Vector1_A4FE606A", 0.800000011920929, new ScalarPropertyMetadata()
        {
            Name = "Albedo Multiplier",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata()
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.RealNumber,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null,
            }
        }),
        new ScalarMatPropInfo("Emission Multiplier", "Vector1_AA6DE798", 0.5, new ScalarPropertyMetadata()
        {
            Name = "Emission Multiplier",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata()
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.RealNumber,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null,
            }
        }),
        new ScalarMatPropInfo("Smoothness Multiplier", "Vector1_971CE768", 1, new ScalarPropertyMetadata()
        {
            Name = "Smoothness Multiplier",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata()
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.RealNumber,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null,
            }
        }),
        new ScalarMatPropInfo("Metallic Multiplier", "Vector1_980FE249", 1, new ScalarPropertyMetadata()
        {
            Name = "Metallic Multiplier",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata()
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.RealNumber,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null,
            }
        }),
        new ScalarMatPropInfo("AO Blend", "Vector1_FEDEF69B", 1, new ScalarPropertyMetadata()
        {
            Name = "AO Blend",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata()
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.RealNumber,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null,
            }
        }),
        new ScalarMatPropInfo("Alpha Multiplier", "_Alpha_Multiplier", 1, new ScalarPropertyMetadata()
        {
            Name = "Alpha Multiplier",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata()
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.RealNumber,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null,
            }
        }),
        new ScalarMatPropInfo("Alpha Contrast", "_Alpha_Contrast", 1, new ScalarPropertyMetadata()
        {
            Name = "Alpha Contrast",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata()
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.RealNumber,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null,
            }
        })
    };

    /// <summary>
    /// Empty, so this description declares no boolean toggles.
    /// </summary>
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new()
    {

    };

    /// <summary>
    /// Empty, so this description names no shader keywords.
    /// </summary>
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new()
    {

    };

    /// <summary>
    /// Empty, so no property here needs custom handling.
    /// </summary>
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new()
    {

    };
}
