/*
 * Describes the WaterGraphPuddle shader graph in the same shape as the distortion description. Its
 * name doubles as the key, its render order is a constant, and per-kind lists pair each property
 * name with a key string, a default where one applies, and editing metadata. Only the texture list
 * (two entries) and the scalar list (eight entries) are populated. Unlike the distortion
 * description, no key string here textually matches its display name, so a property cannot be
 * found by its display name alone. Each list is created per instance by a get-only initializer.
 */
using System.Collections.Generic;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Comm.Content;
using Velletra.Holo.HoloComponents;

public class WaterGraphPuddleShaderDescription : IShaderDescription
{
    /// <summary>
    /// Static path string. Key returns it unchanged, so changing this literal changes both the
    /// graph name and the description's key.
    /// </summary>
    public static string ShaderGraph_Name => "Shader Graphs/WaterGraphPuddle";

    public string Key => ShaderGraph_Name;

    /// <summary>
    /// Same constant as the distortion description. currKeywords is never read, so no keyword
    /// combination changes the returned value.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 3000;
    }

    /// <summary>
    /// Color and vector properties have no entries here.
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
    /// No-op body: gma is not read or modified.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma) {}

    /// <summary>
    /// Two texture slots, each with PropertyId.Empty as its third argument. NormalMap carries the
    /// NormalMap usage, and Texture2D carries NonNormalColorMap. Both second strings start with
    /// Texture2D_ followed by distinct suffixes, and each must be copied exactly, because nothing
    /// derives it from the display name.
    /// </summary>
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
        = new List<TextureMatPropInfo>
        {
            new TextureMatPropInfo("NormalMap",
                "Texture2D_df814fb1718447f4b430f7939cffe52f",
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
            new TextureMatPropInfo("Texture2D",
                "Texture2D_ec98d4cc965840bca2bbd19bbe3bcaa2",
                PropertyId.Empty,

                new LinkPropertyMetadata
                {
                    Name = "Texture2D",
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
    /// No UV entries.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
        = new List<VectorMatPropInfo>
        {
        };
    /// <summary>
    /// Eight floating-point scalars. Every one has a null increment and null UI minimum and
    /// maximum, so the metadata sets no step or bounds. The defaults are: Distortion
    /// 0.00999999977648258 (0.01 as a float widened to double), TextureNormalOffset
    /// 0.699999988079071 (0.7 the same way), TextureNormalStrength 7.0, and 0.0 for Smoothness,
    /// NormalStrength, SpecularFloat, NormalTiling and Alpha. Because these are widened floats,
    /// 0.699999988079071 == 0.7 is false, so compare them against the float forms.
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
        = new List<ScalarMatPropInfo>
        {
            new ScalarMatPropInfo("Distortion",
                "Vector1_ab5bbc78aace46cca47c976624c57654",
                0.00999999977648258,

                new ScalarPropertyMetadata
                {
                    Name = "Distortion",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata
                    {
                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FloatingPoint,
                        UiIncrement = null,
                        UiRangeMin = null,
                        UiRangeMax = null
                    }
                }),
            new ScalarMatPropInfo("Smoothness",
                "Vector1_f64f7fc51f514d1fa0c302cd1c54ace5",
                0.0,

                new ScalarPropertyMetadata
                {
                    Name = "Smoothness",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata
                    {
                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FloatingPoint,
                        UiIncrement = null,
                        UiRangeMin = null,
                        UiRangeMax = null
                    }
                }),
            new ScalarMatPropInfo("NormalStrength",
                "Vector1_ddb6293edce643b0ad001ef8e4bfe970",
                0.0,

                new ScalarPropertyMetadata
                {
                    Name = "NormalStrength",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata
                    {
                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FloatingPoint,
                        UiIncrement = null,
                        UiRangeMin = null,
                        UiRangeMax = null
                    }
                }),
            new ScalarMatPropInfo("SpecularFloat",
                "Vector1_30c2129fc1b14cacae4c5402852fa917",
                0.0,

                new ScalarPropertyMetadata
                {
                    Name = "SpecularFloat",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata
                    {
                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FloatingPoint,
                        UiIncrement = null,
                        UiRangeMin = null,
                        UiRangeMax = null
                    }
                }),
            new ScalarMatPropInfo("NormalTiling",
                "Vector1_ca96e47f336c4f3e94f6e18dd5768814",
                0.0,

                new ScalarPropertyMetadata
                {
                    Name = "NormalTiling",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata
                    {
                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FloatingPoint,
                        UiIncrement = null,
                        UiRangeMin = null,
                        UiRangeMax = null
                    }
                }),
            new ScalarMatPropInfo("TextureNormalOffset",
                "Vector1_37b76b9c07d44458b9429b61f50a34f5",
                0.699999988079071,

                new ScalarPropertyMetadata
                {
                    Name = "TextureNormalOffset",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata
                    {
                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FloatingPoint,
                        UiIncrement = null,
                        UiRangeMin = null,
                        UiRangeMax = null
                    }
                }),
            new ScalarMatPropInfo("TextureNormalStrength",
                "Vector1_8614bb1a761745dbb2966a762489c4ff",
                7.0,

                new ScalarPropertyMetadata
                {
                    Name = "TextureNormalStrength",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata
                    {
                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FloatingPoint,
                        UiIncrement = null,
                        UiRangeMin = null,
                        UiRangeMax = null
                    }
                }),
            new ScalarMatPropInfo("Alpha",
                "Vector1_cdc7ed99026b45b2b6defe364c7cf018",
                0.0,

                new ScalarPropertyMetadata
                {
                    Name = "Alpha",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata
                    {
                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FloatingPoint,
                        UiIncrement = null,
                        UiRangeMin = null,
                        UiRangeMax = null
                    }
                }),

        };
    /// <summary>
    /// No boolean toggles are declared.
    /// </summary>
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
        = new List<BooleanMatPropInfo>
        {
        };

    /// <summary>
    /// Empty; no property is tied to a shader keyword, which matches CalculateRenderOrder ignoring
    /// keywords.
    /// </summary>
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
        = new List<KeywordMatPropInfo>
        {
        };

    /// <summary>
    /// Empty custom list; only textures and scalars carry data in this description.
    /// </summary>
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }
        = new List<CustomMatPropInfo>
        {
        };
}
