/*
 * Describes one shader graph as a fixed set of material properties: a render order, a lookup key
 * taken from the graph's name, and typed tables. Each table entry pairs a property key with a
 * shader key, a default value and editor metadata. Nothing here reads outside state, and every
 * member returns data built from literals, so callers may query members in any order. The tables
 * are filled once per instance by property initializers, and five of them (color, UV, boolean,
 * keyword, custom) are empty. Keyword input is accepted but ignored, and the old-keyword upgrade
 * hook does nothing.
 */
using System;
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Holo.HoloComponents;
using System.Text.Json;
using VectorEditingMetadata = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata;

/// <summary>
/// Each get-only list property is initialized when an instance is constructed, so two instances
/// hold separate lists. The returned List objects stay open to Add or Remove by whoever holds them.
/// The vector table holds two color entries whose defaults have a zero fourth component. The
/// texture table holds ten entries, each defaulting to PropertyId.Empty. The scalar table holds
/// twenty-nine entries: five are marked Percent with a 0.0 to 1.0 UI range, and the rest are Raw
/// with no range set. Every entry passes the same string as both keys and as the metadata Name, so
/// renaming a property means editing all three strings together.
/// </summary>
public class VertexDisplacementShader_regularFresnelShaderDescription : IShaderDescription
{
    /// <summary>
    /// The currKeywords array is never read, so the result does not depend on it. Passing null, an
    /// empty array or any set of keywords returns the same value. This matches
    /// KeywordPropAndShaderKeys being empty: the description declares no keywords that could shift
    /// the order. Because the parameter is not dereferenced, a null argument cannot throw here.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
         // The value is a literal with no adjustment afterward, so every material using this
         // description is given the same order. Editing this one number changes the order for all
         // of them at once. For example, setting it to 2450 would make CalculateRenderOrder return
         // 2450 for any keyword array, null included.
         int baseOrder = 3000; //Transparent
         // Returned as is. No keyword and no default from the property tables below feeds into it,
         // so the tables and the render order can be changed independently.
         return baseOrder;
    }

    /// <summary>
    /// Static and expression-bodied, so the same string is produced on each access and can be read
    /// without creating an instance. The string includes a folder-style prefix separated by a
    /// slash, and the whole text, prefix included, is what Key returns.
    /// </summary>
    public static string ShaderGraph_Name => "Shader Graphs/VertexDisplacementShader_regularFresnel";
    /// <summary>
    /// Forwards to the static name instead of repeating the literal, so the instance key and the
    /// static name can never differ. Renaming the graph string in one place updates both.
    /// </summary>
    public string Key => ShaderGraph_Name;//Needs to be unique amongst all import descriptions

    //Mappings of color material property keys to their associated shader keys
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>
    {
    };

    //Mappings of vector(Float3) material property keys to their associated shader keys
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
    {
        new VectorMatPropInfo(
            "TintColor",
            "TintColor",
            new Float4(0.500f, 0.500f, 0.500f, 0.000f),
            new VectorPropertyMetadata
            {
                Name= "TintColor",
                Category = WellKnownPropertyCategories.Material,
                Edit = new VectorEditingMetadata{Usage = VectorEditingMetadata.Types.VectorInterpretationEnum.Color}
            }),
        new VectorMatPropInfo(
            "EmissionColor",
            "EmissionColor",
            new Float4(1.000f, 0.000f, 0.000f, 0.000f),
            new VectorPropertyMetadata
            {
                Name= "EmissionColor",
                Category = WellKnownPropertyCategories.Material,
                Edit = new VectorEditingMetadata{Usage = VectorEditingMetadata.Types.VectorInterpretationEnum.Color}
            }),
    };

    //Mappings of link(textures / render textures / shadergraphs / styles + etc.) material property keys to their associated shader keys
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>
    {
        new TextureMatPropInfo(
            "BaseTexture",
            "BaseTexture",
            PropertyId.Empty,
            new LinkPropertyMetadata
            {
                Name= "BaseTexture",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata{ContentType = new TextureContentType{Usage = TextureContentType.TextureType.Albedo_BaseColor}}
            }),
        new TextureMatPropInfo(
            "MetalicTexture",
            "MetalicTexture",
            PropertyId.Empty,
            new LinkPropertyMetadata
            {
                Name= "MetalicTexture",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata{ContentType = new TextureContentType{Usage = TextureContentType.TextureType.MetallicSmoothness}}
            }),
        new TextureMatPropInfo(
            "NormalTexture",
            "NormalTexture",
            PropertyId.Empty,
            new LinkPropertyMetadata
            {
                Name= "NormalTexture",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata{ContentType = new TextureContentType{Usage = TextureContentType.TextureType.Normal}}
            }),
        new TextureMatPropInfo(
            "AOTexture",
            "AOTexture",
            PropertyId.Empty,
            new LinkPropertyMetadata
            {
                Name= "AOTexture",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata{ContentType = new TextureContentType{Usage = TextureContentType.TextureType.Albedo_BaseColor}}
            }),
        new TextureMatPropInfo(
            "DistortionTexture",
            "DistortionTexture",
            PropertyId.Empty,
            new LinkPropertyMetadata
            {
                Name= "DistortionTexture",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata{ContentType = new TextureContentType{Usage = TextureContentType.TextureType.Albedo_BaseColor}}
            }),
        new TextureMatPropInfo(
            "ErosionTexture",
            "ErosionTexture",
            PropertyId.Empty,
            new LinkPropertyMetadata
            {
                Name= "ErosionTexture",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata{ContentType = new TextureContentType{Usage = TextureContentType.TextureType.Albedo_BaseColor}}
            }),
        new TextureMatPropInfo(
            "OpacityMask",
            "OpacityMask",
            PropertyId.Empty,
            new LinkPropertyMetadata
            {
                Name= "OpacityMask",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata{ContentType = new TextureContentType{Usage = TextureContentType.TextureType.MetallicGlossMap}}
            }),
        new TextureMatPropInfo(
            "unity_Lightmaps",
            "unity_Lightmaps",
            PropertyId.Empty,
            new LinkPropertyMetadata
            {
                Name= "unity_Lightmaps",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata{ContentType = new TextureContentType{Usage = TextureContentType.TextureType.Albedo_BaseColor}}
            }),
        new TextureMatPropInfo(
            "unity_LightmapsInd",
            "unity_LightmapsInd",
            PropertyId.Empty,
            new LinkPropertyMetadata
            {
                Name= "unity_LightmapsInd",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata{ContentType = new TextureContentType{Usage = TextureContentType.TextureType.Albedo_BaseColor}}
            }),
        new TextureMatPropInfo(
            "unity_ShadowMasks",
            "unity_ShadowMasks",
            PropertyId.Empty,
            new LinkPropertyMetadata
            {
                Name= "unity_ShadowMasks",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata{ContentType = new TextureContentType{Usage = TextureContentType.TextureType.Albedo_BaseColor}}
            }),
    };

    //Mappings of the UVs to their material property keys and Shader keys
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
    {
    };

    //Mappings of Factor material property keys to their associated shader keys
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>
    {
        new ScalarMatPropInfo(
            "TintIntensity",
            "TintIntensity",
            1.000,
            new ScalarPropertyMetadata{
                Name= "TintIntensity",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Percent,
                    UiRangeMin = 0.0,
                    UiRangeMax = 1.0,
                }
            }),
        new ScalarMatPropInfo(
            "BaseTextureTiling_X",
            "BaseTextureTiling_X",
            1.000,
            new ScalarPropertyMetadata{
                Name= "BaseTextureTiling_X",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                }
            }),
        new ScalarMatPropInfo(
            "BaseTextureTiling_Y",
            "BaseTextureTiling_Y",
            1.000,
            new ScalarPropertyMetadata{
                Name= "BaseTextureTiling_Y",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                }
            }),
        new ScalarMatPropInfo(
            "BaseTextureSpeed_X",
            "BaseTextureSpeed_X",
            0.000,
            new ScalarPropertyMetadata{
                Name= "BaseTextureSpeed_X",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                }
            }),
        new ScalarMatPropInfo(
            "BaseTextureSpeed_Y",
            "BaseTextureSpeed_Y",
            0.000,
            new ScalarPropertyMetadata{
                Name= "BaseTextureSpeed_Y",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                }
            }),
        new ScalarMatPropInfo(
            "MetalicIntensity",
            "MetalicIntensity",
            1.000,
            new ScalarPropertyMetadata{
                Name= "MetalicIntensity",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Percent,
                    UiRangeMin = 0.0,
                    UiRangeMax = 1.0,
                }
            }),
        new ScalarMatPropInfo(
            "NormalIntensity",
            "NormalIntensity",
            1.000,
            new ScalarPropertyMetadata{
                Name= "NormalIntensity",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Percent,
                    UiRangeMin = 0.0,
                    UiRangeMax = 1.0,
                }
            }),
        new ScalarMatPropInfo(
            "AOIntensity",
            "AOIntensity",
            0.000,
            new ScalarPropertyMetadata{
                Name= "AOIntensity",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Percent,
                    UiRangeMin = 0.0,
                    UiRangeMax = 1.0,
                }
            }),
        new ScalarMatPropInfo(
            "EmissionIntensity",
            "EmissionIntensity",
            1.000,
            new ScalarPropertyMetadata{
                Name= "EmissionIntensity",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                }
            }),
        new ScalarMatPropInfo(
            "EmissionColorIntensity",
            "EmissionColorIntensity",
            1.000,
            new ScalarPropertyMetadata{
                Name= "EmissionColorIntensity",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Percent,
                    UiRangeMin = 0.0,
                    UiRangeMax = 1.0,
                }
            }),
        new ScalarMatPropInfo(
            "FresnelIntensity",
            "FresnelIntensity",
            1.000,
            new ScalarPropertyMetadata{
                Name= "FresnelIntensity",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                }
            }),
        new ScalarMatPropInfo(
            "FresnelHardness",
            "FresnelHardness",
            1.000,
            new ScalarPropertyMetadata{
                Name= "FresnelHardness",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                }
            }),
        new ScalarMatPropInfo(
            "ErosionTiling_X",
            "ErosionTiling_X",
            0.000,
            new ScalarPropertyMetadata{
                Name= "ErosionTiling_X",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                }
            }),
        new ScalarMatPropInfo(
            "ErosionTiling_Y",
            "ErosionTiling_Y",
            0.000,
            new ScalarPropertyMetadata{
                Name= "ErosionTiling_Y",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                }
            }),
        new ScalarMatPropInfo(
            "ErosionSpeed_X",
            "ErosionSpeed_X",
            0.000,
            new ScalarPropertyMetadata{
                Name= "ErosionSpeed_X",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                }
            }),
        new ScalarMatPropInfo(
            "ErosionSpeed_Y",
            "ErosionSpeed_Y",
            0.000,
            new ScalarPropertyMetadata{
                Name= "ErosionSpeed_Y",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                }
            }),
        new ScalarMatPropInfo(
            "OpacityMaskTiling_X",
            "OpacityMaskTiling_X",
            0.000,
            new ScalarPropertyMetadata{
                Name= "OpacityMaskTiling_X",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                }
            }),
        new ScalarMatPropInfo(
            "OpacityMaskTiling_Y",
            "OpacityMaskTiling_Y",
            0.000,
            new ScalarPropertyMetadata{
                Name= "OpacityMaskTiling_Y",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                }
            }),
        new ScalarMatPropInfo(
            "OpacityMaskSpeed_X",
            "OpacityMaskSpeed_X",
            0.000,
            new ScalarPropertyMetadata{
                Name= "OpacityMaskSpeed_X",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                }
            }),
        new ScalarMatPropInfo(
            "OpacityMaskSpeed_Y",
            "OpacityMaskSpeed_Y",
            0.000,
            new ScalarPropertyMetadata{
                Name= "OpacityMaskSpeed_Y",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                }
            }),
        new ScalarMatPropInfo(
            "WaveSpeed_Z",
            "WaveSpeed_Z",
            1.000,
            new ScalarPropertyMetadata{
                Name= "WaveSpeed_Z",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                }
            }),
        new ScalarMatPropInfo(
            "WaveStrength_Z",
            "WaveStrength_Z",
            0.200,
            new ScalarPropertyMetadata{
                Name= "WaveStrength_Z",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                }
            }),
        new ScalarMatPropInfo(
            "WaveFrenquency_Z",
            "WaveFrenquency_Z",
            2.000,
            new ScalarPropertyMetadata{
                Name= "WaveFrenquency_Z",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                }
            }),
        new ScalarMatPropInfo(
            "WaveSpeed_Y",
            "WaveSpeed_Y",
            1.000,
            new ScalarPropertyMetadata{
                Name= "WaveSpeed_Y",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                }
            }),
        new ScalarMatPropInfo(
            "WaveStrength_Y",
            "WaveStrength_Y",
            0.200,
            new ScalarPropertyMetadata{
                Name= "WaveStrength_Y",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                }
            }),
        new ScalarMatPropInfo(
            "WaveFrenquency_Y",
            "WaveFrenquency_Y",
            2.000,
            new ScalarPropertyMetadata{
                Name= "WaveFrenquency_Y",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                }
            }),
        new ScalarMatPropInfo(
            "WaveFrequency_X",
            "WaveFrequency_X",
            0.000,
            new ScalarPropertyMetadata{
                Name= "WaveFrequency_X",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                }
            }),
        new ScalarMatPropInfo(
            "WaveSpeed_X",
            "WaveSpeed_X",
            0.000,
            new ScalarPropertyMetadata{
                Name= "WaveSpeed_X",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                }
            }),
        new ScalarMatPropInfo(
            "WaveStrength_X",
            "WaveStrength_X",
            0.000,
            new ScalarPropertyMetadata{
                Name= "WaveStrength_X",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                }
            }),

    };

    //Mappings of the Boolean material property keys to their associated shader keys - in terms of shader graph we pass this on as a float (could be 0 or 1)
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo>
    {
    };

    //Mappings of Keywords to material property keys to shader keys - in terms of shader graph we pass this on as a float (could be any defined range of float values)
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo>
    {
    };

    //Use this list to set extra data on materials - useful when a shader wants data passed in that does not fit in the above lists. 
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo>
    {
    };

    /// <summary>
    /// The body is empty, so the component argument is never read. A call, even with null, leaves
    /// the component unchanged and cannot throw from here. With KeywordPropAndShaderKeys also
    /// empty, this description defines no keyword handling at all. Any keyword translation from
    /// older materials would need to write into the passed component inside this method.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
        
    }
}
