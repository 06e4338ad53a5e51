/*
 * Describes the SplashShader graph as one IShaderDescription: a constant render order of 3000, Key
 * equal to the graph path, and eight property lists built once in the constructor. Its entries are
 * two colors, one texture and one scalar. Their second strings are long generated-looking keys
 * that differ from the display names.
 */
using System.Collections.Generic;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Base.Math;
using Velletra.Comm.Content;

/// <summary>
/// Class SplashShader provides shader data to the engine journals for syncronization and/or saving/loading
/// </summary>
public class SplashShaderShaderDescription : IShaderDescription
{
    /// <summary>
    /// The keyword argument is never examined, so the order is 3000 for any input, including null.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords) { return 3000; }
    public void UpgradeOldShaderKeywords(Velletra.Holo.HoloComponents.GenericMaterialAssetHoloStreamComponent gma) { }

    public static string ShaderGraph_Name { get => "Shader Graphs/SplashShader"; }
    /// <summary>
    /// Key returns ShaderGraph_Name, keeping the static name and the instance key identical.
    /// </summary>
    public string Key { get => ShaderGraph_Name; }

    /// <summary>
    /// The lists have getters only, so the constructor is the single place that assigns them. Their
    /// entries can still be changed through List methods.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys {
        get;
    }
    public List<VectorMatPropInfo> VectorPropAndShaderKeys {
        get;
    }
    public List<TextureMatPropInfo> TexturePropAndShaderKeys {
        get;
    }
    public List<VectorMatPropInfo> UvPropAndShaderKeys {
        get;
    }
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys {
        get;
    }
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys {
        get;
    }
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys {
        get;
    }
    public List<CustomMatPropInfo> CustomPropAndShaderKeys {
        get;
    }

    public SplashShaderShaderDescription()
    {
        // Specular and Emission both default to Color4F(0, 0, 0, 0), with every channel including
        // alpha at zero. Both allow alpha editing without HDR. Their second strings must be copied
        // exactly as written, because nothing here derives them from the display names.
        ColorPropAndShaderKeys = new List<ColorMatPropInfo>()
        {
            new ColorMatPropInfo("Specular",
                "Color_dec2e6edfde948c1a312273dfe7372d6",
                new Color4F(0f, 0f, 0f, 0f),
                new ColorPropertyMetadata()
                {
                    Name = "Specular",
                    Category = Velletra.Comm.Prop.WellKnownPropertyCategories.Material,
                    Edit = new ColorEditingMetadata()
                    {
                        AllowHdr =  false,
                        UsesAlpha = true
                    }
                }
            ),
            new ColorMatPropInfo("Emission",
                "Color_b8e9b99e5889460f92aebf9bc0057880",
                new Color4F(0f, 0f, 0f, 0f),
                new ColorPropertyMetadata()
                {
                    Name = "Emission",
                    Category = Velletra.Comm.Prop.WellKnownPropertyCategories.Material,
                    Edit = new ColorEditingMetadata()
                    {
                        AllowHdr =  false,
                        UsesAlpha = true
                    }
                }
            ),
        };
        VectorPropAndShaderKeys = new List<VectorMatPropInfo>() { };
        // The single texture slot is tagged Diffuse, and its metadata Name repeats the first
        // argument "Texture2D".
        TexturePropAndShaderKeys = new List<TextureMatPropInfo>()
        {
            new TextureMatPropInfo("Texture2D",
                "Texture2D_b431060f9a934bf2842b7d863f767ef5",
                PropertyId.Empty,
                new LinkPropertyMetadata()
                {
                    Name = "Texture2D",
                    Category = Velletra.Comm.Prop.WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata()
                    {
                        ContentType = new TextureContentType()
                        {
                            Usage = TextureContentType.TextureType.Diffuse
                        }
                    }
                }
            ),
        };
        UvPropAndShaderKeys = new List<VectorMatPropInfo>() { };
        // The Smoothness scalar defaults to 0 and sets no UiRangeMin or UiRangeMax, unlike ranged
        // scalars elsewhere. Its key is the string beginning "Vector1_", kept exactly as written.
        ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>()
        {
            new ScalarMatPropInfo("Smoothness",
                "Vector1_5865c9337a974261ab98e4dbcacee996",
                0,
                new ScalarPropertyMetadata()
                {
                    Name = "Smoothness",
                    Category = Velletra.Comm.Prop.WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata()
                    {
                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.None,
                    }
                }
            ),
        };
        // The boolean, keyword and custom lists are created empty rather than left null.
        BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>() { };
        KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>() { };
        CustomPropAndShaderKeys = new List<CustomMatPropInfo>() { };

    }
}
