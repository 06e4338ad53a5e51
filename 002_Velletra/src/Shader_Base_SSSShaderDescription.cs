/*
 * Describes the material properties of the "Shader_Base_SSS" shader as eight typed lists of
 * entries, plus a fixed render order and an empty keyword-upgrade step. The constructor fills
 * every list once, and the get-only properties hand those same lists to callers. Texture entries
 * and UV entries are tied together by the shader property name they share: for example,
 * "BaseColor_Uvs" targets "_BaseColor", the same key as the "BaseColor" texture. The four
 * per-texture UV entries default to a reference to a property id built from "_Uvs", which is the
 * display name of the one UV entry keyed to "_texcoord".
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Holo.HoloComponents;
using ColorProp = Velletra.Comm.Prop.ColorProp;
using LinkProp = Velletra.Comm.Prop.LinkProp;
using ScalarProp = Velletra.Comm.Prop.ScalarProp;
using VectorProp = Velletra.Comm.Prop.VectorProp;

/// <summary>
/// Maps the Unity material properties of the "Shader_Base_SSS" shader to properties that can be
/// edited live in a Velletra space. Each entry pairs a display name with the shader property name, a
/// default value and editor metadata. The shader property names have to match the shader exactly,
/// or edits will not reach the material.
/// </summary>
public class Shader_Base_SSSShaderDescription : IShaderDescription
{
    /// <summary>
    /// Returns the constant 2000 whatever keywords are passed. The currKeywords array is never
    /// read, so a null or empty array gives the same result.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 2000;
    }
    /// <summary>
    /// Has an empty body, so gma is left untouched and no keyword migration happens for this
    /// shader.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }
    /// <summary>
    /// Static so the name can be read without building an instance, which would allocate all the
    /// lists below. Key returns this same value, so the two cannot drift apart.
    /// </summary>
    public static string ShaderGraph_Name
    {
        get
        {
            return "Shader_Base_SSS";
        }
    }

    /// <summary>
    /// Key and ShaderGraph_Name give the same string, so changing the name in one place updates
    /// both.
    /// </summary>
    public string Key => ShaderGraph_Name;
    /// <summary>
    /// Get-only auto-properties are assigned only in the constructor. Repeated reads therefore
    /// return the same list instance, and any change a caller makes to a list is seen by every
    /// later reader of this object.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
    /// <summary>
    /// Uses the same element type as VectorPropAndShaderKeys but is kept as its own list. The
    /// second argument of each entry here names a texture property such as "_BaseColor" instead of
    /// a vector property.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }

    /// <summary>
    /// Assigns all eight list properties, so none is null after construction even when a list has
    /// no entries. The order of the assignments does not matter, because no list reads another.
    /// </summary>
    public Shader_Base_SSSShaderDescription()
    {
        // Two color entries, both with AllowHdr false and UsesAlpha true. Emission Color defaults
        // to opaque white (1, 1, 1, 1). SSS_Color defaults to white with alpha 0, so its alpha
        // starts at zero even though alpha can be edited.
        ColorPropAndShaderKeys = new List<ColorMatPropInfo>()
        {
            new ColorMatPropInfo("Emission Color", "_EmissionColor", new Color4F(1, 1, 1, 1), new ColorProp.ColorPropertyMetadata()
            {
                Name = "Emission Color",
                Category = WellKnownPropertyCategories.Material,
                Edit = new()
                {
                    AllowHdr = false,
                    UsesAlpha = true
                }
            }),
            new ColorMatPropInfo("SSS_Color", "_SSS_Color", new Color4F(1, 1, 1, 0), new ColorProp.ColorPropertyMetadata()
            {
                Name = "SSS_Color",
                Category = WellKnownPropertyCategories.Material,
                Edit = new()
                {
                    AllowHdr = false,
                    UsesAlpha = true
                }
            })
        };

        // Five texture slots, each defaulting to PropertyId.Empty. Only "Normal" is tagged with
        // the Normal usage. "M_AO_E_R", "SSS" and the "_texcoord" slot are tagged MainTex like
        // BaseColor. The "_texcoord" entry has an empty display name and an empty metadata Name.
        TexturePropAndShaderKeys = new List<TextureMatPropInfo>()
        {
            new TextureMatPropInfo("BaseColor", "_BaseColor", PropertyId.Empty, new LinkProp.LinkPropertyMetadata()
            {
                Name = "BaseColor",
                Category = WellKnownPropertyCategories.Material,
                Edit = new()
                {
                    ContentType = new TextureContentType()
                    {
                        Usage = TextureContentType.TextureType.MainTex
                    }
                }
            }),
            new TextureMatPropInfo("Normal", "_Normal", PropertyId.Empty, new LinkProp.LinkPropertyMetadata()
            {
                Name = "Normal",
                Category = WellKnownPropertyCategories.Material,
                Edit = new()
                {
                    ContentType = new TextureContentType()
                    {
                        Usage = TextureContentType.TextureType.Normal
                    }
                }
            }),
            new TextureMatPropInfo("M_AO_E_R", "_M_AO_E_R", PropertyId.Empty, new LinkProp.LinkPropertyMetadata()
            {
                Name = "M_AO_E_R",
                Category = WellKnownPropertyCategories.Material,
                Edit = new()
                {
                    ContentType = new TextureContentType()
                    {
                        Usage = TextureContentType.TextureType.MainTex
                    }
                }
            }),
            new TextureMatPropInfo("SSS", "_SSS", PropertyId.Empty, new LinkProp.LinkPropertyMetadata()
            {
                Name = "SSS",
                Category = WellKnownPropertyCategories.Material,
                Edit = new()
                {
                    ContentType = new TextureContentType()
                    {
                        Usage = TextureContentType.TextureType.MainTex
                    }
                }
            }),
            new TextureMatPropInfo("", "_texcoord", PropertyId.Empty, new LinkProp.LinkPropertyMetadata()
            {
                Name = "",
                Category = WellKnownPropertyCategories.Material,
                Edit = new()
                {
                    ContentType = new TextureContentType()
                    {
                        Usage = TextureContentType.TextureType.MainTex
                    }
                }
            })
        };

        // Left empty because the only vector values this shader exposes are texture offsets and
        // tilings, and those are listed in UvPropAndShaderKeys instead.
        VectorPropAndShaderKeys = new List<VectorMatPropInfo>();

        // Five UV offset and tiling entries, one per texture slot, matched by shader key. The
        // first four are marked Advanced and default to a generator reference rather than a
        // literal vector. The last entry, keyed "_texcoord", holds a literal default of
        // Float4.BasicRect and is not Advanced. Its Name, " UV Offset" with a leading space,
        // follows the "<texture name> UV Offset" pattern of the others with the empty "_texcoord"
        // texture name as prefix.
        UvPropAndShaderKeys = new List<VectorMatPropInfo>()
        {
            new VectorMatPropInfo("BaseColor_Uvs", "_BaseColor", new VectorProp.VectorGeneratorRef(new PropertyId(PropertyId.SanitizePropertyPathName("_Uvs"))), new VectorProp.VectorPropertyMetadata()
            {
                Name = "BaseColor UV Offset",
                Category = WellKnownPropertyCategories.Material,
                Edit = new()
                {
                    Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.TextureUVOffsetTiling
                },
                Advanced = true
            }),
            new VectorMatPropInfo("Normal_Uvs", "_Normal", new VectorProp.VectorGeneratorRef(new PropertyId(PropertyId.SanitizePropertyPathName("_Uvs"))), new VectorProp.VectorPropertyMetadata()
            {
                Name = "Normal UV Offset",
                Category = WellKnownPropertyCategories.Material,
                Edit = new()
                {
                    Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.TextureUVOffsetTiling
                },
                Advanced = true
            }),
            new VectorMatPropInfo("M_AO_E_R_Uvs", "_M_AO_E_R", new VectorProp.VectorGeneratorRef(new PropertyId(PropertyId.SanitizePropertyPathName("_Uvs"))), new VectorProp.VectorPropertyMetadata()
            {
                Name = "M_AO_E_R UV Offset",
                Category = WellKnownPropertyCategories.Material,
                Edit = new()
                {
                    Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.TextureUVOffsetTiling
                },
                Advanced = true
            }),
            new VectorMatPropInfo("SSS_Uvs", "_SSS", new VectorProp.VectorGeneratorRef(new PropertyId(PropertyId.SanitizePropertyPathName("_Uvs"))), new VectorProp.VectorPropertyMetadata()
            {
                Name = "SSS UV Offset",
                Category = WellKnownPropertyCategories.Material,
                Edit = new()
                {
                    Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.TextureUVOffsetTiling
                },
                Advanced = true
            }),
            new VectorMatPropInfo("_Uvs", "_texcoord", Float4.BasicRect, new VectorProp.VectorPropertyMetadata()
            {
                Name = " UV Offset",
                Category = WellKnownPropertyCategories.Material,
                Edit = new()
                {
                    Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.TextureUVOffsetTiling
                },
                Advanced = false
            })
        };

        // Twelve scalar entries, all Generic with UiIncrement null. Entries with UiRangeMin and
        // UiRangeMax both null (Transmission_Intensity, Specular Highlights, Environment
        // Reflections, Receive Shadows) carry no UI range limits. Strength runs 0 to 50 with
        // default 1, and Scattering runs 1 to 50 with default 2. The defaults 0.8999999761581421
        // and 0.10000000149011612 are the exact double values of the single-precision floats
        // nearest 0.9 and 0.1. The display name and Name "Alpha Cutoff " keep a trailing space, so
        // code matching on that display name must include it.
        ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>()
        {
            new ScalarMatPropInfo("Alpha Cutoff ", "_AlphaCutoff", 0.5, new ScalarProp.ScalarPropertyMetadata()
            {
                Name = "Alpha Cutoff ",
                Category = WellKnownPropertyCategories.Material,
                Edit = new()
                {
                    ScalarType = ScalarProp.ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
                    UiRangeMin = 0,
                    UiRangeMax = 1,
                    UiIncrement = null,
                }
            }),
            new ScalarMatPropInfo("Transmission_Intensity", "_Transmission_Intensity", 1d, new ScalarProp.ScalarPropertyMetadata()
            {
                Name = "Transmission_Intensity",
                Category = WellKnownPropertyCategories.Material,
                Edit = new()
                {
                    ScalarType = ScalarProp.ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
                    UiRangeMin = null,
                    UiRangeMax = null,
                    UiIncrement = null,
                }
            }),
            new ScalarMatPropInfo("Transmission Shadow", "_TransmissionShadow", 0.5, new ScalarProp.ScalarPropertyMetadata()
            {
                Name = "Transmission Shadow",
                Category = WellKnownPropertyCategories.Material,
                Edit = new()
                {
                    ScalarType = ScalarProp.ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
                    UiRangeMin = 0,
                    UiRangeMax = 1,
                    UiIncrement = null,
                }
            }),
            new ScalarMatPropInfo("Strength", "_TransStrength", 1d, new ScalarProp.ScalarPropertyMetadata()
            {
                Name = "Strength",
                Category = WellKnownPropertyCategories.Material,
                Edit = new()
                {
                    ScalarType = ScalarProp.ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
                    UiRangeMin = 0,
                    UiRangeMax = 50,
                    UiIncrement = null,
                }
            }),
            new ScalarMatPropInfo("Normal Distortion", "_TransNormal", 0.5, new ScalarProp.ScalarPropertyMetadata()
            {
                Name = "Normal Distortion",
                Category = WellKnownPropertyCategories.Material,
                Edit = new()
                {
                    ScalarType = ScalarProp.ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
                    UiRangeMin = 0,
                    UiRangeMax = 1,
                    UiIncrement = null,
                }
            }),
            new ScalarMatPropInfo("Scattering", "_TransScattering", 2d, new ScalarProp.ScalarPropertyMetadata()
            {
                Name = "Scattering",
                Category = WellKnownPropertyCategories.Material,
                Edit = new()
                {
                    ScalarType = ScalarProp.ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
                    UiRangeMin = 1,
                    UiRangeMax = 50,
                    UiIncrement = null,
                }
            }),
            new ScalarMatPropInfo("Direct", "_TransDirect", 0.8999999761581421, new ScalarProp.ScalarPropertyMetadata()
            {
                Name = "Direct",
                Category = WellKnownPropertyCategories.Material,
                Edit = new()
                {
                    ScalarType = ScalarProp.ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
                    UiRangeMin = 0,
                    UiRangeMax = 1,
                    UiIncrement = null,
                }
            }),
            new ScalarMatPropInfo("Ambient", "_TransAmbient", 0.10000000149011612, new ScalarProp.ScalarPropertyMetadata()
            {
                Name = "Ambient",
                Category = WellKnownPropertyCategories.Material,
                Edit = new()
                {
                    ScalarType = ScalarProp.ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
                    UiRangeMin = 0,
                    UiRangeMax = 1,
                    UiIncrement = null,
                }
            }),
            new ScalarMatPropInfo("Shadow", "_TransShadow", 0.5, new ScalarProp.ScalarPropertyMetadata()
            {
                Name = "Shadow",
                Category = WellKnownPropertyCategories.Material,
                Edit = new()
                {
                    ScalarType = ScalarProp.ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
                    UiRangeMin = 0,
                    UiRangeMax = 1,
                    UiIncrement = null,
                }
            }),
            new ScalarMatPropInfo("Specular Highlights", "_SpecularHighlights", 1d, new ScalarProp.ScalarPropertyMetadata()
            {
                Name = "Specular Highlights",
                Category = WellKnownPropertyCategories.Material,
                Edit = new()
                {
                    ScalarType = ScalarProp.ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
                    UiRangeMin = null,
                    UiRangeMax = null,
                    UiIncrement = null,
                }
            }),
            new ScalarMatPropInfo("Environment Reflections", "_EnvironmentReflections", 1d, new ScalarProp.ScalarPropertyMetadata()
            {
                Name = "Environment Reflections",
                Category = WellKnownPropertyCategories.Material,
                Edit = new()
                {
                    ScalarType = ScalarProp.ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
                    UiRangeMin = null,
                    UiRangeMax = null,
                    UiIncrement = null,
                }
            }),
            new ScalarMatPropInfo("Receive Shadows", "_ReceiveShadows", 1d, new ScalarProp.ScalarPropertyMetadata()
            {
                Name = "Receive Shadows",
                Category = WellKnownPropertyCategories.Material,
                Edit = new()
                {
                    ScalarType = ScalarProp.ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
                    UiRangeMin = null,
                    UiRangeMax = null,
                    UiIncrement = null,
                }
            })
        };

        // Empty but not null, so code iterating the boolean list sees no entries instead of
        // failing.
        BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>()
        {
        };

        // No keyword-driven properties are declared, which matches CalculateRenderOrder ignoring
        // its keyword argument and UpgradeOldShaderKeywords doing nothing.
        KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>()
        {
        };

        // Empty custom list, created so CustomPropAndShaderKeys is never null. Like the other
        // lists, it stays a list a caller could still add to.
        CustomPropAndShaderKeys = new List<CustomMatPropInfo>()
        {
        };
    }
}
