/*
 * Describes one shader graph's material properties to the host through IShaderDescription: a fixed
 * key, a render order and an upgrade hook, then one list per property kind. Each entry pairs a
 * property name with itself, gives a default value and attaches editor metadata with the Material
 * category, an interpretation and sometimes a UI range. The tables are only vectors, textures and
 * scalars; the color, UV, boolean, keyword and custom lists are empty. Nothing is computed or
 * changed after construction, so no call order is needed.
 */
using System.Collections.Generic;
using Velletra.Holo.HoloComponents;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Base.Math;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using VectorEditingMetadata = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata;

/// <summary>
/// Holds data only. Each instance builds its own lists through property initializers, so two
/// instances never share a list. The getters hand out the live mutable List, though, so a caller
/// that adds or removes entries changes what this instance reports from then on.
/// </summary>
public class VertexDisplacementShader_invertedFresnelShaderDescription : IShaderDescription
{
    /// <summary>
    /// Never reads currKeywords, so any array, whether empty, null or full of keywords, yields the
    /// same order. Turning keywords on or off never moves a material that uses this description.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        // A constant shared by every material on this description, so editing it reorders all of
        // them together.
        return 3000;
    }
    /// <summary>
    /// Empty body: the component passed in is left untouched and no old keywords are rewritten.
    /// Because gma is never read, a null argument causes no fault here.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma) { }

    /// <summary>
    /// Static so the name can be read without an instance. Key forwards this same literal, so
    /// editing the string changes the key every instance reports.
    /// </summary>
    public static string ShaderGraph_Name { get { return "Shader Graphs/VertexDisplacementShader_invertedFresnel"; } }

    /// <summary>
    /// The expression body reruns the static getter on each access, but that getter always returns
    /// the same literal. The value is therefore stable across calls and instances.
    /// </summary>
    public string Key => ShaderGraph_Name;

    /// <summary>
    /// Empty: no entry is declared as a color. The two color-named properties, TintColor and
    /// EmissionColor, are declared as vectors in the next list instead.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new();
    /// <summary>
    /// Two vector entries, both NORMAL interpretation in the Material category. TintColor defaults
    /// to (0.5, 0.5, 0.5, 0) and EmissionColor to (1, 0, 0, 0), so both have a fourth component of
    /// zero. Each name appears three times: the two constructor strings and the metadata Name. A
    /// rename has to change all three to keep the entry consistent.
    /// </summary>
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new() { { new VectorMatPropInfo("TintColor", "TintColor", new Float4(0.5f, 0.5f, 0.5f, 0f), new VectorPropertyMetadata
															{
																Name = "TintColor",
																Category = WellKnownPropertyCategories.Material,
																Edit = new VectorEditingMetadata { Usage = VectorEditingMetadata.Types.VectorInterpretationEnum.VectorEditingMetadata_VectorInterpretation_NORMAL }
															}) } , { new VectorMatPropInfo("EmissionColor", "EmissionColor", new Float4(1f, 0f, 0f, 0f), new VectorPropertyMetadata
															{
																Name = "EmissionColor",
																Category = WellKnownPropertyCategories.Material,
																Edit = new VectorEditingMetadata { Usage = VectorEditingMetadata.Types.VectorInterpretationEnum.VectorEditingMetadata_VectorInterpretation_NORMAL }
															  }) }};
    /// <summary>
    /// Ten texture slots, each defaulting to PropertyId.Empty, so no texture is linked until one is
    /// assigned. The usage type differs per slot: GREY for MetalicTexture, NORMAL for
    /// NormalTexture, BLUE for OpacityMask and DEFAULT for the other seven. The three unity_ slots
    /// are declared like the rest, in the Material category, so they are editable alongside the
    /// others. As with the vectors, each name is written three times per entry and those copies
    /// must stay equal.
    /// </summary>
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new() { { new TextureMatPropInfo("BaseTexture", "BaseTexture", Velletra.Comm.Prop.PropertyId.Empty, new LinkPropertyMetadata
															{
																Name = "BaseTexture",
																Category = WellKnownPropertyCategories.Material,
																Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.TextureContentType_TextureType_DEFAULT } }
															  }) } , { new TextureMatPropInfo("MetalicTexture", "MetalicTexture", Velletra.Comm.Prop.PropertyId.Empty, new LinkPropertyMetadata
															{
																Name = "MetalicTexture",
																Category = WellKnownPropertyCategories.Material,
																Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.TextureContentType_TextureType_GREY } }
															  }) } , { new TextureMatPropInfo("NormalTexture", "NormalTexture", Velletra.Comm.Prop.PropertyId.Empty, new LinkPropertyMetadata
															{
																Name = "NormalTexture",
																Category = WellKnownPropertyCategories.Material,
																Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.TextureContentType_TextureType_NORMAL } }
															  }) } , { new TextureMatPropInfo("AOTexture", "AOTexture", Velletra.Comm.Prop.PropertyId.Empty, new LinkPropertyMetadata
															{
																Name = "AOTexture",
																Category = WellKnownPropertyCategories.Material,
																Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.TextureContentType_TextureType_DEFAULT } }
															  }) } , { new TextureMatPropInfo("DistortionTexture", "DistortionTexture", Velletra.Comm.Prop.PropertyId.Empty, new LinkPropertyMetadata
															{
																Name = "DistortionTexture",
																Category = WellKnownPropertyCategories.Material,
																Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.TextureContentType_TextureType_DEFAULT } }
															  }) } , { new TextureMatPropInfo("ErosionTexture", "ErosionTexture", Velletra.Comm.Prop.PropertyId.Empty, new LinkPropertyMetadata
															{
																Name = "ErosionTexture",
																Category = WellKnownPropertyCategories.Material,
																Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.TextureContentType_TextureType_DEFAULT } }
															  }) } , { new TextureMatPropInfo("OpacityMask", "OpacityMask", Velletra.Comm.Prop.PropertyId.Empty, new LinkPropertyMetadata
															{
																Name = "OpacityMask",
																Category = WellKnownPropertyCategories.Material,
																Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.TextureContentType_TextureType_BLUE } }
															  }) } , { new TextureMatPropInfo("unity_Lightmaps", "unity_Lightmaps", Velletra.Comm.Prop.PropertyId.Empty, new LinkPropertyMetadata
															{
																Name = "unity_Lightmaps",
																Category = WellKnownPropertyCategories.Material,
																Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.TextureContentType_TextureType_DEFAULT } }
															  }) } , { new TextureMatPropInfo("unity_LightmapsInd", "unity_LightmapsInd", Velletra.Comm.Prop.PropertyId.Empty, new LinkPropertyMetadata
															{
																Name = "unity_LightmapsInd",
																Category = WellKnownPropertyCategories.Material,
																Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.TextureContentType_TextureType_DEFAULT } }
															  }) } , { new TextureMatPropInfo("unity_ShadowMasks", "unity_ShadowMasks", Velletra.Comm.Prop.PropertyId.Empty, new LinkPropertyMetadata
															{
																Name = "unity_ShadowMasks",
																Category = WellKnownPropertyCategories.Material,
																Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.TextureContentType_TextureType_DEFAULT } }
															  }) } };
    /// <summary>
    /// Empty: no UV properties are exposed. Tiling and scrolling values appear as separate per-axis
    /// scalars in the scalar list instead of as UV vectors.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new() { };
    /// <summary>
    /// Twenty-nine scalar entries, all NORMAL interpretation in the Material category. Only five
    /// carry a UI range of 0 to 1: TintIntensity, MetalicIntensity, NormalIntensity, AOIntensity
    /// and EmissionColorIntensity; the rest leave UiRangeMin and UiRangeMax unset. Defaults differ
    /// by group. BaseTexture tiling starts at 1 on both axes, while ErosionTiling and
    /// OpacityMaskTiling start at 0. Every texture speed starts at 0 and AOIntensity starts at 0.
    /// For the wave entries, the Y and Z axes start with speed 1, frequency 2 and strength
    /// 0.2000000029802322, while all three X-axis wave entries start at 0. Each name again appears
    /// three times per entry and all copies must be changed together.
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new() { { new ScalarMatPropInfo("TintIntensity", "TintIntensity", 1d, new ScalarPropertyMetadata { Name = "TintIntensity", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.ScalarInterpretationNormal, UiRangeMin = 0d, UiRangeMax = 1d } }) } , { new ScalarMatPropInfo("BaseTextureTiling_X", "BaseTextureTiling_X", 1d, new ScalarPropertyMetadata { Name = "BaseTextureTiling_X", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.ScalarInterpretationNormal } }) } , { new ScalarMatPropInfo("BaseTextureTiling_Y", "BaseTextureTiling_Y", 1d, new ScalarPropertyMetadata { Name = "BaseTextureTiling_Y", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.ScalarInterpretationNormal } }) } , { new ScalarMatPropInfo("BaseTextureSpeed_X", "BaseTextureSpeed_X", 0d, new ScalarPropertyMetadata { Name = "BaseTextureSpeed_X", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.ScalarInterpretationNormal } }) } , { new ScalarMatPropInfo("BaseTextureSpeed_Y", "BaseTextureSpeed_Y", 0d, new ScalarPropertyMetadata { Name = "BaseTextureSpeed_Y", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.ScalarInterpretationNormal } }) } , { new ScalarMatPropInfo("MetalicIntensity", "MetalicIntensity", 1d, new ScalarPropertyMetadata { Name = "MetalicIntensity", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.ScalarInterpretationNormal, UiRangeMin = 0d, UiRangeMax = 1d } }) } , { new ScalarMatPropInfo("NormalIntensity", "NormalIntensity", 1d, new ScalarPropertyMetadata { Name = "NormalIntensity", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.ScalarInterpretationNormal, UiRangeMin = 0d, UiRangeMax = 1d } }) } , { new ScalarMatPropInfo("AOIntensity", "AOIntensity", 0d, new ScalarPropertyMetadata { Name = "AOIntensity", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.ScalarInterpretationNormal, UiRangeMin = 0d, UiRangeMax = 1d } }) } , { new ScalarMatPropInfo("EmissionIntensity", "EmissionIntensity", 1d, new ScalarPropertyMetadata { Name = "EmissionIntensity", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.ScalarInterpretationNormal } }) } , { new ScalarMatPropInfo("EmissionColorIntensity", "EmissionColorIntensity", 1d, new ScalarPropertyMetadata { Name = "EmissionColorIntensity", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.ScalarInterpretationNormal, UiRangeMin = 0d, UiRangeMax = 1d } }) } , { new ScalarMatPropInfo("FresnelIntensity", "FresnelIntensity", 1d, new ScalarPropertyMetadata { Name = "FresnelIntensity", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.ScalarInterpretationNormal } }) } , { new ScalarMatPropInfo("FresnelHardness", "FresnelHardness", 1d, new ScalarPropertyMetadata { Name = "FresnelHardness", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.ScalarInterpretationNormal } }) } , { new ScalarMatPropInfo("ErosionTiling_X", "ErosionTiling_X", 0d, new ScalarPropertyMetadata { Name = "ErosionTiling_X", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.ScalarInterpretationNormal } }) } , { new ScalarMatPropInfo("ErosionTiling_Y", "ErosionTiling_Y", 0d, new ScalarPropertyMetadata { Name = "ErosionTiling_Y", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.ScalarInterpretationNormal } }) } , { new ScalarMatPropInfo("ErosionSpeed_X", "ErosionSpeed_X", 0d, new ScalarPropertyMetadata { Name = "ErosionSpeed_X", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.ScalarInterpretationNormal } }) } , { new ScalarMatPropInfo("ErosionSpeed_Y", "ErosionSpeed_Y", 0d, new ScalarPropertyMetadata { Name = "ErosionSpeed_Y", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.ScalarInterpretationNormal } }) } , { new ScalarMatPropInfo("OpacityMaskTiling_X", "OpacityMaskTiling_X", 0d, new ScalarPropertyMetadata { Name = "OpacityMaskTiling_X", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.ScalarInterpretationNormal } }) } , { new ScalarMatPropInfo("OpacityMaskTiling_Y", "OpacityMaskTiling_Y", 0d, new ScalarPropertyMetadata { Name = "OpacityMaskTiling_Y", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.ScalarInterpretationNormal } }) } , { new ScalarMatPropInfo("OpacityMaskSpeed_X", "OpacityMaskSpeed_X", 0d, new ScalarPropertyMetadata { Name = "OpacityMaskSpeed_X", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.ScalarInterpretationNormal } }) } , { new ScalarMatPropInfo("OpacityMaskSpeed_Y", "OpacityMaskSpeed_Y", 0d, new ScalarPropertyMetadata { Name = "OpacityMaskSpeed_Y", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.ScalarInterpretationNormal } }) } , { new ScalarMatPropInfo("WaveSpeed_Z", "WaveSpeed_Z", 1d, new ScalarPropertyMetadata { Name = "WaveSpeed_Z", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.ScalarInterpretationNormal } }) } , { new ScalarMatPropInfo("WaveStrength_Z", "WaveStrength_Z", 0.2000000029802322d, new ScalarPropertyMetadata { Name = "WaveStrength_Z", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.ScalarInterpretationNormal } }) } , { new ScalarMatPropInfo("WaveFrenquency_Z", "WaveFrenquency_Z", 2d, new ScalarPropertyMetadata { Name = "WaveFrenquency_Z", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.ScalarInterpretationNormal } }) } , { new ScalarMatPropInfo("WaveSpeed_Y", "WaveSpeed_Y", 1d, new ScalarPropertyMetadata { Name = "WaveSpeed_Y", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.ScalarInterpretationNormal } }) } , { new ScalarMatPropInfo("WaveStrength_Y", "WaveStrength_Y", 0.2000000029802322d, new ScalarPropertyMetadata { Name = "WaveStrength_Y", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.ScalarInterpretationNormal } }) } , { new ScalarMatPropInfo("WaveFrenquency_Y", "WaveFrenquency_Y", 2d, new ScalarPropertyMetadata { Name = "WaveFrenquency_Y", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.ScalarInterpretationNormal } }) } , { new ScalarMatPropInfo("WaveFrequency_X", "WaveFrequency_X", 0d, new ScalarPropertyMetadata { Name = "WaveFrequency_X", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.ScalarInterpretationNormal } }) } , { new ScalarMatPropInfo("WaveSpeed_X", "WaveSpeed_X", 0d, new ScalarPropertyMetadata { Name = "WaveSpeed_X", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.ScalarInterpretationNormal } }) } , { new ScalarMatPropInfo("WaveStrength_X", "WaveStrength_X", 0d, new ScalarPropertyMetadata { Name = "WaveStrength_X", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.ScalarInterpretationNormal } }) } };
    /// <summary>
    /// Empty: no boolean properties are exposed.
    /// </summary>
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new() { };
    /// <summary>
    /// Empty: no keyword properties are declared. CalculateRenderOrder also ignores its keyword
    /// array, so keyword state has no effect on anything this class reports.
    /// </summary>
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new() { };
    /// <summary>
    /// Empty: no custom properties are exposed, so every value this description offers comes from
    /// the vector, texture and scalar lists above.
    /// </summary>
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new() { };

}
