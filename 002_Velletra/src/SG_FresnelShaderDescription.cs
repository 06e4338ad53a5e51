/*
 * Describes one shader graph to the material system through IShaderDescription: a constant render
 * order, a lookup key equal to the shader graph path, and eight typed lists of material
 * properties. Each entry pairs a display name, a shader-side name, a default value and editor
 * metadata. The constructor builds every list once, filling a local list and then assigning it. As
 * a result, each getter-only property holds a finished list by the time construction returns. Four
 * of the lists (UV, boolean, keyword and custom) are left empty but not null, and keyword state
 * affects neither the render order nor any upgrade step.
 */
using System.Collections.Generic;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Base.Math;
using Velletra.Holo.HoloComponents;

/// <summary>
/// Holds no per-material state; every instance exposes equal lists built the same way, so a single
/// instance can describe every material that uses this shader graph.
/// </summary>
public class SG_FresnelShaderDescription : IShaderDescription
{
    /// <summary>
    /// The keyword array is never read, so the result is 3000 for any input, including an empty
    /// array or null.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 3000;
    }
    
    /// <summary>
    /// The interface requires this method, but its body is empty: the passed component is never
    /// touched, so nothing changes and nothing is thrown, even for null.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }

    /// <summary>
    /// Static so the path can be read without an instance; Key returns this same string, so an
    /// instance's key and the shader graph path are always identical.
    /// </summary>
    public static string ShaderGraph_Name => "Shader Graphs/SG_Fresnel";
    public string Key => ShaderGraph_Name;

    /// <summary>
    /// Each of these eight lists is assigned exactly once in the constructor and never replaced;
    /// within a list, entries keep the order in which they were added.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }

    public SG_FresnelShaderDescription()
    {
        var t_colorList = new List<ColorMatPropInfo>();
        // First argument is the display name and second the shader-side name; for the three colors
        // they are identical. Defaults are RGBA, so MainTexColor starts as an opaque blue-ish tint
        // with alpha 1.
        t_colorList.Add(new ColorMatPropInfo("MainTexColor", "MainTexColor", new Color4F(0.1216269f, 0.5225451f, 0.7703036f, 1f), new ColorPropertyMetadata
        {
            Name = "MainTexColor",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ColorEditingMetadata
            {
                AllowHdr = true,
                UsesAlpha = true
            }
        }));
        // FresnelColor_Top defaults to opaque white (1,1,1,1); like every color here, it allows
        // HDR values and exposes alpha for editing.
        t_colorList.Add(new ColorMatPropInfo("FresnelColor_Top", "FresnelColor_Top", new Color4F(1f, 1f, 1f, 1f), new ColorPropertyMetadata
        {
            Name = "FresnelColor_Top",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ColorEditingMetadata
            {
                AllowHdr = true,
                UsesAlpha = true
            }
        }));
        // Defaults to all zeros including alpha, i.e. fully transparent black, unlike the other
        // two colors, which start with alpha 1.
        t_colorList.Add(new ColorMatPropInfo("FresnelColor_Bottom", "FresnelColor_Bottom", new Color4F(0f, 0f, 0f, 0f), new ColorPropertyMetadata
        {
            Name = "FresnelColor_Bottom",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ColorEditingMetadata
            {
                AllowHdr = true,
                UsesAlpha = true
            }
        }));
        // Assigned only after all three Adds, so the property is never seen holding a partly built
        // list.
        ColorPropAndShaderKeys = t_colorList;
        var t_vectorList = new List<VectorMatPropInfo>();
        // Name spelled "Tilling" as given; the display name, shader-side name and metadata Name
        // must stay in step, since all three repeat the same string. Default (1,1,0,0).
        t_vectorList.Add(new VectorMatPropInfo("Tilling", "Tilling", new Float4(1f, 1f, 0f, 0f), new VectorPropertyMetadata
        {
            Name = "Tilling",
            Category = WellKnownPropertyCategories.Material,
            Edit = new VectorEditingMetadata
            {
                Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.PureFloat4
            }
        }));
        // Shares the (1,1,0,0) default and the PureFloat4 usage with Tilling, so the editor gets
        // both as plain four-component vectors.
        t_vectorList.Add(new VectorMatPropInfo("WPO_NoisePanner", "WPO_NoisePanner", new Float4(1f, 1f, 0f, 0f), new VectorPropertyMetadata
        {
            Name = "WPO_NoisePanner",
            Category = WellKnownPropertyCategories.Material,
            Edit = new VectorEditingMetadata
            {
                Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.PureFloat4
            }
        }));
        VectorPropAndShaderKeys = t_vectorList;
        var t_textureList = new List<TextureMatPropInfo>();
        // Every texture starts with PropertyId.Empty as its value, so no texture is linked by
        // default. All four are declared as Texture2d.
        t_textureList.Add(new TextureMatPropInfo("MainTex", "MainTex", PropertyId.Empty, new LinkPropertyMetadata
        {
            Name = "MainTex",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata
            {
                ContentType = new TextureContentType
                {
                    Usage = TextureContentType.TextureType.Texture2d
                }
            }
        }));
        // The three unity_-prefixed textures follow the same pattern as MainTex: same name in all
        // three places, empty default link, 2D texture type.
        t_textureList.Add(new TextureMatPropInfo("unity_Lightmaps", "unity_Lightmaps", PropertyId.Empty, new LinkPropertyMetadata
        {
            Name = "unity_Lightmaps",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata
            {
                ContentType = new TextureContentType
                {
                    Usage = TextureContentType.TextureType.Texture2d
                }
            }
        }));
        t_textureList.Add(new TextureMatPropInfo("unity_LightmapsInd", "unity_LightmapsInd", PropertyId.Empty, new LinkPropertyMetadata
        {
            Name = "unity_LightmapsInd",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata
            {
                ContentType = new TextureContentType
                {
                    Usage = TextureContentType.TextureType.Texture2d
                }
            }
        }));
        t_textureList.Add(new TextureMatPropInfo("unity_ShadowMasks", "unity_ShadowMasks", PropertyId.Empty, new LinkPropertyMetadata
        {
            Name = "unity_ShadowMasks",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata
            {
                ContentType = new TextureContentType
                {
                    Usage = TextureContentType.TextureType.Texture2d
                }
            }
        }));
        TexturePropAndShaderKeys = t_textureList;
        // Set to an empty list rather than left null, so callers can enumerate UV properties
        // without a null check; the result is simply no entries.
        UvPropAndShaderKeys = new List<VectorMatPropInfo>();
        var t_scalarList = new List<ScalarMatPropInfo>();
        // 0.200000002980232 is the float 0.2f widened to double (0.2f is stored as
        // 0.20000000298023224), so it matches a single-precision 0.2 exactly. Interpretation
        // Unknown with null range and increment leaves the editor with no UI bounds or step.
        t_scalarList.Add(new ScalarMatPropInfo("RollSpeed", "RollSpeed", 0.200000002980232, new ScalarPropertyMetadata
        {
            Name = "RollSpeed",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Unknown,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null
            }
        }));
        // The one entry whose display name ("RollSpeed 2", with a space) differs from its
        // shader-side name ("RollSpeed_2", with an underscore); code matching on the second
        // argument must use the underscore form.
        t_scalarList.Add(new ScalarMatPropInfo("RollSpeed 2", "RollSpeed_2", 0.200000002980232, new ScalarPropertyMetadata
        {
            Name = "RollSpeed 2",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Unknown,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null
            }
        }));
        // Spelled "Tiling" here but "Tilling" in WPO_NoiseTilling below; both are used exactly as
        // written. Default 20.
        t_scalarList.Add(new ScalarMatPropInfo("Noise_Tiling", "Noise_Tiling", 20.0, new ScalarPropertyMetadata
        {
            Name = "Noise_Tiling",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Unknown,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null
            }
        }));
        // Defaults to 0.5, the only scalar default besides RollSpeed that is neither 0, 1 nor a
        // tiling value.
        t_scalarList.Add(new ScalarMatPropInfo("Noise_Intensity", "Noise_Intensity", 0.5, new ScalarPropertyMetadata
        {
            Name = "Noise_Intensity",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Unknown,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null
            }
        }));
        // The intensity/contrast pairs for Fresnel, Opacity and WPO noise all default to 1.0 and
        // carry no UI range, so any double is accepted by the metadata.
        t_scalarList.Add(new ScalarMatPropInfo("Fresnel_Intensity", "Fresnel_Intensity", 1.0, new ScalarPropertyMetadata
        {
            Name = "Fresnel_Intensity",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Unknown,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null
            }
        }));
        t_scalarList.Add(new ScalarMatPropInfo("Fresnel_Contrast", "Fresnel_Contrast", 1.0, new ScalarPropertyMetadata
        {
            Name = "Fresnel_Contrast",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Unknown,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null
            }
        }));
        t_scalarList.Add(new ScalarMatPropInfo("Opacity_Intensity", "Opacity_Intensity", 1.0, new ScalarPropertyMetadata
        {
            Name = "Opacity_Intensity",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Unknown,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null
            }
        }));
        t_scalarList.Add(new ScalarMatPropInfo("Opacity_Contrast", "Opacity_Contrast", 1.0, new ScalarPropertyMetadata
        {
            Name = "Opacity_Contrast",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Unknown,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null
            }
        }));
        // Default 100.0, five times Noise_Tiling's 20.
        t_scalarList.Add(new ScalarMatPropInfo("WPO_NoiseTilling", "WPO_NoiseTilling", 100.0, new ScalarPropertyMetadata
        {
            Name = "WPO_NoiseTilling",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Unknown,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null
            }
        }));
        t_scalarList.Add(new ScalarMatPropInfo("WPO_NoiseIntensity", "WPO_NoiseIntensity", 1.0, new ScalarPropertyMetadata
        {
            Name = "WPO_NoiseIntensity",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Unknown,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null
            }
        }));
        t_scalarList.Add(new ScalarMatPropInfo("WPO_NoiseContrast", "WPO_NoiseContrast", 1.0, new ScalarPropertyMetadata
        {
            Name = "WPO_NoiseContrast",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Unknown,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null
            }
        }));
        // Together with WPO_StrangeMax this forms a pair whose defaults are 0.0 and 1.0; nothing
        // here forces Min to stay below Max, since neither entry has a UI range.
        t_scalarList.Add(new ScalarMatPropInfo("WPO_StrangeMin", "WPO_StrangeMin", 0.0, new ScalarPropertyMetadata
        {
            Name = "WPO_StrangeMin",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Unknown,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null
            }
        }));
        t_scalarList.Add(new ScalarMatPropInfo("WPO_StrangeMax", "WPO_StrangeMax", 1.0, new ScalarPropertyMetadata
        {
            Name = "WPO_StrangeMax",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Unknown,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null
            }
        }));
        // The only scalar with UI bounds: the editor range is 0.0 to 1.0, and the 0.0 default sits
        // on the lower bound.
        t_scalarList.Add(new ScalarMatPropInfo("Particle_AlphaInput", "Particle_AlphaInput", 0.0, new ScalarPropertyMetadata
        {
            Name = "Particle_AlphaInput",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Unknown,
                UiRangeMin = 0.0,
                UiRangeMax = 1.0,
                UiIncrement = null
            }
        }));
        // Published after all fourteen scalar entries are added, in the order above.
        ScalarPropAndShaderKeys = t_scalarList;
        // Boolean, keyword and custom lists are empty but non-null, matching the UV list, so
        // enumerating them yields nothing rather than throwing.
        BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>();
        KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>();
        CustomPropAndShaderKeys = new List<CustomMatPropInfo>();
    }
}
