/*
 * Describes the material properties of the "Shader Graphs/Mix_Shader_AO_UV_2" shader graph through
 * IShaderDescription. The constructor fills one list per property kind, and after that each list
 * is read through a get-only property. Only the texture list and the scalar list hold entries. The
 * other lists are created empty, so none of them is null. Key returns the shader graph path,
 * CalculateRenderOrder returns the geometry queue whatever keywords are passed, and
 * UpgradeOldShaderKeywords does nothing.
 */
using System.Collections.Generic;
using Velletra.Base;
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Holo.HoloComponents;
using UnityEngine;
using UnityEngine.Rendering;
using static Velletra.Holo.HoloComponents.GenericMaterialAssetHoloStreamComponent;

/// <summary>
/// Holds no state beyond the lists set once in the constructor. The List&lt;T&gt; objects are
/// handed out directly, so callers can still change their contents.
/// </summary>
public class Mix_Shader_AO_UV_2ShaderDescription: IShaderDescription
{
    /// <summary>
    /// Static so the name can be read without an instance. Key forwards to it, so both always give
    /// the same string.
    /// </summary>
    public static string ShaderGraph_Name => "Shader Graphs/Mix_Shader_AO_UV_2";

    public string Key => ShaderGraph_Name;
        
    /// <summary>
    /// Each property is assigned only in the constructor, so every instance gets its own list
    /// objects.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
        
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
        
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
        
    /// <summary>
    /// UV entries reuse the vector info type, but this shader declares none.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
        
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
        
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
        
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
        
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }

    public Mix_Shader_AO_UV_2ShaderDescription()
    {
        ColorPropAndShaderKeys = new List<ColorMatPropInfo>();
            
        VectorPropAndShaderKeys = new List<VectorMatPropInfo>();
            
        // Declares thirteen texture slots. Each passes the same string as its first two arguments,
        // uses PropertyId.Empty, and is in the Material category. Only the usage tag differs: the
        // Metallic_Smoothness pair uses MetallicGlossMap and the NormalMap pair uses NormalMap.
        // Every other entry uses MainColor, including the AO pair, Mask, AO and the unity_
        // lightmap and shadow mask slots.
        TexturePropAndShaderKeys = new List<TextureMatPropInfo>
        {
            new TextureMatPropInfo("Base_Color1", "Base_Color1", PropertyId.Empty, new LinkPropertyMetadata { Name="Base_Color1",Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType{Usage = TextureContentType.TextureType.MainColor}}}),
            new TextureMatPropInfo("Base_Color2", "Base_Color2", PropertyId.Empty, new LinkPropertyMetadata { Name="Base_Color2",Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType{Usage = TextureContentType.TextureType.MainColor}}}),
            new TextureMatPropInfo("Metallic_Smoothness1", "Metallic_Smoothness1", PropertyId.Empty, new LinkPropertyMetadata { Name="Metallic_Smoothness1",Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType{Usage = TextureContentType.TextureType.MetallicGlossMap}}}),
            new TextureMatPropInfo("Metallic_Smoothness2", "Metallic_Smoothness2", PropertyId.Empty, new LinkPropertyMetadata { Name="Metallic_Smoothness2",Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType{Usage = TextureContentType.TextureType.MetallicGlossMap}}}),
            new TextureMatPropInfo("NormalMap1", "NormalMap1", PropertyId.Empty, new LinkPropertyMetadata { Name="NormalMap1",Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType{Usage = TextureContentType.TextureType.NormalMap}}}),
            new TextureMatPropInfo("NormalMap2", "NormalMap2", PropertyId.Empty, new LinkPropertyMetadata { Name="NormalMap2",Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType{Usage = TextureContentType.TextureType.NormalMap}}}),
            new TextureMatPropInfo("Ambient_Occlusion1", "Ambient_Occlusion1", PropertyId.Empty, new LinkPropertyMetadata { Name="Ambient_Occlusion1",Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType{Usage = TextureContentType.TextureType.MainColor}}}),
            new TextureMatPropInfo("Ambient_Occlusion2", "Ambient_Occlusion2", PropertyId.Empty, new LinkPropertyMetadata { Name="Ambient_Occlusion2",Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType{Usage = TextureContentType.TextureType.MainColor}}}),
            new TextureMatPropInfo("Mask", "Mask", PropertyId.Empty, new LinkPropertyMetadata { Name="Mask",Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType{Usage = TextureContentType.TextureType.MainColor}}}),
            new TextureMatPropInfo("AO", "AO", PropertyId.Empty, new LinkPropertyMetadata { Name="AO",Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType{Usage = TextureContentType.TextureType.MainColor}}}),
            new TextureMatPropInfo("unity_Lightmaps", "unity_Lightmaps", PropertyId.Empty, new LinkPropertyMetadata { Name="unity_Lightmaps",Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType{Usage = TextureContentType.TextureType.MainColor}}}),
            new TextureMatPropInfo("unity_LightmapsInd", "unity_LightmapsInd", PropertyId.Empty, new LinkPropertyMetadata { Name="unity_LightmapsInd",Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType{Usage = TextureContentType.TextureType.MainColor}}}),
            new TextureMatPropInfo("unity_ShadowMasks", "unity_ShadowMasks", PropertyId.Empty, new LinkPropertyMetadata { Name="unity_ShadowMasks",Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType{Usage = TextureContentType.TextureType.MainColor}}}),
        };
            
        UvPropAndShaderKeys = new List<VectorMatPropInfo>
        {
        };
            
        // Tiling is the only scalar, with a default of 1.0. Setting UiRangeMin, UiRangeMax and
        // UiIncrement to null means this description gives no editing range or step.
        ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>
        {
            new ScalarMatPropInfo("Tiling", "Tiling", 1.0000000000, new ScalarPropertyMetadata { Name="Tiling",Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { UiRangeMin = null, UiRangeMax = null, UiIncrement = null }}),
        };
            
        BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>
        {
        };
            
        KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>
        {
        };
            
        CustomPropAndShaderKeys = new List<CustomMatPropInfo>
        {
        };
    }
        
    /// <summary>
    /// currKeywords is never read, so the result is the Geometry queue value for any input,
    /// including null or an empty array.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return (int)RenderQueue.Geometry;
    }
    /// <summary>
    /// The empty body touches nothing on gma and throws nothing, so it needs no particular order
    /// relative to the other members.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma) { }
}
