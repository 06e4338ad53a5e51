/*
 * Describes one shader graph to the material system as a set of tables, one per property kind,
 * each pairing an editor-facing property name with the shader's own property name, a default value
 * and editing metadata. Consumers find the description through Key and read the tables to build or
 * edit materials that use the shader. The render queue is fixed, so every material using this
 * shader is sorted as transparent whatever its keywords. The tables are built once per instance
 * and not changed by any code here.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Holo.HoloComponents;
using UnityEngine.Rendering;
using static Velletra.Comm.Content.TextureContentType;
using static Velletra.Comm.Prop.ScalarProp.ScalarEditingMetadata;

/// <summary>
/// Implements IShaderDescription with no instance state beyond the property tables, so separate
/// instances hold equal but separate lists.
/// </summary>
public class BottleGlassCokeShaderDescription : IShaderDescription
{
    /// <summary>
    /// The keyword array is not read, so every configuration gets the same queue: Unity's
    /// RenderQueue.Transparent, which is 3000 when cast to int. Passing null or an empty array
    /// gives the same result.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        // Compute Render Order per configuration
        return (int)RenderQueue.Transparent;
    }

    /// <summary>
    /// Leaves the component unchanged; this shader has no older keyword layout to rewrite.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }

    /// <summary>
    /// Static so the shader graph path can be read without creating a description. It must match
    /// the shader graph's own name for the lookup to find it.
    /// </summary>
    public static string ShaderGraph_Name => "Shader Graphs/BottleGlassCoke";
    /// <summary>
    /// The lookup key is the shader graph name itself, so two descriptions with the same graph name
    /// would collide.
    /// </summary>
    public string Key => ShaderGraph_Name;
    /// <summary>
    /// The first argument is the name shown for editing and repeated in the metadata Name. The
    /// second is the property name inside the shader. The default is fully transparent black, since
    /// alpha is 0 too. UsesAlpha exposes that alpha for editing, and AllowHdr keeps the colour in
    /// the ordinary range.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>()
    {
        new ("TintColor", "Color_B3D7E53D", new Color4F(0.0f, 0.0f, 0.0f, 0.0f),
            new ()
            {
                Name = "TintColor",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ()
                {
                    AllowHdr = false,
                    UsesAlpha = true
                },
            }
        ),
    };
    /// <summary>
    /// A plain four-component vector whose default (1, 1, 0, 0) keeps the first two components at
    /// 1, the neutral value for a scale. The shader key here is the same as the editing name.
    /// </summary>
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>()
    {
        new ("Tiling", "Tiling", new Float4(1.0f, 1.0f, 0.0f, 0.0f),
            new ()
            {
                Name = "Tiling",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ()
                {
                    Usage = VectorEditingMetadata.Types.VectorInterpretationEnum.RegularVector,
                },
            }
        ),
    };
    /// <summary>
    /// Every texture defaults to PropertyId.Empty, so a new material has no texture assigned until
    /// one is set. The Usage value picks how content is read: Default for colour-like maps,
    /// RedGrayR8 for the single-channel smoothness map, and Linear for the normal map, so its
    /// values are not colour-corrected. The three unity_ entries keep the engine's own names on
    /// both sides, which lets lightmap and shadow-mask textures line up by name.
    /// </summary>
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>()
    {
        new ("Albedo", "Texture2D_A9BEA33E", PropertyId.Empty,
            new ()
            {
                Name = "Albedo",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ()
                {
                    ContentType = new TextureContentType()
                    {
                        Usage = TextureType.Default
                    },
                },
            }
        ),
        new ("Smoothness", "Texture2D_4044ABF9", PropertyId.Empty,
            new ()
            {
                Name = "Smoothness",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ()
                {
                    ContentType = new TextureContentType()
                    {
                        Usage = TextureType.RedGrayR8
                    },
                },
            }
        ),
        new ("NormalMap", "Texture2D_1CDF41B3", PropertyId.Empty,
            new ()
            {
                Name = "NormalMap",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ()
                {
                    ContentType = new TextureContentType()
                    {
                        Usage = TextureType.Linear
                    },
                },
            }
        ),
        new ("MaskMap", "MaskMap", PropertyId.Empty,
            new ()
            {
                Name = "MaskMap",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ()
                {
                    ContentType = new TextureContentType()
                    {
                        Usage = TextureType.Default
                    },
                },
            }
        ),
        new ("unity_Lightmaps", "unity_Lightmaps", PropertyId.Empty,
            new ()
            {
                Name = "unity_Lightmaps",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ()
                {
                    ContentType = new TextureContentType()
                    {
                        Usage = TextureType.Default
                    },
                },
            }
        ),
        new ("unity_LightmapsInd", "unity_LightmapsInd", PropertyId.Empty,
            new ()
            {
                Name = "unity_LightmapsInd",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ()
                {
                    ContentType = new TextureContentType()
                    {
                        Usage = TextureType.Default
                    },
                },
            }
        ),
        new ("unity_ShadowMasks", "unity_ShadowMasks", PropertyId.Empty,
            new ()
            {
                Name = "unity_ShadowMasks",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ()
                {
                    ContentType = new TextureContentType()
                    {
                        Usage = TextureType.Default
                    },
                },
            }
        ),
    };
    /// <summary>
    /// Empty, so consumers that walk the UV table find nothing to bind for this shader.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>()
    {
    };
    /// <summary>
    /// Each entry gives a default and a UI range for editing. The ranges are only metadata here,
    /// and this code does not clamp values. Most defaults sit inside their range, for example
    /// ReflectionStrength starts at 5 in 0 to 20 and Fresnel at 10 in 0 to 59. DistortionStrength
    /// starts at the top of its range, since both values are the float 0.1 widened to double.
    /// RefractionStrength is the one signed range: it runs from about -0.02 to 0.02 and starts at 0
    /// in the middle. GlobalAlpha, Metallic, SmoothnessMultiplier and NormalStrength all start at
    /// 0.
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>()
    {
        new ("GlobalAlpha", "Vector1_7EB21A19", 0,
            new ScalarPropertyMetadata()
            {
                Name = "GlobalAlpha",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ()
                {
                    ScalarType = ScalarInterpretationEnum.RegularScalar,
                    UiRangeMin = 0,
                    UiRangeMax = 1,
                    UiIncrement = default, // Unset value
                }
            }
        ),
        new ("Metallic", "Vector1_8A829844", 0,
            new ScalarPropertyMetadata()
            {
                Name = "Metallic",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ()
                {
                    ScalarType = ScalarInterpretationEnum.RegularScalar,
                    UiRangeMin = 0,
                    UiRangeMax = 1,
                    UiIncrement = default, // Unset value
                }
            }
        ),
        new ("SmoothnessMultiplier", "Vector1_E38EDAA1", 0,
            new ScalarPropertyMetadata()
            {
                Name = "SmoothnessMultiplier",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ()
                {
                    ScalarType = ScalarInterpretationEnum.RegularScalar,
                    UiRangeMin = 0,
                    UiRangeMax = 1,
                    UiIncrement = default, // Unset value
                }
            }
        ),
        new ("ReflectionStrength", "Vector1_789BDF50", 5,
            new ScalarPropertyMetadata()
            {
                Name = "ReflectionStrength",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ()
                {
                    ScalarType = ScalarInterpretationEnum.RegularScalar,
                    UiRangeMin = 0,
                    UiRangeMax = 20,
                    UiIncrement = default, // Unset value
                }
            }
        ),
        new ("NormalStrength", "Vector1_468804F4", 0,
            new ScalarPropertyMetadata()
            {
                Name = "NormalStrength",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ()
                {
                    ScalarType = ScalarInterpretationEnum.RegularScalar,
                    UiRangeMin = 0,
                    UiRangeMax = 3,
                    UiIncrement = default, // Unset value
                }
            }
        ),
        new ("FakeRefractionBendFrequency", "Vector1_CADFB8DE", 1,
            new ScalarPropertyMetadata()
            {
                Name = "FakeRefractionBendFrequency",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ()
                {
                    ScalarType = ScalarInterpretationEnum.RegularScalar,
                    UiRangeMin = 0,
                    UiRangeMax = 100,
                    UiIncrement = default, // Unset value
                }
            }
        ),
        new ("DistortionStrength", "Vector1_28CE5767", 0.100000001490116,
            new ScalarPropertyMetadata()
            {
                Name = "DistortionStrength",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ()
                {
                    ScalarType = ScalarInterpretationEnum.RegularScalar,
                    UiRangeMin = 0,
                    UiRangeMax = 0.100000001490116,
                    UiIncrement = default, // Unset value
                }
            }
        ),
        new ("RefractionStrength", "Vector1_460234BE", 0,
            new ScalarPropertyMetadata()
            {
                Name = "RefractionStrength",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ()
                {
                    ScalarType = ScalarInterpretationEnum.RegularScalar,
                    UiRangeMin = -0.0199999995529652,
                    UiRangeMax = 0.0199999995529652,
                    UiIncrement = default, // Unset value
                }
            }
        ),
        new ("RefractionBendScale", "Vector1_DDEBD32E", 0,
            new ScalarPropertyMetadata()
            {
                Name = "RefractionBendScale",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ()
                {
                    ScalarType = ScalarInterpretationEnum.RegularScalar,
                    UiRangeMin = 0,
                    UiRangeMax = 2,
                    UiIncrement = default, // Unset value
                }
            }
        ),
        new ("Fresnel", "Vector1_7EDF9409", 10,
            new ScalarPropertyMetadata()
            {
                Name = "Fresnel",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ()
                {
                    ScalarType = ScalarInterpretationEnum.RegularScalar,
                    UiRangeMin = 0,
                    UiRangeMax = 59,
                    UiIncrement = default, // Unset value
                }
            }
        ),
    };
    /// <summary>
    /// No boolean properties are exposed, so the list is empty.
    /// </summary>
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo>()
    {
    };
    /// <summary>
    /// Empty, so no keyword toggles are offered. This agrees with CalculateRenderOrder ignoring the
    /// keyword array.
    /// </summary>
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo>()
    {
    };
    /// <summary>
    /// No custom property kinds are declared, so consumers get an empty list.
    /// </summary>
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo>()
    {
    };
}
