/*
 * Describes the "Shader Graphs/Hair" shader for the material system by implementing
 * IShaderDescription with fixed data. The constructor fills eight property lists once. Each entry
 * links a display name to a shader property key, a default value and editing metadata: category,
 * UI range, and texture usage or vector meaning. The other members return constants or do nothing.
 * Because all of this data is fixed, one instance gives the same description as any other, and
 * callers need no setup beyond construction.
 */
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;
using System.Collections.Generic;

/// <summary>
/// Holds no per-material state, so its members depend only on values set in the constructor.
/// </summary>
public class HairShaderDescription : IShaderDescription {

    /// <summary>
    /// Static so the graph name can be read without an instance; Key returns this same string, so
    /// editing it here changes both.
    /// </summary>
    public static string ShaderGraph_Name { get { return "Shader Graphs/Hair"; } }
    /// <summary>
    /// Delegates to ShaderGraph_Name rather than repeating the literal, which keeps the two values
    /// from drifting apart.
    /// </summary>
    public string Key { get { return ShaderGraph_Name; } }

    #region Reverse Sharp Shader
    /// <summary>
    /// Like the lists below, this get-only auto-property is set only in the constructor, but the
    /// List it holds can still be modified through the reference.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
    /// <summary>
    /// Uses the same VectorMatPropInfo type as VectorPropAndShaderKeys but is a separate list; the
    /// constructor leaves it empty.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }
    /// <summary>
    /// Ignores currKeywords entirely, so any keyword set, including null or empty, gives 3000.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords) { return 3000; }
    /// <summary>
    /// Empty body: gma is neither read nor changed, so calling this has no effect for this shader.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma) {  }

    /// <summary>
    /// Every entry below passes its arguments in the same order: display name, shader property key,
    /// default value, metadata. The metadata Name repeats the display name, and every entry uses
    /// the Material category.
    /// </summary>
    public HairShaderDescription() {
        // Both colors default to (0,0,0,0), including alpha. Their editing metadata turns HDR off
        // but exposes the alpha channel.
        ColorPropAndShaderKeys = new List<ColorMatPropInfo> {
            new ColorMatPropInfo ("Color Mult", "Color_CB8DCFDD", new Color4F(0f,0f,0f,0f), new ColorPropertyMetadata{
                Name = "Color Mult",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ColorEditingMetadata{
                    AllowHdr = false,
                    UsesAlpha = true,
                },
            }),
            new ColorMatPropInfo ("Emissive", "Color_93949729", new Color4F(0f,0f,0f,0f), new ColorPropertyMetadata{
                Name = "Emissive",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ColorEditingMetadata{
                    AllowHdr = false,
                    UsesAlpha = true,
                },
            }),
        }; // ColorPropAndShaderKeys

        // Opacity Tiling defaults to (0,0,0,0) and is marked Generic, so no particular vector
        // meaning is given to its components.
        VectorPropAndShaderKeys = new List<VectorMatPropInfo> {
            new VectorMatPropInfo ("Opacity Tiling", "Vector2_2CF1B61E", new Float4(0f,0f,0f,0f), new VectorPropertyMetadata{
                Name = "Opacity Tiling",
                Category = WellKnownPropertyCategories.Material,
                Edit = new VectorEditingMetadata{
                    Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Generic,
                },
            }),
        }; // VectorPropAndShaderKeys

        // All five textures start at PropertyId.Empty, so no texture is linked by default. Their
        // usage tags differ: Color for "Color" and "Specular Color", Material for "Combination",
        // Normal for "Normal", and SingleChannel for "Opacity".
        TexturePropAndShaderKeys = new List<TextureMatPropInfo> {
            new TextureMatPropInfo ("Color", "Texture2D_84DE0A2E", PropertyId.Empty, new LinkPropertyMetadata{
                Name = "Color",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata {
                    ContentType = new TextureContentType{
                        Usage = TextureContentType.TextureType.Color,
                    },
                },
            }),
            new TextureMatPropInfo ("Combination", "Texture2D_75B44FBF", PropertyId.Empty, new LinkPropertyMetadata{
                Name = "Combination",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata {
                    ContentType = new TextureContentType{
                        Usage = TextureContentType.TextureType.Material,
                    },
                },
            }),
            new TextureMatPropInfo ("Specular Color", "Texture2D_51370F75", PropertyId.Empty, new LinkPropertyMetadata{
                Name = "Specular Color",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata {
                    ContentType = new TextureContentType{
                        Usage = TextureContentType.TextureType.Color,
                    },
                },
            }),
            new TextureMatPropInfo ("Normal", "Texture2D_B18FBC44", PropertyId.Empty, new LinkPropertyMetadata{
                Name = "Normal",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata {
                    ContentType = new TextureContentType{
                        Usage = TextureContentType.TextureType.Normal,
                    },
                },
            }),
            new TextureMatPropInfo ("Opacity", "Texture2D_BBE626F7", PropertyId.Empty, new LinkPropertyMetadata{
                Name = "Opacity",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata {
                    ContentType = new TextureContentType{
                        Usage = TextureContentType.TextureType.SingleChannel,
                    },
                },
            }),
        }; // TexturePropAndShaderKeys

        // Assigned an empty list rather than left null, so the property always returns a list that
        // can be enumerated.
        UvPropAndShaderKeys = new List<VectorMatPropInfo> {
        }; // UvPropAndShaderKeys

        // Three of these scalars give a UI range of 0 to 1: Emissive Fresnel Blend, Normal
        // Strength and Alpha Clip. The rest leave min, max and increment null. The Alpha Clip
        // default 0.10000000149011612 is what 0.1f becomes when widened to double, not the double
        // 0.1. Normal Strength and Emissive Fresnel Falloff default to 1.0, and the others default
        // to 0.0.
        ScalarPropAndShaderKeys = new List<ScalarMatPropInfo> {
            new ScalarMatPropInfo ("Smoothness Mult", "Vector1_7BFD0A21", 0.0, new ScalarPropertyMetadata{
                Name = "Smoothness Mult",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number,
                    UiRangeMin = null,
                    UiRangeMax = null,
                    UiIncrement = null,
                },
            }),
            new ScalarMatPropInfo ("Specular Mult", "Vector1_307F8D3C", 0.0, new ScalarPropertyMetadata{
                Name = "Specular Mult",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number,
                    UiRangeMin = null,
                    UiRangeMax = null,
                    UiIncrement = null,
                },
            }),
            new ScalarMatPropInfo ("Emissive Fresnel Falloff", "Vector1_C1EA2083", 1.0, new ScalarPropertyMetadata{
                Name = "Emissive Fresnel Falloff",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number,
                    UiRangeMin = null,
                    UiRangeMax = null,
                    UiIncrement = null,
                },
            }),
            new ScalarMatPropInfo ("Emissive Fresnel Blend", "Vector1_9A178B2A", 0.0, new ScalarPropertyMetadata{
                Name = "Emissive Fresnel Blend",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number,
                    UiRangeMin = 0.0,
                    UiRangeMax = 1.0,
                    UiIncrement = null,
                },
            }),
            new ScalarMatPropInfo ("Normal Strength", "Vector1_D1C8C95A", 1.0, new ScalarPropertyMetadata{
                Name = "Normal Strength",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number,
                    UiRangeMin = 0.0,
                    UiRangeMax = 1.0,
                    UiIncrement = null,
                },
            }),
            new ScalarMatPropInfo ("Alpha Clip", "Vector1_A20B370D", 0.10000000149011612, new ScalarPropertyMetadata{
                Name = "Alpha Clip",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number,
                    UiRangeMin = 0.0,
                    UiRangeMax = 1.0,
                    UiIncrement = null,
                },
            }),
            new ScalarMatPropInfo ("Hair Gradient Blend", "Vector1_BA3E81FB", 0.0, new ScalarPropertyMetadata{
                Name = "Hair Gradient Blend",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number,
                    UiRangeMin = null,
                    UiRangeMax = null,
                    UiIncrement = null,
                },
            }),
        }; // ScalarPropAndShaderKeys

        // Of the four flags, only Use Combination Specular defaults to true. Each flag's
        // BooleanEditingMetadata is created with no fields set.
        BooleanPropAndShaderKeys = new List<BooleanMatPropInfo> {
            new BooleanMatPropInfo ("Use Combination Specular", "Boolean_A8B548F4", true, new BooleanPropertyMetadata {
                Name = "Use Combination Specular",
                Category = WellKnownPropertyCategories.Material,
                Edit = new BooleanEditingMetadata {
                },
            }),
            new BooleanMatPropInfo ("Use Combination Smoothness", "Boolean_A6A8C35C", false, new BooleanPropertyMetadata {
                Name = "Use Combination Smoothness",
                Category = WellKnownPropertyCategories.Material,
                Edit = new BooleanEditingMetadata {
                },
            }),
            new BooleanMatPropInfo ("Use Specular Color", "Boolean_D85F75D2", false, new BooleanPropertyMetadata {
                Name = "Use Specular Color",
                Category = WellKnownPropertyCategories.Material,
                Edit = new BooleanEditingMetadata {
                },
            }),
            new BooleanMatPropInfo ("Emissive Fresnel Reverse", "Boolean_E45EF263", false, new BooleanPropertyMetadata {
                Name = "Emissive Fresnel Reverse",
                Category = WellKnownPropertyCategories.Material,
                Edit = new BooleanEditingMetadata {
                },
            }),
        }; // BooleanPropAndShaderKeys

        // Kept empty, so this description declares no keyword-driven properties.
        KeywordPropAndShaderKeys = new List<KeywordMatPropInfo> {
        }; // KeywordPropAndShaderKeys

        // Kept empty but non-null, like the UV list, so callers can enumerate it without a null
        // check.
        CustomPropAndShaderKeys = new List<CustomMatPropInfo> {
        }; // CustomPropAndShaderKeys
    }
    #endregion // Reverse sharp shader
}
