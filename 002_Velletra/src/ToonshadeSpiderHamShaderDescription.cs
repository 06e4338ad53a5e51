/*
 * Describes one Shader Graph material, identified by its graph path, through the
 * IShaderDescription interface. It reports a fixed render queue, has no keyword upgrade step, and
 * keeps one list of exposed properties per property type. Each list entry pairs a property name
 * with a shader key, a default value and editor metadata. The metadata sets the material category,
 * the editing rules and, for textures, the content usage. Only the color, texture and scalar lists
 * have entries; the vector, UV, boolean, keyword and custom lists are empty. No result depends on
 * input, so every instance reports the same data, though each instance builds its own list
 * objects.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;
using UnityEngine.Rendering;

/// <summary>
/// Holds no state beyond its property lists. Each list is built by its initializer when an instance
/// is constructed, and this class never changes it afterwards.
/// </summary>
public class ToonshadeSpiderHamShaderDescription : IShaderDescription
{
    /// <summary>
    /// Returns the same queue whatever keywords are passed; a null or empty array gives the same
    /// result as any other.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        // Always the opaque Geometry queue from Unity's RenderQueue enum (2000), so no keyword
        // combination moves this material into a later queue.
        return (int)RenderQueue.Geometry;
    }

    /// <summary>
    /// Returns without reading or changing gma, so calling it on any component has no effect.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }

    /// <summary>
    /// The exact Shader Graph path. It is static so the name can be read without creating an
    /// instance.
    /// </summary>
    public static string ShaderGraph_Name => @"Shader Graphs/ToonshadeSpiderHam";

    /// <summary>
    /// Returns the same string as ShaderGraph_Name, so the instance key and the static name cannot
    /// drift apart.
    /// </summary>
    public string Key => ShaderGraph_Name;

    /// <summary>
    /// All three colors default to fully transparent black, with every channel 0. The editor
    /// metadata disallows HDR values and exposes alpha. In each entry the first string matches the
    /// metadata Name and the second is the key; for these colors the two are identical.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo> {
        new ColorMatPropInfo(
            "ColorDark",
            "ColorDark",
            new Color4F(0f, 0f, 0f, 0f)
            , new ColorPropertyMetadata
                {
                    Name = "ColorDark",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ColorEditingMetadata
                        {
                            AllowHdr = false,
                            UsesAlpha = true
                        }
                }
        ),
        new ColorMatPropInfo(
            "ColorLight",
            "ColorLight",
            new Color4F(0f, 0f, 0f, 0f)
            , new ColorPropertyMetadata
                {
                    Name = "ColorLight",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ColorEditingMetadata
                        {
                            AllowHdr = false,
                            UsesAlpha = true
                        }
                }
        ),
        new ColorMatPropInfo(
            "Fresnelcolor",
            "Fresnelcolor",
            new Color4F(0f, 0f, 0f, 0f)
            , new ColorPropertyMetadata
                {
                    Name = "Fresnelcolor",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ColorEditingMetadata
                        {
                            AllowHdr = false,
                            UsesAlpha = true
                        }
                }
        )
    };

    /// <summary>
    /// An empty list rather than null, so callers that iterate it find no vector properties and
    /// need no null check.
    /// </summary>
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>();

    /// <summary>
    /// Every texture defaults to PropertyId.Empty, so no texture is linked until one is assigned.
    /// Normal is the only entry tagged with Data usage. ColorRamp, Albedo, MAOS and AO are all
    /// tagged Color, and the editor can use that tag to tell them apart from Normal when offering
    /// content.
    /// </summary>
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo> {
        new TextureMatPropInfo(
            "ColorRamp",
            "ColorRamp",
            PropertyId.Empty,
            new LinkPropertyMetadata
                {
                    Name = "ColorRamp",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                        {
                            ContentType = new TextureContentType
                                {
                                    Usage = TextureContentType.TextureType.Color
                                }
                        }
                }
        ),
        new TextureMatPropInfo(
            "Albedo",
            "Albedo",
            PropertyId.Empty,
            new LinkPropertyMetadata
                {
                    Name = "Albedo",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                        {
                            ContentType = new TextureContentType
                                {
                                    Usage = TextureContentType.TextureType.Color
                                }
                        }
                }
        ),
        new TextureMatPropInfo(
            "MAOS",
            "MAOS",
            PropertyId.Empty,
            new LinkPropertyMetadata
                {
                    Name = "MAOS",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                        {
                            ContentType = new TextureContentType
                                {
                                    Usage = TextureContentType.TextureType.Color
                                }
                        }
                }
        ),
        new TextureMatPropInfo(
            "Normal",
            "Normal",
            PropertyId.Empty,
            new LinkPropertyMetadata
                {
                    Name = "Normal",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                        {
                            ContentType = new TextureContentType
                                {
                                    Usage = TextureContentType.TextureType.Data
                                }
                        }
                }
        ),
        new TextureMatPropInfo(
            "AO",
            "AO",
            PropertyId.Empty,
            new LinkPropertyMetadata
                {
                    Name = "AO",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                        {
                            ContentType = new TextureContentType
                                {
                                    Usage = TextureContentType.TextureType.Color
                                }
                        }
                }
        )
    };

    /// <summary>
    /// No UV properties are exposed. Like the other empty lists, this is an empty instance and is
    /// never null.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>();

    /// <summary>
    /// Entries that set UiRangeMin and UiRangeMax give the editor a bounded range with no step
    /// size, because UiIncrement is null. The rest set only the Float interpretation and carry no
    /// range. Each default sits inside its range: ToonShadeDistance is 0.5 in -3 to 3,
    /// AlbedoSaturationCompensate is 1 in 0 to 3, NormalMapInfluence is 1 in 0 to 6,
    /// GlobalSmoothnessMultiplier is 0 at the bottom of 0 to 1, and Hue Offset is 1 at the top of 0
    /// to 1.
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo> {
        new ScalarMatPropInfo(
            "GlobalSmoothnessMultiplier",
            "GlobalSmoothnessMultiplier",
            0.0d
            , new ScalarPropertyMetadata
                {
                    Name = "GlobalSmoothnessMultiplier",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                            UiRangeMin = 0.0d,
                            UiIncrement = null,
                            UiRangeMax = 1.0d
                        }
                }
        ),
        new ScalarMatPropInfo(
            "ToonshadeIntensity",
            "ToonshadeIntensity",
            0.0d
            , new ScalarPropertyMetadata
                {
                    Name = "ToonshadeIntensity",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float
                        }
                }
        ),
        new ScalarMatPropInfo(
            "ToonShadeDistance",
            "ToonShadeDistance",
            0.5d
            , new ScalarPropertyMetadata
                {
                    Name = "ToonShadeDistance",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                            UiRangeMin = -3.0d,
                            UiIncrement = null,
                            UiRangeMax = 3.0d
                        }
                }
        ),
        new ScalarMatPropInfo(
            "ToonShadeSpread",
            "ToonShadeSpread",
            0.0d
            , new ScalarPropertyMetadata
                {
                    Name = "ToonShadeSpread",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float
                        }
                }
        ),
        new ScalarMatPropInfo(
            "AlbedoSaturationCompensate",
            "AlbedoSaturationCompensate",
            1.0d
            , new ScalarPropertyMetadata
                {
                    Name = "AlbedoSaturationCompensate",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                            UiRangeMin = 0.0d,
                            UiIncrement = null,
                            UiRangeMax = 3.0d
                        }
                }
        ),
        new ScalarMatPropInfo(
            "Fresnel POW",
            "Fresnel_POW",
            1.98000001907349d
            , new ScalarPropertyMetadata
                {
                    Name = "Fresnel POW",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float
                        }
                }
        ),
        new ScalarMatPropInfo(
            "FresnelStep",
            "FresnelStep",
            0.360000014305115d
            , new ScalarPropertyMetadata
                {
                    Name = "FresnelStep",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float
                        }
                }
        ),
        new ScalarMatPropInfo(
            "FresnelBlend",
            "FresnelBlend",
            1.0d
            , new ScalarPropertyMetadata
                {
                    Name = "FresnelBlend",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float
                        }
                }
        ),
        new ScalarMatPropInfo(
            "NormalMapInfluence",
            "NormalMapInfluence",
            1.0d
            , new ScalarPropertyMetadata
                {
                    Name = "NormalMapInfluence",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                            UiRangeMin = 0.0d,
                            UiIncrement = null,
                            UiRangeMax = 6.0d
                        }
                }
        ),
        new ScalarMatPropInfo(
            "SubtractGradient",
            "SubtractGradient",
            0.0d
            , new ScalarPropertyMetadata
                {
                    Name = "SubtractGradient",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float
                        }
                }
        ),
        new ScalarMatPropInfo(
            "Hue Offset",
            "Hue_Offset",
            1.0d
            , new ScalarPropertyMetadata
                {
                    Name = "Hue Offset",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                            UiRangeMin = 0.0d,
                            UiIncrement = null,
                            UiRangeMax = 1.0d
                        }
                }
        )
    };

    /// <summary>
    /// No boolean toggles are exposed; an empty list, not null.
    /// </summary>
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo>();

    /// <summary>
    /// No keyword properties are declared. This matches CalculateRenderOrder, which reads no
    /// keywords.
    /// </summary>
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo>();

    /// <summary>
    /// No custom properties. Together with the lists above, the description has three populated
    /// property lists (color, texture and scalar) and five empty ones.
    /// </summary>
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo>();
}
