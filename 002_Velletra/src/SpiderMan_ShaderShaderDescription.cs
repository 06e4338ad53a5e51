/*
 * Describes the SpiderMan_Shader graph as one IShaderDescription with a fixed render order of 3000
 * and Key equal to the graph path. The constructor fills each of the eight get-only property lists
 * once. Three of them carry entries: one color, four textures and four scalars. Each entry pairs a
 * display name with a second, underscore-prefixed string, a default value and editing metadata in
 * the Material category.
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
/// Class SpiderMan_Shader provides shader data to the engine journals for syncronization and/or saving/loading
/// </summary>
public class SpiderMan_ShaderShaderDescription : IShaderDescription
{
    /// <summary>
    /// The keywords are ignored, so every call, with null or any array, returns 3000.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords) { return 3000; }
    public void UpgradeOldShaderKeywords(Velletra.Holo.HoloComponents.GenericMaterialAssetHoloStreamComponent gma) { }

    public static string ShaderGraph_Name { get => "Shader Graphs/SpiderMan_Shader"; }
    /// <summary>
    /// Key reads ShaderGraph_Name, so both always report the same path.
    /// </summary>
    public string Key { get => ShaderGraph_Name; }

    /// <summary>
    /// The get-only lists are assigned only in the constructor below. Their contents stay mutable
    /// through the returned List references.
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

    public SpiderMan_ShaderShaderDescription()
    {
        // The default color is Color4F(0.334, 0.526, 0.896, 0), with its alpha at 0. UsesAlpha =
        // true lets the editor change that alpha, and AllowHdr = false keeps the color in non-HDR
        // range.
        ColorPropAndShaderKeys = new List<ColorMatPropInfo>()
        {
            new ColorMatPropInfo("transparent color",
                "_transparent_color",
                new Color4F(0.3339711f, 0.5256053f, 0.8962264f, 0f),
                new ColorPropertyMetadata()
                {
                    Name = "transparent color",
                    Category = Velletra.Comm.Prop.WellKnownPropertyCategories.Material,
                    Edit = new ColorEditingMetadata()
                    {
                        AllowHdr =  false,
                        UsesAlpha = true
                    }
                }
            ),
        };
        // No vector properties are declared, but the list is still created so that it is never
        // null.
        VectorPropAndShaderKeys = new List<VectorMatPropInfo>() { };
        // Four texture slots are declared, in the order Albedo, Metallic, Normal, AO. Each
        // metadata Name equals its first argument, so renames must touch both places. By usage
        // tag, Albedo and AO are Diffuse, Metallic is Smoothness and Normal is Normal.
        TexturePropAndShaderKeys = new List<TextureMatPropInfo>()
        {
            new TextureMatPropInfo("Albedo",
                "_Albedo",
                PropertyId.Empty,
                new LinkPropertyMetadata()
                {
                    Name = "Albedo",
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
            new TextureMatPropInfo("Metallic",
                "_Metallic",
                PropertyId.Empty,
                new LinkPropertyMetadata()
                {
                    Name = "Metallic",
                    Category = Velletra.Comm.Prop.WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata()
                    {
                        ContentType = new TextureContentType()
                        {
                            Usage = TextureContentType.TextureType.Smoothness
                        }
                    }
                }
            ),
            new TextureMatPropInfo("Normal",
                "_Normal",
                PropertyId.Empty,
                new LinkPropertyMetadata()
                {
                    Name = "Normal",
                    Category = Velletra.Comm.Prop.WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata()
                    {
                        ContentType = new TextureContentType()
                        {
                            Usage = TextureContentType.TextureType.Normal
                        }
                    }
                }
            ),
            new TextureMatPropInfo("AO",
                "_AO",
                PropertyId.Empty,
                new LinkPropertyMetadata()
                {
                    Name = "AO",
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
        // UV properties are empty but non-null, like the vector list.
        UvPropAndShaderKeys = new List<VectorMatPropInfo>() { };
        // The scalar defaults are doubles. The value 1.22000002861023 is the float 1.22f widened
        // to double, and 0.779999971389771 is 0.78f widened the same way. Only MetalicPower and
        // transition set a UI range of 0 to 1. Fresnel power and noise size (default 50) set no
        // range at all, and MetalicPower starts at 0.
        ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>()
        {
            new ScalarMatPropInfo("fresnel power",
                "_fresnel_power",
                1.22000002861023,
                new ScalarPropertyMetadata()
                {
                    Name = "fresnel power",
                    Category = Velletra.Comm.Prop.WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata()
                    {
                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.None,
                    }
                }
            ),
            new ScalarMatPropInfo("MetalicPower",
                "_MetalicPower",
                0,
                new ScalarPropertyMetadata()
                {
                    Name = "MetalicPower",
                    Category = Velletra.Comm.Prop.WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata()
                    {
                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.None,
                        UiRangeMin = 0,
                        UiRangeMax = 1,
                    }
                }
            ),
            new ScalarMatPropInfo("noise size",
                "_noise_size",
                50,
                new ScalarPropertyMetadata()
                {
                    Name = "noise size",
                    Category = Velletra.Comm.Prop.WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata()
                    {
                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.None,
                    }
                }
            ),
            new ScalarMatPropInfo("transition",
                "_transition",
                0.779999971389771,
                new ScalarPropertyMetadata()
                {
                    Name = "transition",
                    Category = Velletra.Comm.Prop.WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata()
                    {
                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.None,
                        UiRangeMin = 0,
                        UiRangeMax = 1,
                    }
                }
            ),
        };
        // The boolean, keyword and custom categories are empty lists, so iterating them yields
        // nothing.
        BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>() { };
        KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>() { };
        CustomPropAndShaderKeys = new List<CustomMatPropInfo>() { };

    }
}
