/*
 * Describes one shader graph's material properties through the IShaderDescription interface. The
 * constructor fills eight getter-only lists, and each entry pairs a display name with a shader
 * property name, a default value and editing metadata that sets the category, the texture usage or
 * the slider range. Only the color, texture and scalar lists hold entries; the vector, UV,
 * boolean, keyword and custom lists are created empty rather than left null. The render order is
 * fixed and keyword upgrading does nothing, so the lists are the only state an instance carries.
 */
using System.Collections.Generic;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using UnityEngine;
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Holo.HoloComponents;

public class PBR_BaseTileable_OcclusionDetailShaderDescription : IShaderDescription
{
    /// <summary>
    /// Returns 2000 for every keyword array, including null or empty, because the argument is never
    /// read.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords) => 2000;
    /// <summary>
    /// Has an empty body, so the component passed in is left unchanged.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma) {}
    /// <summary>
    /// Static, so the graph path can be read without an instance; Key returns this same string.
    /// </summary>
    public static string ShaderGraph_Name            => "Shader Graphs/PBR_BaseTileable_OcclusionDetail";
    public string        Key                         => ShaderGraph_Name;


    /// <summary>
    /// Each list property has only a getter, so the constructor is the only place the list
    /// reference is set, though the list contents can still be changed by anyone holding it.
    /// </summary>
    public List<ColorMatPropInfo>   ColorPropAndShaderKeys   { get; }
    public List<VectorMatPropInfo>  VectorPropAndShaderKeys  { get; }
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
    public List<VectorMatPropInfo>  UvPropAndShaderKeys      { get; }
    public List<ScalarMatPropInfo>  ScalarPropAndShaderKeys  { get; }
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
    public List<CustomMatPropInfo>  CustomPropAndShaderKeys  { get; }

    /// <summary>
    /// Builds every list once per instance; two instances get separate list objects with equal
    /// contents.
    /// </summary>
    public PBR_BaseTileable_OcclusionDetailShaderDescription()
    {
        // Both colors default to (0,0,0,0), so alpha starts at zero; the metadata marks alpha as
        // editable and HDR values as not allowed.
        ColorPropAndShaderKeys =  new List<ColorMatPropInfo>()
        {
            new ColorMatPropInfo("MainColor","_MainColor", new Color4F(0f,0f,0f,0f),new ColorPropertyMetadata{Name="MainColor",Category=WellKnownPropertyCategories.Material,Edit = new ColorEditingMetadata{AllowHdr=false,UsesAlpha=true}}),
            new ColorMatPropInfo("DetailColor","_DetailColor", new Color4F(0f,0f,0f,0f),new ColorPropertyMetadata{Name="DetailColor",Category=WellKnownPropertyCategories.Material,Edit = new ColorEditingMetadata{AllowHdr=false,UsesAlpha=true}}),
        };
        // Left empty but not null, so callers can enumerate it and get no items.
        VectorPropAndShaderKeys =  new List<VectorMatPropInfo>()
        {
        };
        // Each texture defaults to PropertyId.Empty, and its Usage sets which texture kind the
        // editor asks for: Normal2D for the normal map, R for the one bound to _MSAOTex, and D2
        // for the rest. The three unity_ entries reuse one string as both display name and shader
        // name.
        TexturePropAndShaderKeys =  new List<TextureMatPropInfo>()
        {
            new TextureMatPropInfo("Main Tex","_MainTex", PropertyId.Empty,new LinkPropertyMetadata{Name="Main Tex",Category=WellKnownPropertyCategories.Material,Edit = new LinkEditingMetadata{ContentType = new TextureContentType(){Usage = TextureContentType.TextureType.D2}}}),
            new TextureMatPropInfo("Normal Tex","_NormalTex", PropertyId.Empty,new LinkPropertyMetadata{Name="Normal Tex",Category=WellKnownPropertyCategories.Material,Edit = new LinkEditingMetadata{ContentType = new TextureContentType(){Usage = TextureContentType.TextureType.Normal2D}}}),
            new TextureMatPropInfo("Metallic Tex","_MSAOTex", PropertyId.Empty,new LinkPropertyMetadata{Name="Metallic Tex",Category=WellKnownPropertyCategories.Material,Edit = new LinkEditingMetadata{ContentType = new TextureContentType(){Usage = TextureContentType.TextureType.R}}}),
            new TextureMatPropInfo("DetailMask","_DetailMask", PropertyId.Empty,new LinkPropertyMetadata{Name="DetailMask",Category=WellKnownPropertyCategories.Material,Edit = new LinkEditingMetadata{ContentType = new TextureContentType(){Usage = TextureContentType.TextureType.D2}}}),
            new TextureMatPropInfo("DetailTexture","_DetailTexture", PropertyId.Empty,new LinkPropertyMetadata{Name="DetailTexture",Category=WellKnownPropertyCategories.Material,Edit = new LinkEditingMetadata{ContentType = new TextureContentType(){Usage = TextureContentType.TextureType.D2}}}),
            new TextureMatPropInfo("unity_Lightmaps","unity_Lightmaps", PropertyId.Empty,new LinkPropertyMetadata{Name="unity_Lightmaps",Category=WellKnownPropertyCategories.Material,Edit = new LinkEditingMetadata{ContentType = new TextureContentType(){Usage = TextureContentType.TextureType.D2}}}),
            new TextureMatPropInfo("unity_LightmapsInd","unity_LightmapsInd", PropertyId.Empty,new LinkPropertyMetadata{Name="unity_LightmapsInd",Category=WellKnownPropertyCategories.Material,Edit = new LinkEditingMetadata{ContentType = new TextureContentType(){Usage = TextureContentType.TextureType.D2}}}),
            new TextureMatPropInfo("unity_ShadowMasks","unity_ShadowMasks", PropertyId.Empty,new LinkPropertyMetadata{Name="unity_ShadowMasks",Category=WellKnownPropertyCategories.Material,Edit = new LinkEditingMetadata{ContentType = new TextureContentType(){Usage = TextureContentType.TextureType.D2}}}),
        };
        // An empty UV list means this description declares no UV transform properties.
        UvPropAndShaderKeys =  new List<VectorMatPropInfo>()
        {
        };
        // Base Tiling defaults to 1.0 and has null range and increment, so no UI limits come from
        // here; the other three are set to a 0 to 1 range, with Smoothness starting at 0.5 and the
        // rest at 1.0.
        ScalarPropAndShaderKeys =  new List<ScalarMatPropInfo>()
        {
            new ScalarMatPropInfo("Base Tiling","_BaseTiling", 1.0,new ScalarPropertyMetadata{Name="Base Tiling",Category=WellKnownPropertyCategories.Material,Edit = new ScalarEditingMetadata{ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic,UiRangeMin = null,UiRangeMax = null,UiIncrement = null}}),
            new ScalarMatPropInfo("NormalStrength","NormalStrength", 1.0,new ScalarPropertyMetadata{Name="NormalStrength",Category=WellKnownPropertyCategories.Material,Edit = new ScalarEditingMetadata{ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic,UiRangeMin = 0f,UiRangeMax = 1f,UiIncrement = null}}),
            new ScalarMatPropInfo("Smoothness","_Smoothness", 0.5,new ScalarPropertyMetadata{Name="Smoothness",Category=WellKnownPropertyCategories.Material,Edit = new ScalarEditingMetadata{ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic,UiRangeMin = 0f,UiRangeMax = 1f,UiIncrement = null}}),
            new ScalarMatPropInfo("Occlusion Strength","_OcclusionStrength", 1.0,new ScalarPropertyMetadata{Name="Occlusion Strength",Category=WellKnownPropertyCategories.Material,Edit = new ScalarEditingMetadata{ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic,UiRangeMin = 0f,UiRangeMax = 1f,UiIncrement = null}}),
        };
        // Left empty, so the description declares no boolean toggles.
        BooleanPropAndShaderKeys =  new List<BooleanMatPropInfo>()
        {
        };
        // An empty keyword list means no shader keywords are bound to properties here.
        KeywordPropAndShaderKeys =  new List<KeywordMatPropInfo>()
        {
        };
        // Left empty, so there are no custom property entries to process.
        CustomPropAndShaderKeys =  new List<CustomMatPropInfo>()
        {
        };
    }
}
