/*
 * Describes the WaterDistortion shader graph as plain data. A fixed name doubles as the lookup
 * key, the render order is a constant, and one list per property kind pairs each property name
 * with a key string, a default where one applies, and editing metadata. Only the texture and
 * scalar lists hold entries. Each list comes from a get-only property initializer, so every
 * instance builds its own lists and the list references never change after construction.
 */
using System.Collections.Generic;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Comm.Content;
using Velletra.Holo.HoloComponents;

public class WaterDistortionShaderDescription : IShaderDescription
{
    /// <summary>
    /// Static, so the graph path can be read without an instance; Key returns this same string, so
    /// the key and the graph name cannot drift apart.
    /// </summary>
    public static string ShaderGraph_Name => "Shader Graphs/WaterDistortion";

    public string Key => ShaderGraph_Name;

    /// <summary>
    /// The body never reads currKeywords, so any keyword set, including an empty array or null,
    /// yields 3000.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 3000;
    }

    /// <summary>
    /// The color and vector lists below are both empty; iterating them yields zero entries.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
        = new List<ColorMatPropInfo>
        {
        };
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
        = new List<VectorMatPropInfo>
        {
        };

    /// <summary>
    /// The empty body leaves gma unchanged for any argument, including null.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma) {}

    /// <summary>
    /// Seven texture slots, each with PropertyId.Empty as its third argument. NormalMap gets the
    /// NormalMap usage and every other slot gets NonNormalColorMap. In each entry the first string
    /// repeats the metadata Name. The second string matches it too, except for Specular, whose
    /// second string is _Specular.
    /// </summary>
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
        = new List<TextureMatPropInfo>
        {
            new TextureMatPropInfo("MainTex",
                "MainTex",
                PropertyId.Empty,

                new LinkPropertyMetadata
                {
                    Name = "MainTex",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType
                        {
                            Usage = TextureContentType.TextureType.NonNormalColorMap
                        }
                    }
                }),
            new TextureMatPropInfo("NormalMap",
                "NormalMap",
                PropertyId.Empty,

                new LinkPropertyMetadata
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
                }),
            new TextureMatPropInfo("Emmisive",
                "Emmisive",
                PropertyId.Empty,

                new LinkPropertyMetadata
                {
                    Name = "Emmisive",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType
                        {
                            Usage = TextureContentType.TextureType.NonNormalColorMap
                        }
                    }
                }),
            new TextureMatPropInfo("Specular",
                "_Specular",
                PropertyId.Empty,

                new LinkPropertyMetadata
                {
                    Name = "Specular",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType
                        {
                            Usage = TextureContentType.TextureType.NonNormalColorMap
                        }
                    }
                }),
            new TextureMatPropInfo("unity_Lightmaps",
                "unity_Lightmaps",
                PropertyId.Empty,

                new LinkPropertyMetadata
                {
                    Name = "unity_Lightmaps",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType
                        {
                            Usage = TextureContentType.TextureType.NonNormalColorMap
                        }
                    }
                }),
            new TextureMatPropInfo("unity_LightmapsInd",
                "unity_LightmapsInd",
                PropertyId.Empty,

                new LinkPropertyMetadata
                {
                    Name = "unity_LightmapsInd",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType
                        {
                            Usage = TextureContentType.TextureType.NonNormalColorMap
                        }
                    }
                }),
            new TextureMatPropInfo("unity_ShadowMasks",
                "unity_ShadowMasks",
                PropertyId.Empty,

                new LinkPropertyMetadata
                {
                    Name = "unity_ShadowMasks",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType
                        {
                            Usage = TextureContentType.TextureType.NonNormalColorMap
                        }
                    }
                }),

        };
    /// <summary>
    /// Empty. UV vectors use the same VectorMatPropInfo type as VectorPropAndShaderKeys but are
    /// kept in this separate list.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
        = new List<VectorMatPropInfo>
        {
        };
    /// <summary>
    /// One scalar, FresnelStrength. Its default 0.200000002980232 is the single-precision value
    /// nearest 0.2 written out as a double. The edit range runs from 0.00999999977648258 (0.01
    /// stored the same way) to 1.0, so the default lies inside it. UiIncrement is null, so no step
    /// size is given.
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
        = new List<ScalarMatPropInfo>
        {
            new ScalarMatPropInfo("FresnelStrength",
                "Vector1_15B85107",
                0.200000002980232,

                new ScalarPropertyMetadata
                {
                    Name = "FresnelStrength",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata
                    {
                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FloatingPoint,
                        UiIncrement = null,
                        UiRangeMin = 0.00999999977648258,
                        UiRangeMax = 1.0
                    }
                }),

        };
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
        = new List<BooleanMatPropInfo>
        {
        };

    /// <summary>
    /// No property is tied to a shader keyword, which matches CalculateRenderOrder never reading
    /// its keyword array.
    /// </summary>
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
        = new List<KeywordMatPropInfo>
        {
        };

    /// <summary>
    /// Empty; any new custom property would be added as an entry inside these braces.
    /// </summary>
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }
        = new List<CustomMatPropInfo>
        {
        };
}
