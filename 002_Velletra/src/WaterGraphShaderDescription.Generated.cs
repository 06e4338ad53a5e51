/*
 * Describes the shader graph "Shader Graphs/WaterGraph" to the material property system through
 * IShaderDescription. The description has a lookup key and eight typed lists, and each list entry
 * pairs a display name with the shader's internal property key, a default value and editing
 * metadata. The constructor builds every list once, but only the texture list (one normal map) and
 * the scalar list (nine floats) get entries. Render order is a fixed constant whatever keywords
 * are passed, and the keyword upgrade hook leaves the material untouched.
 */
#nullable enable

using System.Collections.Generic;
using Velletra.Base;
using Velletra.Comm;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Holo.HoloComponents;
using UnityEngine;

public class WaterGraphShaderDescription : IShaderDescription
{
    /// <summary>
    /// Static so the name can be read without an instance; Key returns the same string, so a lookup
    /// by Key and a lookup by shader name agree.
    /// </summary>
    public static string ShaderGraph_Name => "Shader Graphs/WaterGraph";

    public string Key => ShaderGraph_Name;

    #region Property and Shader Key Storage

    /// <summary>
    /// Each list is get-only and assigned in the constructor, so every caller shares the same list
    /// instance for the object's life; the lists themselves remain mutable because List&lt;T&gt; is
    /// exposed directly.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
    /// <summary>
    /// Uses the vector info type like VectorPropAndShaderKeys but is kept as a separate list, so
    /// consumers can handle UV-style vectors apart from plain vectors.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }

    #endregion

    /// <summary>
    /// Fills all eight lists even when they are empty, so consumers can enumerate any list without
    /// a null check under the enabled nullable context.
    /// </summary>
    public WaterGraphShaderDescription()
    {
        ColorPropAndShaderKeys = new List<ColorMatPropInfo>
        {
        };

        VectorPropAndShaderKeys = new List<VectorMatPropInfo>
        {
        };

        // The single texture entry passes PropertyId.Empty rather than a default texture, and its
        // metadata marks the link as a normal map so an editor can offer only normal-map textures
        // for it.
        TexturePropAndShaderKeys = new List<TextureMatPropInfo>
        {
            new TextureMatPropInfo("NormalMap", "Texture2D_df814fb1718447f4b430f7939cffe52f", PropertyId.Empty, new LinkPropertyMetadata
            {
                Name = "NormalMap",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata
                {
                    ContentType = new TextureContentType
                    {
                        Usage = TextureContentType.TextureType.NormalMap
                    }
                }
            })
        };

        UvPropAndShaderKeys = new List<VectorMatPropInfo>
        {
        };

        // Each scalar's first string is the display name and the second is the shader's property
        // key; the keys must match the graph's property names exactly or values will not reach the
        // shader. Range fields left at default carry no UI limits.
        ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>
        {
            new ScalarMatPropInfo("Distortion", "Vector1_ab5bbc78aace46cca47c976624c57654", 0.00999999977648258, new ScalarPropertyMetadata
            {
                Name = "Distortion",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Unconstrained,
                    UiRangeMin = default,
                    UiRangeMax = default,
                    UiIncrement = default
                }
            }),
            new ScalarMatPropInfo("Smoothness", "Vector1_f64f7fc51f514d1fa0c302cd1c54ace5", 0, new ScalarPropertyMetadata
            {
                Name = "Smoothness",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Unconstrained,
                    UiRangeMin = default,
                    UiRangeMax = default,
                    UiIncrement = default
                }
            }),
            new ScalarMatPropInfo("DistortionVertex", "Vector1_7f26fb54a3f1446cae706364d1d4c87b", 0.100000001490116, new ScalarPropertyMetadata
            {
                Name = "DistortionVertex",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Unconstrained,
                    UiRangeMin = default,
                    UiRangeMax = default,
                    UiIncrement = default
                }
            }),
            new ScalarMatPropInfo("NormalStrength", "Vector1_ddb6293edce643b0ad001ef8e4bfe970", 0, new ScalarPropertyMetadata
            {
                Name = "NormalStrength",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Unconstrained,
                    UiRangeMin = default,
                    UiRangeMax = default,
                    UiIncrement = default
                }
            }),
            new ScalarMatPropInfo("SpecularFloat", "Vector1_30c2129fc1b14cacae4c5402852fa917", 0, new ScalarPropertyMetadata
            {
                Name = "SpecularFloat",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Unconstrained,
                    UiRangeMin = default,
                    UiRangeMax = default,
                    UiIncrement = default
                }
            }),
            new ScalarMatPropInfo("NormalTiling", "Vector1_ca96e47f336c4f3e94f6e18dd5768814", 0, new ScalarPropertyMetadata
            {
                Name = "NormalTiling",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Unconstrained,
                    UiRangeMin = default,
                    UiRangeMax = default,
                    UiIncrement = default
                }
            }),
            new ScalarMatPropInfo("Alpha", "Vector1_96f9a553b5284eca81b8c2e93d4b3cef", 1, new ScalarPropertyMetadata
            {
                Name = "Alpha",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Unconstrained,
                    UiRangeMin = 0,
                    UiRangeMax = 1,
                    UiIncrement = default
                }
            }),
            new ScalarMatPropInfo("Disolve", "Vector1_9c63e577441549cbb29181a097687410", 0, new ScalarPropertyMetadata
            {
                Name = "Disolve",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Unconstrained,
                    UiRangeMin = 0,
                    UiRangeMax = 1,
                    UiIncrement = default
                }
            }),
            new ScalarMatPropInfo("ReverseDisolve", "Vector1_cf584981a56a439c9783280cae7816fc", 0, new ScalarPropertyMetadata
            {
                Name = "ReverseDisolve",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Unconstrained,
                    UiRangeMin = 0,
                    UiRangeMax = 1,
                    UiIncrement = default
                }
            })
        };

        // Left empty even though the graph may use toggles, so this description exposes no
        // boolean, keyword or custom properties for editing.
        BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>
        {
        };

        KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>
        {
        };

        CustomPropAndShaderKeys = new List<CustomMatPropInfo>
        {
        };
    }

    /// <summary>
    /// Ignores currKeywords and returns the same value for every keyword combination, so enabling
    /// or disabling shader keywords never changes where this material sorts.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 3000;
    }

    /// <summary>
    /// Intentionally does nothing, so materials using this graph keep whatever keywords they
    /// already carry when the upgrade hook runs.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }
}
