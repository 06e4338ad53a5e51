/*
 * Describes a shader graph's material properties for the material system: its lookup key, a fixed
 * render order, and lists of color, vector, texture, UV, scalar, boolean, keyword and custom
 * properties. Each entry pairs two name strings with a default value and editor metadata. All
 * entries use the Material category. Each property is a get-only auto-property created with its
 * list once per instance, so instances never share a list. The keyword-upgrade hook and the UV,
 * keyword and custom lists hold nothing.
 */
#pragma warning disable S125
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;
using Color = Velletra.Base.Math.Color4F;

/// <summary>
/// Implements IShaderDescription purely as data. The only logic is the constant render order and
/// the key. The first string of each entry matches its metadata Name, and the second differs only
/// for "RollSpeed 2".
/// </summary>
public class SG_Fresnel_GlowBallShaderDescription : IShaderDescription
{
    /// <summary>
    /// Returns 3000 for every call, whatever the active keywords. The array is never read, so an
    /// empty or null currKeywords gives the same result.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 3000;
    }

    /// <summary>
    /// Leaves gma unchanged. With KeywordPropAndShaderKeys empty, this shader has no keyword state
    /// for the hook to rewrite.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }

    /// <summary>
    /// Static so the name can be read without an instance. Key forwards to it, so both always
    /// return the same string.
    /// </summary>
    public static string ShaderGraph_Name => "Shader Graphs/SG_Fresnel_GlowBall";
    /// <summary>
    /// Key and ShaderGraph_Name must stay in step. Changing the literal changes the key this
    /// description is found under.
    /// </summary>
    public string Key => ShaderGraph_Name;

    /// <summary>
    /// Both colors allow HDR and alpha editing. MainTexColor defaults to an opaque tint (alpha 1),
    /// and FresnelColor defaults to opaque white.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>()
    {
        new ColorMatPropInfo("MainTexColor", "MainTexColor", new Velletra.Base.Math.Color4F(0.1216269f, 0.5225451f, 0.7703036f, 1f), new ColorPropertyMetadata()
        {
            Name = "MainTexColor",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ColorEditingMetadata()
            {
                AllowHdr = true,
                UsesAlpha = true
            }
        }),
        new ColorMatPropInfo("FresnelColor", "FresnelColor", new Velletra.Base.Math.Color4F(1f, 1f, 1f, 1f), new ColorPropertyMetadata()
        {
            Name = "FresnelColor",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ColorEditingMetadata()
            {
                AllowHdr = true,
                UsesAlpha = true
            }
        }),
    };
    /// <summary>
    /// A single four-component entry named "Tilling", spelled as shown in both strings. It defaults
    /// to (1, 1, 0, 0) and is marked for generic vector editing rather than a specific
    /// interpretation.
    /// </summary>
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>()
    {
        new VectorMatPropInfo("Tilling", "Tilling", new Velletra.Base.Math.Float4(1, 1, 0, 0), new VectorPropertyMetadata()
        {
            Name = "Tilling",
            Category = WellKnownPropertyCategories.Material,
            Edit = new VectorEditingMetadata()
            {
                Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Generic,
            }
        }),
    };
    /// <summary>
    /// All four links default to PropertyId.Empty and declare Color texture usage. That includes
    /// the three unity_-prefixed lightmap and shadow-mask entries, so any editor filtering by usage
    /// treats them like MainTex.
    /// </summary>
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>()
    {
        new TextureMatPropInfo("MainTex", "MainTex", Velletra.Comm.Prop.PropertyId.Empty, new LinkPropertyMetadata()
        {
            Name = "MainTex",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata()
            {
                ContentType = new Velletra.Comm.Content.TextureContentType()
                {
                    Usage = Velletra.Comm.Content.TextureContentType.TextureType.Color
                }
            }
        }),
        new TextureMatPropInfo("unity_Lightmaps", "unity_Lightmaps", Velletra.Comm.Prop.PropertyId.Empty, new LinkPropertyMetadata()
        {
            Name = "unity_Lightmaps",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata()
            {
                ContentType = new Velletra.Comm.Content.TextureContentType()
                {
                    Usage = Velletra.Comm.Content.TextureContentType.TextureType.Color
                }
            }
        }),
        new TextureMatPropInfo("unity_LightmapsInd", "unity_LightmapsInd", Velletra.Comm.Prop.PropertyId.Empty, new LinkPropertyMetadata()
        {
            Name = "unity_LightmapsInd",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata()
            {
                ContentType = new Velletra.Comm.Content.TextureContentType()
                {
                    Usage = Velletra.Comm.Content.TextureContentType.TextureType.Color
                }
            }
        }),
        new TextureMatPropInfo("unity_ShadowMasks", "unity_ShadowMasks", Velletra.Comm.Prop.PropertyId.Empty, new LinkPropertyMetadata()
        {
            Name = "unity_ShadowMasks",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata()
            {
                ContentType = new Velletra.Comm.Content.TextureContentType()
                {
                    Usage = Velletra.Comm.Content.TextureContentType.TextureType.Color
                }
            }
        }),
    };
    /// <summary>
    /// No UV properties, so consumers iterating this list get zero items.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>()
    {
    };
    /// <summary>
    /// Every scalar uses generic interpretation with null range and increment, so the metadata
    /// gives no UI bounds or step. The RollSpeed default 0.200000002980232 is 0.2 stored as a float
    /// and widened to double, so it equals (double)0.2f exactly, not 0.2.
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>()
    {
        new ScalarMatPropInfo("RollSpeed", "RollSpeed", 0.200000002980232, new ScalarPropertyMetadata()
        {
            Name = "RollSpeed",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata()
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null,
            }
        }),
        new ScalarMatPropInfo("RollSpeed 2", "RollSpeed_2", 0.200000002980232, new ScalarPropertyMetadata()
        {
            Name = "RollSpeed 2",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata()
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null,
            }
        }),
        new ScalarMatPropInfo("FresnelPower", "FresnelPower", 1, new ScalarPropertyMetadata()
        {
            Name = "FresnelPower",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata()
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null,
            }
        }),
        new ScalarMatPropInfo("NoiseTiling", "NoiseTiling", 20, new ScalarPropertyMetadata()
        {
            Name = "NoiseTiling",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata()
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null,
            }
        }),
        new ScalarMatPropInfo("NoiseInt", "NoiseInt", 0.5, new ScalarPropertyMetadata()
        {
            Name = "NoiseInt",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata()
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null,
            }
        }),
        new ScalarMatPropInfo("Op", "Op", 1, new ScalarPropertyMetadata()
        {
            Name = "Op",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata()
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null,
            }
        }),
    };
    /// <summary>
    /// A single boolean, UseRChannel, defaulting to false, with empty editing metadata.
    /// </summary>
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo>()
    {
        new BooleanMatPropInfo("UseRChannel", "UseRChannel", false, new BooleanPropertyMetadata()
        {
            Name = "UseRChannel",
            Category = WellKnownPropertyCategories.Material,
            Edit = new BooleanEditingMetadata()
            {
            }
        }),
    };
    /// <summary>
    /// No keyword properties. Matches the empty UpgradeOldShaderKeywords, since there are no
    /// keywords to migrate.
    /// </summary>
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo>()
    {
    };
    /// <summary>
    /// No custom properties. Consumers iterating this list get zero items.
    /// </summary>
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo>()
    {
    };
}
