/*
 * Describes the "Shader Graphs/LitWithAO" shader as an IShaderDescription: a constant render
 * order, a key equal to the graph name, and five texture entries. Every other property list is
 * created empty, so the shader exposes textures only. Like the other descriptions, everything is
 * set up in the constructor and read through get-only properties.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;

public class LitWithAOShaderDescription : IShaderDescription
{
    /// <summary>
    /// Uses the same fixed value of 2000 and ignores the keywords passed in.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords) => 2000;
    /// <summary>
    /// Performs no upgrade work; the component passed in is left as it is.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma) { }

    public static string ShaderGraph_Name => "Shader Graphs/LitWithAO";

    /// <summary>
    /// Derived from ShaderGraph_Name on every read, so the key always matches the static name.
    /// </summary>
    public string Key => ShaderGraph_Name;

    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }

    public LitWithAOShaderDescription()
    {
        // The color and vector lists are empty here, so nothing outside the texture list describes
        // this shader.
        ColorPropAndShaderKeys = new List<ColorMatPropInfo>();
        VectorPropAndShaderKeys = new List<VectorMatPropInfo>();
        // In each entry the first string matches the metadata Name, while the second string is a
        // separate identifier that shares no text with them. The second strings must be kept
        // exactly as written, and renaming a display name does not change them. Usage is Standard
        // for MainTexture, AmbientOcclusion and Emissive, Bump for NormalMap and Illumination for
        // Metallic.
        TexturePropAndShaderKeys = new List<TextureMatPropInfo>
        {
            new TextureMatPropInfo("MainTexture", "Texture2D_A6163D90", PropertyId.Empty, new LinkPropertyMetadata
                {
                    Name = "MainTexture",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Standard }
                    }
                }),
            new TextureMatPropInfo("AmbientOcclusion", "Texture2D_6530A0E4", PropertyId.Empty, new LinkPropertyMetadata
                {
                    Name = "AmbientOcclusion",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Standard }
                    }
                }),
            new TextureMatPropInfo("NormalMap", "Texture2D_20286D83", PropertyId.Empty, new LinkPropertyMetadata
                {
                    Name = "NormalMap",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Bump }
                    }
                }),
            new TextureMatPropInfo("Metallic", "Texture2D_EFAC8E6E", PropertyId.Empty, new LinkPropertyMetadata
                {
                    Name = "Metallic",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Illumination }
                    }
                }),
            new TextureMatPropInfo("Emissive", "Texture2D_19FE5337", PropertyId.Empty, new LinkPropertyMetadata
                {
                    Name = "Emissive",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Standard }
                    }
                })
        };
        // The UV, scalar, boolean, keyword and custom lists are empty but non-null, so code
        // iterating them simply finds nothing.
        UvPropAndShaderKeys = new List<VectorMatPropInfo>();
        ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>();
        BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>();
        KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>();
        CustomPropAndShaderKeys = new List<CustomMatPropInfo>();
    }
}
