/*
 * Describes one shader as fixed tables of material properties, with one list per kind of value.
 * The vector, texture and scalar lists hold entries, while the color, UV, boolean, keyword and
 * custom lists are empty. Each entry pairs an SDK-side key with a shader-side key, a default value
 * and editing metadata. In every entry here both keys and the metadata Name are the same string,
 * and the category is Material. Key returns the static shader graph name, CalculateRenderOrder
 * gives one constant whatever keywords are passed, and UpgradeOldShaderKeywords has an empty body.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;

/// <summary>
/// Implements IShaderDescription purely through data: there is no constructor, and every list is
/// built by an auto-property initializer. Those initializers run once per instance, so two
/// instances hold separate list objects. The lists are exposed as mutable List&lt;T&gt; through
/// get-only properties, so a caller can add or remove entries on one instance without affecting
/// another. Only ShaderGraph_Name is shared across all instances.
/// </summary>
public class VertexAnimationShaderDescription : IShaderDescription
{
    /// <summary>
    /// Static and get-only, so it is set once when the type is initialized. Key returns this same
    /// string, so editing it changes what every instance reports as its key. The value is used
    /// exactly as written, with no trimming or checking in this class.
    /// </summary>
    public static string ShaderGraph_Name { get; } = "Shader Graphs/VertexAnimation";
    /// <summary>
    /// Expression-bodied, so it reads the static property on each call instead of keeping its own
    /// field. Every instance therefore returns the same string.
    /// </summary>
    public string Key => ShaderGraph_Name;

    /// <summary>
    /// Initialized to an empty list, not null, so code that loops over it sees zero items. The
    /// color-like values in this description, TintColor and EmissionColor, are in the vector list
    /// below with their editing Usage set to Color.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new()
    {
    };

    /// <summary>
    /// Holds two Float4 defaults whose editing Usage is Color. TintColor starts at 0.5 in its first
    /// three components and 0 in the fourth. EmissionColor starts at 1 in the first component and 0
    /// in the other three. Entries are built with named arguments, so the order of arguments does
    /// not change which value lands where. When adding an entry, keep sdkKeyname, shaderKey and the
    /// metadata Name identical, as every entry in this file does.
    /// </summary>
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new()
    {
        new(
            sdkKeyname: "TintColor", shaderKey: "TintColor",
            value: new Float4(0.5f, 0.5f, 0.5f, 0.0f),
            metadata: new VectorPropertyMetadata()
            {
                Name = "TintColor",
                Category = WellKnownPropertyCategories.Material,
                Edit = new VectorEditingMetadata { Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Color },
            }),
        new(
            sdkKeyname: "EmissionColor", shaderKey: "EmissionColor",
            value: new Float4(1, 0, 0, 0),
            metadata: new VectorPropertyMetadata()
            {
                Name = "EmissionColor",
                Category = WellKnownPropertyCategories.Material,
                Edit = new VectorEditingMetadata { Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Color },
            })
    };

    /// <summary>
    /// Lists ten texture slots, each defaulting to PropertyId.Empty, so none is linked to content
    /// until a value is assigned. The TextureContentType.Usage is MetallicGlossMap for
    /// MetalicTexture, NormalMap for NormalTexture and OpacityMap for OpacityMask; every other
    /// slot, the three unity_ prefixed ones included, uses DiffuseTexture. A new slot follows the
    /// same shape: matching key strings and Name, PropertyId.Empty as the default, Material as the
    /// category, and a LinkEditingMetadata whose ContentType carries the usage.
    /// </summary>
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new()
    {
        new(sdkKeyname: "BaseTexture", shaderKey: "BaseTexture",
            value: PropertyId.Empty,
            metadata: new LinkPropertyMetadata()
            {
                Name = "BaseTexture",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata
                {
                    ContentType = new TextureContentType
                    {
                        Usage = TextureContentType.TextureType.DiffuseTexture
                    }
                }
            }),
        new(sdkKeyname: "MetalicTexture", shaderKey: "MetalicTexture",
            value: PropertyId.Empty,
            metadata: new LinkPropertyMetadata()
            {
                Name = "MetalicTexture",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata
                {
                    ContentType = new TextureContentType
                    {
                        Usage = TextureContentType.TextureType.MetallicGlossMap
                    }
                }
            }),

        new(sdkKeyname: "NormalTexture", shaderKey: "NormalTexture",
            value: PropertyId.Empty,
            metadata: new LinkPropertyMetadata()
            {
                Name = "NormalTexture",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata
                {
                    ContentType = new TextureContentType
                    {
                        Usage = TextureContentType.TextureType.NormalMap
                    }
                }
            }),
        new(sdkKeyname: "AOTexture", shaderKey: "AOTexture",
            value: PropertyId.Empty,
            metadata: new LinkPropertyMetadata()
            {
                Name = "AOTexture",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata
                {
                    ContentType = new TextureContentType
                    {
                        Usage = TextureContentType.TextureType.DiffuseTexture
                    }
                }
            }),
        new(sdkKeyname: "DistortionTexture", shaderKey: "DistortionTexture",
            value: PropertyId.Empty,
            metadata: new LinkPropertyMetadata()
            {
                Name = "DistortionTexture",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata
                {
                    ContentType = new TextureContentType
                    {
                        Usage = TextureContentType.TextureType.DiffuseTexture
                    }
                }
            }),
        new(sdkKeyname: "ErosionTexture", shaderKey: "ErosionTexture",
            value: PropertyId.Empty,
            metadata: new LinkPropertyMetadata()
            {
                Name = "ErosionTexture",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata
                {
                    ContentType = new TextureContentType
                    {
                        Usage = TextureContentType.TextureType.DiffuseTexture
                    }
                }
            }),

        new(sdkKeyname: "OpacityMask", shaderKey: "OpacityMask",
            value: PropertyId.Empty,
            metadata: new LinkPropertyMetadata()
            {
                Name = "OpacityMask",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata
                {
                    ContentType = new TextureContentType
                    {
                        Usage = TextureContentType.TextureType.OpacityMap
                    }
                }
            }),
        new(sdkKeyname: "unity_Lightmaps", shaderKey: "unity_Lightmaps",
            value: PropertyId.Empty,
            metadata: new LinkPropertyMetadata()
            {
                Name = "unity_Lightmaps",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata
                {
                    ContentType = new TextureContentType
                    {
                        Usage = TextureContentType.TextureType.DiffuseTexture
                    }
                }
            }),
        new(sdkKeyname: "unity_LightmapsInd", shaderKey: "unity_LightmapsInd",
            value: PropertyId.Empty,
            metadata: new LinkPropertyMetadata()
            {
                Name = "unity_LightmapsInd",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata
                {
                    ContentType = new TextureContentType
                    {
                        Usage = TextureContentType.TextureType.DiffuseTexture
                    }
                }
            }),
        new(sdkKeyname: "unity_ShadowMasks", shaderKey: "unity_ShadowMasks",
            value: PropertyId.Empty,
            metadata: new LinkPropertyMetadata()
            {
                Name = "unity_ShadowMasks",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata
                {
                    ContentType = new TextureContentType
                    {
                        Usage = TextureContentType.TextureType.DiffuseTexture
                    }
                }
            }),
    };

    /// <summary>
    /// Uses the same VectorMatPropInfo element type as the vector list but is kept empty. The
    /// tiling and speed values in this description are instead stored as separate _X and _Y entries
    /// in the scalar list.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new()
    {
    };

    /// <summary>
    /// The scalar entries come in this order: tint, base texture tiling and speed, metallic,
    /// normal, AO, emission, fresnel, erosion and opacity mask tiling and speed, then waves for Z,
    /// Y and X. Only TintIntensity, MetalicIntensity, NormalIntensity, AOIntensity and
    /// EmissionColorIntensity set a UI range, 0 to 1. BaseTextureTiling defaults to 1 on each axis,
    /// while erosion and opacity mask tiling default to 0, as do all texture speeds. The Z and Y
    /// waves default to speed 1, strength 0.2 and frequency 2. Every X wave value defaults to 0,
    /// and the X entries list frequency first.
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new()
    {
        new(sdkKeyname: "TintIntensity", shaderKey: "TintIntensity",
            value: 1,
            metadata: new ScalarPropertyMetadata()
            {
                Name = "TintIntensity",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal,
                    UiRangeMin = 0,
                    UiRangeMax = 1
                }
            }),
        new(sdkKeyname: "BaseTextureTiling_X", shaderKey: "BaseTextureTiling_X",
            value: 1,
            metadata: new ScalarPropertyMetadata()
            {
                Name = "BaseTextureTiling_X",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal
                }
            }),
        new(sdkKeyname: "BaseTextureTiling_Y", shaderKey: "BaseTextureTiling_Y",
            value: 1,
            metadata: new ScalarPropertyMetadata()
            {
                Name = "BaseTextureTiling_Y",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal
                }
            }),
        new(sdkKeyname: "BaseTextureSpeed_X", shaderKey: "BaseTextureSpeed_X",
            value: 0,
            metadata: new ScalarPropertyMetadata()
            {
                Name = "BaseTextureSpeed_X",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal
                }
            }),
        new(sdkKeyname: "BaseTextureSpeed_Y", shaderKey: "BaseTextureSpeed_Y",
            value: 0,
            metadata: new ScalarPropertyMetadata()
            {
                Name = "BaseTextureSpeed_Y",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal
                }
            }),
        new(sdkKeyname: "MetalicIntensity", shaderKey: "MetalicIntensity",
            value: 1,
            metadata: new ScalarPropertyMetadata()
            {
                Name = "MetalicIntensity",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal,
                    UiRangeMin = 0,
                    UiRangeMax = 1
                }
            }),
        new(sdkKeyname: "NormalIntensity", shaderKey: "NormalIntensity",
            value: 1,
            metadata: new ScalarPropertyMetadata()
            {
                Name = "NormalIntensity",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal,
                    UiRangeMin = 0,
                    UiRangeMax = 1
                }
            }),
        new(sdkKeyname: "AOIntensity", shaderKey: "AOIntensity",
            value: 0,
            metadata: new ScalarPropertyMetadata()
            {
                Name = "AOIntensity",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal,
                    UiRangeMin = 0,
                    UiRangeMax = 1
                }
            }),

        new(sdkKeyname: "EmissionIntensity", shaderKey: "EmissionIntensity",
            value: 1,
            metadata: new ScalarPropertyMetadata()
            {
                Name = "EmissionIntensity",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal
                }
            }),
        new(sdkKeyname: "EmissionColorIntensity", shaderKey: "EmissionColorIntensity",
            value: 1,
            metadata: new ScalarPropertyMetadata()
            {
                Name = "EmissionColorIntensity",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal,
                    UiRangeMin = 0,
                    UiRangeMax = 1
                }
            }),
        new(sdkKeyname: "FresnelIntensity", shaderKey: "FresnelIntensity",
            value: 1,
            metadata: new ScalarPropertyMetadata()
            {
                Name = "FresnelIntensity",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal
                }
            }),
        new(sdkKeyname: "FresnelHardness", shaderKey: "FresnelHardness",
            value: 1,
            metadata: new ScalarPropertyMetadata()
            {
                Name = "FresnelHardness",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal
                }
            }),

        new(sdkKeyname: "ErosionTiling_X", shaderKey: "ErosionTiling_X",
            value: 0,
            metadata: new ScalarPropertyMetadata()
            {
                Name = "ErosionTiling_X",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal
                }
            }),
        new(sdkKeyname: "ErosionTiling_Y", shaderKey: "ErosionTiling_Y",
            value: 0,
            metadata: new ScalarPropertyMetadata()
            {
                Name = "ErosionTiling_Y",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal
                }
            }),
        new(sdkKeyname: "ErosionSpeed_X", shaderKey: "ErosionSpeed_X",
            value: 0,
            metadata: new ScalarPropertyMetadata()
            {
                Name = "ErosionSpeed_X",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal
                }
            }),
        new(sdkKeyname: "ErosionSpeed_Y", shaderKey: "ErosionSpeed_Y",
            value: 0,
            metadata: new ScalarPropertyMetadata()
            {
                Name = "ErosionSpeed_Y",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal
                }
            }),

        new(sdkKeyname: "OpacityMaskTiling_X", shaderKey: "OpacityMaskTiling_X",
            value: 0,
            metadata: new ScalarPropertyMetadata()
            {
                Name = "OpacityMaskTiling_X",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal
                }
            }),
        new(sdkKeyname: "OpacityMaskTiling_Y", shaderKey: "OpacityMaskTiling_Y",
            value: 0,
            metadata: new ScalarPropertyMetadata()
            {
                Name = "OpacityMaskTiling_Y",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal
                }
            }),
        new(sdkKeyname: "OpacityMaskSpeed_X", shaderKey: "OpacityMaskSpeed_X",
            value: 0,
            metadata: new ScalarPropertyMetadata()
            {
                Name = "OpacityMaskSpeed_X",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal
                }
            }),
        new(sdkKeyname: "OpacityMaskSpeed_Y", shaderKey: "OpacityMaskSpeed_Y",
            value: 0,
            metadata: new ScalarPropertyMetadata()
            {
                Name = "OpacityMaskSpeed_Y",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal
                }
            }),

        new(sdkKeyname: "WaveSpeed_Z", shaderKey: "WaveSpeed_Z",
            value: 1,
            metadata: new ScalarPropertyMetadata()
            {
                Name = "WaveSpeed_Z",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal
                }
            }),
        new(sdkKeyname: "WaveStrength_Z", shaderKey: "WaveStrength_Z",
            value: 0.2f,
            metadata: new ScalarPropertyMetadata()
            {
                Name = "WaveStrength_Z",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal
                }
            }),
        new(sdkKeyname: "WaveFrenquency_Z", shaderKey: "WaveFrenquency_Z",
            value: 2,
            metadata: new ScalarPropertyMetadata()
            {
                Name = "WaveFrenquency_Z",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal
                }
            }),
        
        new(sdkKeyname: "WaveSpeed_Y", shaderKey: "WaveSpeed_Y",
            value: 1,
            metadata: new ScalarPropertyMetadata()
            {
                Name = "WaveSpeed_Y",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal
                }
            }),
        new(sdkKeyname: "WaveStrength_Y", shaderKey: "WaveStrength_Y",
            value: 0.2f,
            metadata: new ScalarPropertyMetadata()
            {
                Name = "WaveStrength_Y",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal
                }
            }),
        new(sdkKeyname: "WaveFrenquency_Y", shaderKey: "WaveFrenquency_Y",
            value: 2,
            metadata: new ScalarPropertyMetadata()
            {
                Name = "WaveFrenquency_Y",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal
                }
            }),
        new(sdkKeyname: "WaveFrequency_X", shaderKey: "WaveFrequency_X",
            value: 0,
            metadata: new ScalarPropertyMetadata()
            {
                Name = "WaveFrequency_X",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal
                }
            }),
        new(sdkKeyname: "WaveSpeed_X", shaderKey: "WaveSpeed_X",
            value: 0,
            metadata: new ScalarPropertyMetadata()
            {
                Name = "WaveSpeed_X",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal
                }
            }),
        new(sdkKeyname: "WaveStrength_X", shaderKey: "WaveStrength_X",
            value: 0,
            metadata: new ScalarPropertyMetadata()
            {
                Name = "WaveStrength_X",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal
                }
            })
    };

    /// <summary>
    /// Empty, so this description declares no boolean toggles. Like the other empty lists, it is a
    /// separate non-null list on each instance, and a caller can iterate over it without a null
    /// check.
    /// </summary>
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new()
    {
    };

    /// <summary>
    /// No keywords are declared here. CalculateRenderOrder also never reads its keyword argument,
    /// so keyword state has no effect on any value this class returns.
    /// </summary>
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new()
    {
    };

    /// <summary>
    /// Left empty, so the custom property category adds nothing when the lists are enumerated. It
    /// is still a real list object, which a caller can read or add to like the others.
    /// </summary>
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new()
    {
    };

    /// <summary>
    /// Ignores currKeywords entirely, so a null array, an empty array and any set of keywords all
    /// give the same result. For example, passing new[] { "A", "B" } and passing null both return
    /// 3000. The method makes no allocation and has no side effects, so callers may call it as
    /// often as they like.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        // A fixed literal with no input that can adjust it, so changing this number changes the
        // result of every call.
        return 3000;
    }

    /// <summary>
    /// The body has no statements, so the component passed in, null included, is neither read nor
    /// changed.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }
}
