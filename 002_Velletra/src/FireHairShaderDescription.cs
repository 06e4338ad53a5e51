/*
 * Describes the material interface of the "Shader Graphs/FireHair" shader graph for the
 * IShaderDescription contract. It gives a fixed render order and a no-op keyword upgrade, and
 * lists the shader's properties by kind: one vector, eight textures and one scalar, with the
 * color, UV, boolean, keyword and custom lists left empty. Each entry pairs an editor-facing name
 * with the shader's own property name, a default value, and metadata that sets how the property is
 * edited and grouped.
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

public class FireHairShaderDescription : IShaderDescription
{
    /// <summary>
    /// The value is a constant, so every keyword set, null or empty included, yields 3000.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords) => 3000;

    /// <summary>
    /// Nothing is changed on the given component; no keyword migration applies to this shader.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }

    /// <summary>
    /// Static, so the name can be read without an instance; Key below returns this same string.
    /// </summary>
    public static string ShaderGraph_Name => "Shader Graphs/FireHair";
    public string Key => ShaderGraph_Name;

    /// <summary>
    /// Each get-only list is built once per instance by its initializer, so instances never share a
    /// list, but callers can still add to or remove from its contents.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>
    {
    };

    /// <summary>
    /// The editor name "NoiseAmp" maps to the shader property "Vector2_A3D2B6DE", which must match
    /// the shader graph's reference exactly. The default is (0.33, -0.5, 0, 0), edited as a plain
    /// vector under the Material category.
    /// </summary>
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
    {
        new VectorMatPropInfo("NoiseAmp", "Vector2_A3D2B6DE", new Float4(0.33f, -0.5f, 0, 0),
            new VectorPropertyMetadata
            {
                Name = "NoiseAmp",
                Category = WellKnownPropertyCategories.Material,
                Edit = new VectorEditingMetadata
                {
                    Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.VectorEdit
                },
            }),
    };

    /// <summary>
    /// The first argument is the editor name and the second is the shader property name. They match
    /// in every entry except Specular, which maps to "_Specular". Every default is
    /// PropertyId.Empty, and only NormalMap is typed as a normal map; the other seven entries take
    /// ordinary 2D textures.
    /// </summary>
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>
    {
        new TextureMatPropInfo("Main", "Main", PropertyId.Empty, new LinkPropertyMetadata
        {
            Name = "Main",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata
            {
                ContentType = new TextureContentType
                {
                    Usage = TextureContentType.TextureType.Texture2d,
                },
            },
        }),
        new TextureMatPropInfo("NormalMap", "NormalMap", PropertyId.Empty, new LinkPropertyMetadata
        {
            Name = "NormalMap",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata
            {
                ContentType = new TextureContentType
                {
                    Usage = TextureContentType.TextureType.NormalMap,
                },
            },
        }),
        new TextureMatPropInfo("Emmisive", "Emmisive", PropertyId.Empty, new LinkPropertyMetadata
        {
            Name = "Emmisive",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata
            {
                ContentType = new TextureContentType
                {
                    Usage = TextureContentType.TextureType.Texture2d,
                },
            },
        }),
        new TextureMatPropInfo("Specular", "_Specular", PropertyId.Empty, new LinkPropertyMetadata
        {
            Name = "Specular",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata
            {
                ContentType = new TextureContentType
                {
                    Usage = TextureContentType.TextureType.Texture2d,
                },
            },
        }),
        new TextureMatPropInfo("Liquid", "Liquid", PropertyId.Empty, new LinkPropertyMetadata
        {
            Name = "Liquid",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata
            {
                ContentType = new TextureContentType
                {
                    Usage = TextureContentType.TextureType.Texture2d,
                },
            },
        }),
        new TextureMatPropInfo("unity_Lightmaps", "unity_Lightmaps", PropertyId.Empty, new LinkPropertyMetadata
        {
            Name = "unity_Lightmaps",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata
            {
                ContentType = new TextureContentType
                {
                    Usage = TextureContentType.TextureType.Texture2d,
                },
            },
        }),
        new TextureMatPropInfo("unity_LightmapsInd", "unity_LightmapsInd", PropertyId.Empty, new LinkPropertyMetadata
        {
            Name = "unity_LightmapsInd",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata
            {
                ContentType = new TextureContentType
                {
                    Usage = TextureContentType.TextureType.Texture2d,
                },
            },
        }),
        new TextureMatPropInfo("unity_ShadowMasks", "unity_ShadowMasks", PropertyId.Empty, new LinkPropertyMetadata
        {
            Name = "unity_ShadowMasks",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata
            {
                ContentType = new TextureContentType
                {
                    Usage = TextureContentType.TextureType.Texture2d,
                },
            },
        }),
    };

    /// <summary>
    /// No UV transform properties are exposed for this shader.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
    {
    };

    /// <summary>
    /// "NoiseMult" drives the shader property "Vector1_D8857D18" with a default of 0.01. The UI
    /// range, increment and influence descriptor are all null, so no slider bounds or step are set
    /// here.
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>
    {
        new ScalarMatPropInfo("NoiseMult", "Vector1_D8857D18", 1.0E-02f, new ScalarPropertyMetadata
        {
            Name = "NoiseMult",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null,
                InfluenceDescriptor = null,
            },
        }),
    };

    /// <summary>
    /// No boolean, keyword or custom properties are declared; these lists stay empty but non-null.
    /// </summary>
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo>
    {
    };

    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo>
    {
    };

    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo>
    {
    };
}
