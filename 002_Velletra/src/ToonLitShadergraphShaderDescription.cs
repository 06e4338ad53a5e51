/*
 * Describes a toon-lit Shader Graph shader to the material system, implementing
 * IShaderDescription. It supplies the shader's lookup key, a fixed render order, and typed lists
 * that map editable properties to shader property names with defaults and editor metadata. Callers
 * can read these lists in any order, because nothing here changes after construction. Each
 * instance builds its own lists, and the lists themselves can still be modified by whoever holds
 * them.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Holo.HoloComponents;
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// The description holds no state beyond its auto-initialized lists, so two instances agree in
/// content but never share list objects.
/// </summary>
public class ToonLitShadergraphShaderDescription : IShaderDescription
{
    /// <summary>
    /// Returns the same constant for every input and never reads currKeywords, so an empty or null
    /// keyword array gives the same result as any other.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 2000;
    }

    /// <summary>
    /// Makes no changes to gma, so materials using this shader keep whatever keyword state they
    /// already carry.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }

    /// <summary>
    /// Being static, this name can be read without an instance, while Key returns the same string
    /// for instance use, so the two cannot drift apart.
    /// </summary>
    public static string ShaderGraph_Name { get { return "Shader Graphs/ToonLitShadergraph"; } }

    /// <summary>
    /// The key is the full Shader Graph path, so it must match the shader asset's name exactly for
    /// lookups by key to find this description.
    /// </summary>
    public string Key => ShaderGraph_Name;

    /// <summary>
    /// Each entry gives the property name shown to users, the underscore-prefixed shader property
    /// it drives, a default Color4F and editor metadata. All four defaults have alpha 0, but
    /// UsesAlpha is true, so the alpha channel stays editable. HDR is disabled for all of them.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>()
    {
        new ColorMatPropInfo("BaseColor", "_BaseColor", new Color4F(0, 0.04313898f, 1, 0), new ColorPropertyMetadata()
        {
            Name = "BaseColor",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ColorEditingMetadata()
            {
                AllowHdr = false,
                UsesAlpha = true
            }
        }),
        new ColorMatPropInfo("ShadowColor", "_ShadowColor", new Color4F(0.02256142f, 0.04335351f, 0.3679245f, 0), new ColorPropertyMetadata()
        {
            Name = "ShadowColor",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ColorEditingMetadata()
            {
                AllowHdr = false,
                UsesAlpha = true
            }
        }),
        new ColorMatPropInfo("FresnelColor", "_FresnelColor", new Color4F(1, 1, 1, 0), new ColorPropertyMetadata()
        {
            Name = "FresnelColor",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ColorEditingMetadata()
            {
                AllowHdr = false,
                UsesAlpha = true
            }
        }),
        new ColorMatPropInfo("SpecularColor", "_SpecularColor", new Color4F(1, 1, 1, 0), new ColorPropertyMetadata()
        {
            Name = "SpecularColor",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ColorEditingMetadata()
            {
                AllowHdr = false,
                UsesAlpha = true
            }
        }),
    };
    /// <summary>
    /// Empty categories are still non-null lists, so consumers can iterate every category without
    /// null checks.
    /// </summary>
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>()
    {
    };
    /// <summary>
    /// Texture entries default to PropertyId.Empty and are all tagged with Color usage. Unlike the
    /// others, AlbedoTexture and the unity_ entries use the same string for the user-facing name
    /// and the shader property name, so renaming one side requires changing both arguments.
    /// </summary>
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>()
    {
        new TextureMatPropInfo("AlbedoTexture", "AlbedoTexture", PropertyId.Empty, new LinkPropertyMetadata()
        {
            Name = "AlbedoTexture",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata()
            {
                ContentType = new TextureContentType()
                {
                    Usage = TextureContentType.TextureType.Color
                }
            }
        }),
        new TextureMatPropInfo("RampMap", "_RampMap", PropertyId.Empty, new LinkPropertyMetadata()
        {
            Name = "RampMap",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata()
            {
                ContentType = new TextureContentType()
                {
                    Usage = TextureContentType.TextureType.Color
                }
            }
        }),
        new TextureMatPropInfo("unity_Lightmaps", "unity_Lightmaps", PropertyId.Empty, new LinkPropertyMetadata()
        {
            Name = "unity_Lightmaps",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata()
            {
                ContentType = new TextureContentType()
                {
                    Usage = TextureContentType.TextureType.Color
                }
            }
        }),
        new TextureMatPropInfo("unity_LightmapsInd", "unity_LightmapsInd", PropertyId.Empty, new LinkPropertyMetadata()
        {
            Name = "unity_LightmapsInd",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata()
            {
                ContentType = new TextureContentType()
                {
                    Usage = TextureContentType.TextureType.Color
                }
            }
        }),
        new TextureMatPropInfo("unity_ShadowMasks", "unity_ShadowMasks", PropertyId.Empty, new LinkPropertyMetadata()
        {
            Name = "unity_ShadowMasks",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata()
            {
                ContentType = new TextureContentType()
                {
                    Usage = TextureContentType.TextureType.Color
                }
            }
        }),
    };
    /// <summary>
    /// UV entries reuse VectorMatPropInfo, and this list is empty just like the general vector
    /// list.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>()
    {
    };
    /// <summary>
    /// Defaults are doubles that equal float values widened to double. For example, 0.2f widened
    /// gives 0.200000002980232 and 0.6f gives 0.600000023841858, so these defaults round-trip
    /// exactly to the float the shader stores.
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>() { 
        new ScalarMatPropInfo("FresnelPower", "_FresnelPower", 1, new ScalarPropertyMetadata()
        {
            Name = "FresnelPower",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata()
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float
            }
        }),
        new ScalarMatPropInfo("FresnelStep", "_FresnelStep", 0.200000002980232, new ScalarPropertyMetadata()
        {
            Name = "FresnelStep",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata()
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                UiRangeMin = 0,
                UiRangeMax = 1
            }
        }),
        new ScalarMatPropInfo("FresnelBlend", "_FresnelBlend", 1, new ScalarPropertyMetadata()
        {
            Name = "FresnelBlend",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata()
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                UiRangeMin = 0,
                UiRangeMax = 1
            }
        }),
        new ScalarMatPropInfo("FresnelSmooth", "_FresnelSmooth", 0.100000001490116, new ScalarPropertyMetadata()
        {
            Name = "FresnelSmooth",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata()
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                UiRangeMin = 0,
                UiRangeMax = 1
            }
        }),
        new ScalarMatPropInfo("SpecularStep", "_SpecularStep", 0.600000023841858, new ScalarPropertyMetadata()
        {
            Name = "SpecularStep",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata()
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                UiRangeMin = 0,
                UiRangeMax = 1
            }
        }),
        new ScalarMatPropInfo("SpecularSmooth", "_SpecularSmooth", 0.00249999994412065, new ScalarPropertyMetadata()
        {
            Name = "SpecularSmooth",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata()
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                UiRangeMin = 0,
                UiRangeMax = 1
            }
        }),
    };
    /// <summary>
    /// Boolean, keyword and custom categories are declared but empty, so this shader exposes no
    /// toggles or keyword-driven properties through this description.
    /// </summary>
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo>()
    {
    };
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo>()
    {
    };
    /// <summary>
    /// Each list is created once per instance by its initializer and has no setter, so the list
    /// references stay fixed after construction.
    /// </summary>
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo>()
    {
    };
}
