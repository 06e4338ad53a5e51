/*
 * Describes two shader graphs to the material system. Each is an IShaderDescription that ties a
 * graph name, used as Key, to lists of typed property descriptors. Each descriptor pairs an
 * editor-facing name with a second identifier, a default value, and editing metadata such as
 * category, texture usage and slider range. Render order is a fixed constant per class that never
 * reads the keywords passed in, and keyword upgrading leaves the component unchanged. Every list
 * is created per instance and is non-null, so empty categories can be iterated without checks.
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

/// <summary>
/// Description of the "Shader Graphs/Shader_Trans" graph, with one color, six textures and six
/// scalars. In every entry the first two constructor arguments and the metadata Name are the same
/// string.
/// </summary>
public class Shader_TransShaderDescription : IShaderDescription
{
    /// <summary>
    /// Returns 3000 for any input, including a null or empty keyword array, so enabled keywords
    /// never change this value. It is 1000 higher than the 2000 that SkinSSSShaderDescription
    /// returns.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 3000;
    }

    /// <summary>
    /// No work is done, so a material component passed here keeps its keywords as they are.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }

    /// <summary>
    /// This is static so the name can be read without an instance. Key forwards to it, so interface
    /// callers and static callers always get the same string.
    /// </summary>
    public static string ShaderGraph_Name => "Shader Graphs/Shader_Trans";
    public string Key => ShaderGraph_Name;

    /// <summary>
    /// The default color is (1, 1, 1, 0), with the first three components at 1 and the last at 0.
    /// UsesAlpha is on and AllowHdr is off for this entry.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new() {
        new ColorMatPropInfo("Color_Set", "Color_Set", new Color4F(1f, 1f, 1f, 0f), new ColorPropertyMetadata()
        {
            Name = "Color_Set",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ColorEditingMetadata
            {
                AllowHdr = false,
                UsesAlpha = true
            }
        }),
    };

    /// <summary>
    /// Vector and UV lists are empty, so consumers see zero entries rather than null.
    /// </summary>
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new() {
    };

    /// <summary>
    /// Each texture starts with PropertyId.Empty as its default link. Only the Normal entry is
    /// tagged with Normal usage; the other five, including M_A_R and the three unity_ entries, are
    /// tagged Diffuse.
    /// </summary>
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new() {
        new TextureMatPropInfo("BaseColor", "BaseColor", PropertyId.Empty, new LinkPropertyMetadata()
        {
            Name = "BaseColor",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata
            {
                ContentType =  new TextureContentType()
                    {Usage = TextureContentType.TextureType.Diffuse}
            }
        }),
        new TextureMatPropInfo("Normal", "Normal", PropertyId.Empty, new LinkPropertyMetadata()
        {
            Name = "Normal",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata
            {
                ContentType =  new TextureContentType()
                    {Usage = TextureContentType.TextureType.Normal}
            }
        }),
        new TextureMatPropInfo("M_A_R", "M_A_R", PropertyId.Empty, new LinkPropertyMetadata()
        {
            Name = "M_A_R",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata
            {
                ContentType =  new TextureContentType()
                    {Usage = TextureContentType.TextureType.Diffuse}
            }
        }),
        new TextureMatPropInfo("unity_Lightmaps", "unity_Lightmaps", PropertyId.Empty, new LinkPropertyMetadata()
        {
            Name = "unity_Lightmaps",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata
            {
                ContentType =  new TextureContentType()
                    {Usage = TextureContentType.TextureType.Diffuse}
            }
        }),
        new TextureMatPropInfo("unity_LightmapsInd", "unity_LightmapsInd", PropertyId.Empty, new LinkPropertyMetadata()
        {
            Name = "unity_LightmapsInd",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata
            {
                ContentType =  new TextureContentType()
                    {Usage = TextureContentType.TextureType.Diffuse}
            }
        }),
        new TextureMatPropInfo("unity_ShadowMasks", "unity_ShadowMasks", PropertyId.Empty, new LinkPropertyMetadata()
        {
            Name = "unity_ShadowMasks",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata
            {
                ContentType =  new TextureContentType()
                    {Usage = TextureContentType.TextureType.Diffuse}
            }
        }),
    };

    /// <summary>
    /// No UV properties are exposed; the list is empty, not null.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new() {
    };

    /// <summary>
    /// All six scalars share a 0 to 1 editor range with no increment. Trans defaults to 1,
    /// Trans_Add defaults to 0, and the four intensity values default to 1.
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new() {
        new ScalarMatPropInfo("Trans", "Trans", 1d, new ScalarPropertyMetadata()
        {
            Name = "Trans",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Scalar,
                UiRangeMin = 0d,
                UiRangeMax = 1d,
                UiIncrement = null
            }
        }),
        new ScalarMatPropInfo("Trans_Add", "Trans_Add", 0d, new ScalarPropertyMetadata()
        {
            Name = "Trans_Add",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Scalar,
                UiRangeMin = 0d,
                UiRangeMax = 1d,
                UiIncrement = null
            }
        }),
        new ScalarMatPropInfo("Normal_Intensity", "Normal_Intensity", 1d, new ScalarPropertyMetadata()
        {
            Name = "Normal_Intensity",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Scalar,
                UiRangeMin = 0d,
                UiRangeMax = 1d,
                UiIncrement = null
            }
        }),
        new ScalarMatPropInfo("Metallic_Intensity", "Metallic_Intensity", 1d, new ScalarPropertyMetadata()
        {
            Name = "Metallic_Intensity",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Scalar,
                UiRangeMin = 0d,
                UiRangeMax = 1d,
                UiIncrement = null
            }
        }),
        new ScalarMatPropInfo("AO_Intensity", "AO_Intensity", 1d, new ScalarPropertyMetadata()
        {
            Name = "AO_Intensity",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Scalar,
                UiRangeMin = 0d,
                UiRangeMax = 1d,
                UiIncrement = null
            }
        }),
        new ScalarMatPropInfo("Roughness_Intensity", "Roughness_Intensity", 1d, new ScalarPropertyMetadata()
        {
            Name = "Roughness_Intensity",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Scalar,
                UiRangeMin = 0d,
                UiRangeMax = 1d,
                UiIncrement = null
            }
        }),
    };

    /// <summary>
    /// Boolean, keyword and custom lists are all empty, so this graph exposes none of those
    /// property kinds.
    /// </summary>
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new() {
    };

    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new() {
    };

    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new() {
    };
}

/// <summary>
/// Description of the "Shader Graphs/SkinSSS" graph, with four textures, one scalar and no color.
/// Unlike Shader_Trans, the second constructor argument of each entry differs from the first
/// argument and the metadata Name. Code matching on one identifier therefore won't find entries by
/// the other.
/// </summary>
public class SkinSSSShaderDescription : IShaderDescription
{
    /// <summary>
    /// Constant 2000 regardless of keywords, 1000 below the value Shader_Trans returns.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 2000;
    }

    /// <summary>
    /// As in Shader_Trans, the component is left unchanged.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }

    /// <summary>
    /// Key forwards to this static name, keeping instance and static reads in step.
    /// </summary>
    public static string ShaderGraph_Name => "Shader Graphs/SkinSSS";
    public string Key => ShaderGraph_Name;

    /// <summary>
    /// No color property; the list is empty but non-null.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new() {
    };

    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new() {
    };

    /// <summary>
    /// Each entry pairs a display name with a distinct second identifier. Normal alone carries
    /// Normal usage and the other three carry Diffuse. All four default to PropertyId.Empty.
    /// </summary>
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new() {
        new TextureMatPropInfo("Albedo", "Texture2D_A990E0D6", PropertyId.Empty, new LinkPropertyMetadata()
        {
            Name = "Albedo",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata
            {
                ContentType =  new TextureContentType()
                    {Usage = TextureContentType.TextureType.Diffuse}
            }
        }),
        new TextureMatPropInfo("Specular", "Texture2D_92D4B8EF", PropertyId.Empty, new LinkPropertyMetadata()
        {
            Name = "Specular",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata
            {
                ContentType =  new TextureContentType()
                    {Usage = TextureContentType.TextureType.Diffuse}
            }
        }),
        new TextureMatPropInfo("Emissive", "Texture2D_7AFD9D9B", PropertyId.Empty, new LinkPropertyMetadata()
        {
            Name = "Emissive",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata
            {
                ContentType =  new TextureContentType()
                    {Usage = TextureContentType.TextureType.Diffuse}
            }
        }),
        new TextureMatPropInfo("Normal", "Texture2D_146ED39C", PropertyId.Empty, new LinkPropertyMetadata()
        {
            Name = "Normal",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata
            {
                ContentType =  new TextureContentType()
                    {Usage = TextureContentType.TextureType.Normal}
            }
        }),
    };

    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new() {
    };

    /// <summary>
    /// The default 0.330000013113022 is the single-precision float nearest 0.33 widened to double,
    /// so it compares unequal to the double literal 0.33. UiRangeMin and UiRangeMax are null here,
    /// unlike every scalar in Shader_Trans, so no editor range is supplied.
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new() {
        new ScalarMatPropInfo("SSS", "Vector1_75370A29", 0.330000013113022d, new ScalarPropertyMetadata()
        {
            Name = "SSS",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Scalar,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null
            }
        }),
    };

    /// <summary>
    /// Boolean, keyword and custom lists stay empty, matching the vector and UV lists above.
    /// </summary>
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new() {
    };

    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new() {
    };

    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new() {
    };
}
