/*
 * Describes a single shader graph to the material system: a fixed key, a constant render order,
 * and per-instance lists of colour, texture and scalar properties, each with a default and editor
 * metadata. The constructor fills all eight property lists once, and nothing else in the class
 * writes to them afterwards. Key reads the static name, so every instance reports the same key.
 * The other two methods do not depend on instance state: render order ignores the keywords passed
 * in, and the keyword upgrade hook leaves the component untouched.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using LitJson;
using Velletra.Base;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.StringProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;

/// <summary>
/// Holds no mutable state of its own beyond the lists built in the constructor, so constructing
/// several instances yields equivalent but separate list objects.
/// </summary>
public class M_SD_Diamond_ShaderGraphShaderDescription : IShaderDescription
{
    /// <summary>
    /// Static and initialised once, so this string is shared by every instance and is the single
    /// source for Key.
    /// </summary>
    public static string ShaderGraph_Name { get; } = "Shader Graphs/M_SD_Diamond_ShaderGraph";
    /// <summary>
    /// Expression-bodied, so it reads the static name on each access instead of storing a copy per
    /// instance.
    /// </summary>
    public string Key => ShaderGraph_Name;

    /// <summary>
    /// These getter-only properties can be assigned only in the constructor; an entry left
    /// unassigned there would stay null for the life of the instance.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
    /// <summary>
    /// Has the same element type as VectorPropAndShaderKeys but is kept as a separate list, so
    /// entries placed here are not mixed with the plain vector entries.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }

    /// <summary>
    /// Returns 2450 for any keyword set; currKeywords is never read, so null, empty or duplicate
    /// keywords give the same result.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 2450;
    }

    /// <summary>
    /// Has an empty body, so any component passed in, including null, comes back unchanged and no
    /// keyword is rewritten.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma) { }

    /// <summary>
    /// Each list is created with a collection initializer, so the element order here is the order
    /// callers see when they enumerate.
    /// </summary>
    public M_SD_Diamond_ShaderGraphShaderDescription()
    {
        // In each entry the first argument matches the metadata Name, and the second is the same
        // text with spaces replaced by underscores. Diamond Color starts fully transparent black
        // with HDR off. Emission Color starts as a dark grey with alpha 0 and HDR on, so only it
        // accepts values above the normal colour range.
        ColorPropAndShaderKeys = new List<ColorMatPropInfo>
        {
            new ColorMatPropInfo("Diamond Color", "Diamond_Color", new Color4F(0f,0f,0f,0f), new ColorPropertyMetadata
            {
                Name = "Diamond Color",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ColorEditingMetadata()
                {
                    
                        AllowHdr = false,
                        UsesAlpha = true
                    
                }
            }),
            new ColorMatPropInfo("Emission Color", "Emission_Color", new Color4F(0.08490568f,0.08490568f,0.08490568f,0f), new ColorPropertyMetadata
            {
                Name = "Emission Color",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ColorEditingMetadata()
                {
                    
                        AllowHdr = true,
                        UsesAlpha = true
                    
                }
            })
        };
        // Assigned an empty list rather than left null, so callers can enumerate it without a null
        // check; the same holds for the other empty lists below.
        VectorPropAndShaderKeys = new List<VectorMatPropInfo>
        {

        };
        // All seven textures start at PropertyId.Empty. Only Normal Map is tagged with the Normal
        // texture usage, and the rest use Color. The second argument equals the display name
        // except for Normal Map, whose space becomes an underscore, and Diffuse, whose key is
        // _Diffuse with a leading underscore. Changing a second argument changes which shader key
        // the entry is paired with.
        TexturePropAndShaderKeys = new List<TextureMatPropInfo>
        {
            new TextureMatPropInfo("Normal Map", "Normal_Map", PropertyId.Empty, new LinkPropertyMetadata
            {
                Name = "Normal Map",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata()
                {
                    
                        ContentType = new TextureContentType
                        {
                            Usage = TextureContentType.TextureType.Normal
                        }
                    
                }
            }),
            new TextureMatPropInfo("Noise", "Noise", PropertyId.Empty, new LinkPropertyMetadata
            {
                Name = "Noise",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata()
                {
                    
                        ContentType = new TextureContentType
                        {
                            Usage = TextureContentType.TextureType.Color
                        }
                    
                }
            }),
            new TextureMatPropInfo("Heightmap", "Heightmap", PropertyId.Empty, new LinkPropertyMetadata
            {
                Name = "Heightmap",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata()
                {
                    
                        ContentType = new TextureContentType
                        {
                            Usage = TextureContentType.TextureType.Color
                        }
                    
                }
            }),
            new TextureMatPropInfo("Diffuse", "_Diffuse", PropertyId.Empty, new LinkPropertyMetadata
            {
                Name = "Diffuse",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata()
                {
                    
                        ContentType = new TextureContentType
                        {
                            Usage = TextureContentType.TextureType.Color
                        }
                    
                }
            }),
            new TextureMatPropInfo("unity_Lightmaps", "unity_Lightmaps", PropertyId.Empty, new LinkPropertyMetadata
            {
                Name = "unity_Lightmaps",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata()
                {
                    
                        ContentType = new TextureContentType
                        {
                            Usage = TextureContentType.TextureType.Color
                        }
                    
                }
            }),
            new TextureMatPropInfo("unity_LightmapsInd", "unity_LightmapsInd", PropertyId.Empty, new LinkPropertyMetadata
            {
                Name = "unity_LightmapsInd",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata()
                {
                    
                        ContentType = new TextureContentType
                        {
                            Usage = TextureContentType.TextureType.Color
                        }
                    
                }
            }),
            new TextureMatPropInfo("unity_ShadowMasks", "unity_ShadowMasks", PropertyId.Empty, new LinkPropertyMetadata
            {
                Name = "unity_ShadowMasks",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata()
                {
                    
                        ContentType = new TextureContentType
                        {
                            Usage = TextureContentType.TextureType.Color
                        }
                    
                }
            })
        };
        // Kept empty, so no entry here shares keys with the vector list above.
        UvPropAndShaderKeys = new List<VectorMatPropInfo>
        {

        };
        // All seven scalars are read as Float and set UiIncrement to null. Each default lies
        // inside its UI range, for example IOR starts at 1, the bottom of its 1 to 3 range, and
        // Amplitude starts at 0 of 0 to 50. Metallic's 0.800000011920929 and Smoothness's
        // 0.600000023841858 are the exact double values of the single-precision numbers 0.8 and
        // 0.6. Editing a default outside its UiRangeMin and UiRangeMax would break that pairing.
        ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>
        {
            new ScalarMatPropInfo("Emission Intensity", "Emission_Intensity", 0, new ScalarPropertyMetadata
            {
                Name = "Emission Intensity",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata()
                {
                    
                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                        UiRangeMin = 0,
                        UiRangeMax = 1,
                        UiIncrement = null
                    
                }
            }),
            new ScalarMatPropInfo("Normal Intensity", "Normal_Intensity", 0, new ScalarPropertyMetadata
            {
                Name = "Normal Intensity",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata()
                {
                    
                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                        UiRangeMin = 0,
                        UiRangeMax = 10,
                        UiIncrement = null
                    
                }
            }),
            new ScalarMatPropInfo("Metallic", "Metallic", 0.800000011920929, new ScalarPropertyMetadata
            {
                Name = "Metallic",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata()
                {
                    
                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                        UiRangeMin = 0,
                        UiRangeMax = 1,
                        UiIncrement = null
                    
                }
            }),
            new ScalarMatPropInfo("Smoothness", "Smoothness", 0.600000023841858, new ScalarPropertyMetadata
            {
                Name = "Smoothness",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata()
                {
                    
                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                        UiRangeMin = 0,
                        UiRangeMax = 1,
                        UiIncrement = null
                    
                }
            }),
            new ScalarMatPropInfo("IOR", "IOR", 1, new ScalarPropertyMetadata
            {
                Name = "IOR",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata()
                {
                    
                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                        UiRangeMin = 1,
                        UiRangeMax = 3,
                        UiIncrement = null
                    
                }
            }),
            new ScalarMatPropInfo("Amplitude", "Amplitude", 0, new ScalarPropertyMetadata
            {
                Name = "Amplitude",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata()
                {
                    
                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                        UiRangeMin = 0,
                        UiRangeMax = 50,
                        UiIncrement = null
                    
                }
            }),
            new ScalarMatPropInfo("Steps", "Steps", 0, new ScalarPropertyMetadata
            {
                Name = "Steps",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata()
                {
                    
                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                        UiRangeMin = 0,
                        UiRangeMax = 10,
                        UiIncrement = null
                    
                }
            })
        };
        // Empty, so this shader exposes no boolean toggles through the description.
        BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>
        {

        };
        // Empty, which matches CalculateRenderOrder and UpgradeOldShaderKeywords: neither method
        // uses any keyword.
        KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>
        {

        };
        // Empty, so every exposed property is one of the colour, texture or scalar entries above.
        CustomPropAndShaderKeys = new List<CustomMatPropInfo>
        {

        };
    }
}
