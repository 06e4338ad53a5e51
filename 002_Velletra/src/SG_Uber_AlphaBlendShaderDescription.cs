/*
 * Describes the shader graph "Shader Graphs/SG_Uber_AlphaBlend" to IShaderDescription as fixed
 * data: a lookup key, a constant render order, an empty keyword-upgrade step, and one list of
 * material property descriptors per value kind. Apart from the upgrade method, each member either
 * returns a constant or exposes a list built once per instance. Each descriptor pairs a property
 * name with a second key, a default value and editor metadata. A caller can therefore read
 * defaults and editing hints for colors, vectors, textures, scalars and booleans from one object.
 * The UV, keyword and custom lists exist but hold no entries.
 */
using System.Collections.Generic;
using Velletra.Holo;
using UnityEngine;
using UnityEngine.Rendering;
using Velletra.Base;
using Velletra.Base.Math;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Comm;
using Velletra.Comm.Content;

/// <summary>
/// Apart from the list backing stores, the class keeps no state, so instances differ only in list
/// identity. Each new instance builds fresh List objects, and these are ordinary mutable
/// List&lt;T&gt; values. A change made through one instance's list therefore does not appear in
/// another's. In every entry the first string equals the Name set in its metadata. The second
/// string is usually the first with spaces, '&amp;' and '|' turned into underscores and " (1)"
/// turned into "_1". For example, "Custom Noise Int | X" becomes "Custom_Noise_Int_X", with the
/// spaced bar collapsing into a single underscore.
/// </summary>
public class SG_Uber_AlphaBlendShaderDescription : IShaderDescription
{

    /// <summary>
    /// Returns 3000 for every input because currKeywords is never read. A null array, an empty one
    /// or any keyword set gives the same order. 3000 is the value of Unity's
    /// RenderQueue.Transparent, the queue Unity renders after Geometry (2000) and AlphaTest (2450).
    /// The _QueueOffset and _QueueControl scalars declared further down are not consulted here.
    /// Their defaults of 0 and -1 therefore have no effect on this result.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {return 3000;}
    
    
    /// <summary>
    /// Takes the holo stream component and returns without reading or writing it. No keyword is
    /// renamed, added or removed, so whatever keyword state the component carries passes through
    /// unchanged. The method is still required as a member of IShaderDescription. The keyword list
    /// further down is empty as well.
    /// </summary>
    public void UpgradeOldShaderKeywords(Velletra.Holo.HoloComponents.GenericMaterialAssetHoloStreamComponent gma)
    {
    }

    /// <summary>
    /// Static and expression-bodied, so it can be read without an instance. Every read yields the
    /// same interned string literal. The value has the "Shader Graphs/" prefix that Unity gives to
    /// shaders made with Shader Graph, followed by the graph's name. Key forwards to this property,
    /// so editing this literal changes both at once.
    /// </summary>
    public static string ShaderGraph_Name => "Shader Graphs/SG_Uber_AlphaBlend";

    /// <summary>
    /// Instance key required by IShaderDescription. It forwards to the static ShaderGraph_Name, so
    /// the static and instance views cannot disagree. Two distinct instances of this class report
    /// equal keys, because both read the same "Shader Graphs/SG_Uber_AlphaBlend" string.
    /// </summary>
    public string Key => ShaderGraph_Name;
    
    
/// <summary>
/// Three color properties, each defaulting to (1,1,1,1) in every component and sharing the Material
/// category. All three allow HDR and alpha editing. "MainColor" and "MainColor (1)" are separate
/// entries with separate second keys, "MainColor" and "MainColor_1". A change to one entry's
/// default or metadata does not touch the other. The second key of the duplicate shows the suffix
/// rule: the space and parentheses of " (1)" reduce to "_1". The defaults are written as float
/// literals with an f suffix.
/// </summary>
public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>
{
    new ColorMatPropInfo("MainColor",
                         "MainColor",
                         new Color4F(1.000000f, 1.000000f, 1.000000f, 1.000000f),
                         new ColorPropertyMetadata
                         {
                             Name = "MainColor",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new ColorEditingMetadata
                             {
                                    AllowHdr = true,
                                    UsesAlpha = true
                             }
                         }),
    new ColorMatPropInfo("MainColor (1)",
                         "MainColor_1",
                         new Color4F(1.000000f, 1.000000f, 1.000000f, 1.000000f),
                         new ColorPropertyMetadata
                         {
                             Name = "MainColor (1)",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new ColorEditingMetadata
                             {
                                    AllowHdr = true,
                                    UsesAlpha = true
                             }
                         }),
    new ColorMatPropInfo("FresnelColor",
                         "FresnelColor",
                         new Color4F(1.000000f, 1.000000f, 1.000000f, 1.000000f),
                         new ColorPropertyMetadata
                         {
                             Name = "FresnelColor",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new ColorEditingMetadata
                             {
                                    AllowHdr = true,
                                    UsesAlpha = true
                             }
                         }),
};

/// <summary>
/// Five four-component vectors, all with the Standard vector interpretation and the Material
/// category. Refine defaults to (1,1,1,0), and the four tiling-and-offset entries default to
/// (1,1,0,0). Suppose xy holds tiling and zw holds offset, as the names and Unity's _ST texture
/// vectors suggest. Then that default leaves a UV unchanged: uv * (1,1) + (0,0) = uv. In the second
/// keys, '&amp;' and spaces become underscores, so "Mask Tiling&amp;Offset" gives
/// "Mask_Tiling_Offset" and "MainTexTiling&amp;Offset" gives "MainTexTiling_Offset".
/// </summary>
public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
{
    new VectorMatPropInfo("Refine",
                         "Refine",
                         new Float4(1.000000f, 1.000000f, 1.000000f, 0.000000f),
                         new VectorPropertyMetadata
                         {
                             Name = "Refine",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new VectorEditingMetadata
                             {
                                    Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Standard
                             }
                         }),
    new VectorMatPropInfo("MainTexTiling&Offset",
                         "MainTexTiling_Offset",
                         new Float4(1.000000f, 1.000000f, 0.000000f, 0.000000f),
                         new VectorPropertyMetadata
                         {
                             Name = "MainTexTiling&Offset",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new VectorEditingMetadata
                             {
                                    Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Standard
                             }
                         }),
    new VectorMatPropInfo("Mask Tiling&Offset",
                         "Mask_Tiling_Offset",
                         new Float4(1.000000f, 1.000000f, 0.000000f, 0.000000f),
                         new VectorPropertyMetadata
                         {
                             Name = "Mask Tiling&Offset",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new VectorEditingMetadata
                             {
                                    Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Standard
                             }
                         }),
    new VectorMatPropInfo("Noise Tiling&Offset",
                         "Noise_Tiling_Offset",
                         new Float4(1.000000f, 1.000000f, 0.000000f, 0.000000f),
                         new VectorPropertyMetadata
                         {
                             Name = "Noise Tiling&Offset",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new VectorEditingMetadata
                             {
                                    Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Standard
                             }
                         }),
    new VectorMatPropInfo("Dissolve Tiling&Offset",
                         "Dissolve_Tiling_Offset",
                         new Float4(1.000000f, 1.000000f, 0.000000f, 0.000000f),
                         new VectorPropertyMetadata
                         {
                             Name = "Dissolve Tiling&Offset",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new VectorEditingMetadata
                             {
                                    Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Standard
                             }
                         }),
};

/// <summary>
/// Seven texture slots, each defaulting to PropertyId.Empty rather than to a specific texture. Each
/// slot also declares TextureContentType usage Unknown. The last three, unity_Lightmaps,
/// unity_LightmapsInd and unity_ShadowMasks, are names Unity uses for its built-in lightmap and
/// shadowmask textures. They carry the same Material category and editing metadata as MainTex,
/// MaskTex, NoiseTex and DissolveTex. Nothing in these descriptors therefore sets them apart from
/// the graph's own textures. None of the seven names contains a space or symbol, so the first and
/// second strings are identical for all of them.
/// </summary>
public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>
{
    new TextureMatPropInfo("MainTex",
                         "MainTex",
                         PropertyId.Empty,
                         new LinkPropertyMetadata
                         {
                             Name = "MainTex",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new LinkEditingMetadata
                             {
                                 ContentType = new TextureContentType
                                 {
                                    Usage = TextureContentType.TextureType.Unknown
                                 }
                             }
                         }),
    new TextureMatPropInfo("MaskTex",
                         "MaskTex",
                         PropertyId.Empty,
                         new LinkPropertyMetadata
                         {
                             Name = "MaskTex",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new LinkEditingMetadata
                             {
                                 ContentType = new TextureContentType
                                 {
                                    Usage = TextureContentType.TextureType.Unknown
                                 }
                             }
                         }),
    new TextureMatPropInfo("NoiseTex",
                         "NoiseTex",
                         PropertyId.Empty,
                         new LinkPropertyMetadata
                         {
                             Name = "NoiseTex",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new LinkEditingMetadata
                             {
                                 ContentType = new TextureContentType
                                 {
                                    Usage = TextureContentType.TextureType.Unknown
                                 }
                             }
                         }),
    new TextureMatPropInfo("DissolveTex",
                         "DissolveTex",
                         PropertyId.Empty,
                         new LinkPropertyMetadata
                         {
                             Name = "DissolveTex",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new LinkEditingMetadata
                             {
                                 ContentType = new TextureContentType
                                 {
                                    Usage = TextureContentType.TextureType.Unknown
                                 }
                             }
                         }),
    new TextureMatPropInfo("unity_Lightmaps",
                         "unity_Lightmaps",
                         PropertyId.Empty,
                         new LinkPropertyMetadata
                         {
                             Name = "unity_Lightmaps",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new LinkEditingMetadata
                             {
                                 ContentType = new TextureContentType
                                 {
                                    Usage = TextureContentType.TextureType.Unknown
                                 }
                             }
                         }),
    new TextureMatPropInfo("unity_LightmapsInd",
                         "unity_LightmapsInd",
                         PropertyId.Empty,
                         new LinkPropertyMetadata
                         {
                             Name = "unity_LightmapsInd",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new LinkEditingMetadata
                             {
                                 ContentType = new TextureContentType
                                 {
                                    Usage = TextureContentType.TextureType.Unknown
                                 }
                             }
                         }),
    new TextureMatPropInfo("unity_ShadowMasks",
                         "unity_ShadowMasks",
                         PropertyId.Empty,
                         new LinkPropertyMetadata
                         {
                             Name = "unity_ShadowMasks",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new LinkEditingMetadata
                             {
                                 ContentType = new TextureContentType
                                 {
                                    Usage = TextureContentType.TextureType.Unknown
                                 }
                             }
                         }),
};

/// <summary>
/// Lists no entries, but it is a real list rather than null. A caller that iterates or counts it
/// sees zero items instead of a NullReferenceException. Its element type is VectorMatPropInfo, the
/// same type used by VectorPropAndShaderKeys.
/// </summary>
public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
{
};

/// <summary>
/// Twenty-two scalars, all with Float interpretation, the Material category and a null UI
/// increment. MainTexRotate, MaskTexRotate, Noise TexRotate and Dissolve TexRotate each carry a UI
/// range of 0 to 360. DissolveInt carries a range of 0 to 1, and every other entry leaves both
/// range ends null. Defaults are 0 except Opacity at 1 and _QueueControl at -1. These literals have
/// no f suffix, so they are double constants, unlike the float literals of the colors and vectors.
/// Second keys follow the underscore rule, so "Mask U Speed" becomes "Mask_U_Speed" and "Noise
/// TexRotate" becomes "Noise_TexRotate".
/// </summary>
public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>
{
    new ScalarMatPropInfo("MainTexRotate",
                         "MainTexRotate",
                         0.000000,
                         new ScalarPropertyMetadata
                         {
                             Name = "MainTexRotate",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new ScalarEditingMetadata
                             {
                                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                                    UiRangeMin = 0.000000,
                                    UiRangeMax = 360.000000,
                                    UiIncrement = null,
                             }
                         }),
    new ScalarMatPropInfo("U Speed",
                         "U_Speed",
                         0.000000,
                         new ScalarPropertyMetadata
                         {
                             Name = "U Speed",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new ScalarEditingMetadata
                             {
                                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                                    UiRangeMin = null,
                                    UiRangeMax = null,
                                    UiIncrement = null,
                             }
                         }),
    new ScalarMatPropInfo("V Speed",
                         "V_Speed",
                         0.000000,
                         new ScalarPropertyMetadata
                         {
                             Name = "V Speed",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new ScalarEditingMetadata
                             {
                                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                                    UiRangeMin = null,
                                    UiRangeMax = null,
                                    UiIncrement = null,
                             }
                         }),
    new ScalarMatPropInfo("MaskTexRotate",
                         "MaskTexRotate",
                         0.000000,
                         new ScalarPropertyMetadata
                         {
                             Name = "MaskTexRotate",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new ScalarEditingMetadata
                             {
                                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                                    UiRangeMin = 0.000000,
                                    UiRangeMax = 360.000000,
                                    UiIncrement = null,
                             }
                         }),
    new ScalarMatPropInfo("Mask U Speed",
                         "Mask_U_Speed",
                         0.000000,
                         new ScalarPropertyMetadata
                         {
                             Name = "Mask U Speed",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new ScalarEditingMetadata
                             {
                                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                                    UiRangeMin = null,
                                    UiRangeMax = null,
                                    UiIncrement = null,
                             }
                         }),
    new ScalarMatPropInfo("Mask V Speed",
                         "Mask_V_Speed",
                         0.000000,
                         new ScalarPropertyMetadata
                         {
                             Name = "Mask V Speed",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new ScalarEditingMetadata
                             {
                                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                                    UiRangeMin = null,
                                    UiRangeMax = null,
                                    UiIncrement = null,
                             }
                         }),
    new ScalarMatPropInfo("Noise Int",
                         "Noise_Int",
                         0.000000,
                         new ScalarPropertyMetadata
                         {
                             Name = "Noise Int",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new ScalarEditingMetadata
                             {
                                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                                    UiRangeMin = null,
                                    UiRangeMax = null,
                                    UiIncrement = null,
                             }
                         }),
    new ScalarMatPropInfo("Noise TexRotate",
                         "Noise_TexRotate",
                         0.000000,
                         new ScalarPropertyMetadata
                         {
                             Name = "Noise TexRotate",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new ScalarEditingMetadata
                             {
                                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                                    UiRangeMin = 0.000000,
                                    UiRangeMax = 360.000000,
                                    UiIncrement = null,
                             }
                         }),
    new ScalarMatPropInfo("Noise U Speed",
                         "Noise_U_Speed",
                         0.000000,
                         new ScalarPropertyMetadata
                         {
                             Name = "Noise U Speed",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new ScalarEditingMetadata
                             {
                                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                                    UiRangeMin = null,
                                    UiRangeMax = null,
                                    UiIncrement = null,
                             }
                         }),
    new ScalarMatPropInfo("Noise V Speed",
                         "Noise_V_Speed",
                         0.000000,
                         new ScalarPropertyMetadata
                         {
                             Name = "Noise V Speed",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new ScalarEditingMetadata
                             {
                                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                                    UiRangeMin = null,
                                    UiRangeMax = null,
                                    UiIncrement = null,
                             }
                         }),
    new ScalarMatPropInfo("Dissolve TexRotate",
                         "Dissolve_TexRotate",
                         0.000000,
                         new ScalarPropertyMetadata
                         {
                             Name = "Dissolve TexRotate",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new ScalarEditingMetadata
                             {
                                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                                    UiRangeMin = 0.000000,
                                    UiRangeMax = 360.000000,
                                    UiIncrement = null,
                             }
                         }),
    new ScalarMatPropInfo("Dissolve U Speed",
                         "Dissolve_U_Speed",
                         0.000000,
                         new ScalarPropertyMetadata
                         {
                             Name = "Dissolve U Speed",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new ScalarEditingMetadata
                             {
                                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                                    UiRangeMin = null,
                                    UiRangeMax = null,
                                    UiIncrement = null,
                             }
                         }),
    new ScalarMatPropInfo("Dissolve V Speed",
                         "Dissolve_V_Speed",
                         0.000000,
                         new ScalarPropertyMetadata
                         {
                             Name = "Dissolve V Speed",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new ScalarEditingMetadata
                             {
                                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                                    UiRangeMin = null,
                                    UiRangeMax = null,
                                    UiIncrement = null,
                             }
                         }),
    new ScalarMatPropInfo("DissolveInt",
                         "DissolveInt",
                         0.000000,
                         new ScalarPropertyMetadata
                         {
                             Name = "DissolveInt",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new ScalarEditingMetadata
                             {
                                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                                    UiRangeMin = 0.000000,
                                    UiRangeMax = 1.000000,
                                    UiIncrement = null,
                             }
                         }),
    new ScalarMatPropInfo("FresnelPower",
                         "FresnelPower",
                         0.000000,
                         new ScalarPropertyMetadata
                         {
                             Name = "FresnelPower",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new ScalarEditingMetadata
                             {
                                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                                    UiRangeMin = null,
                                    UiRangeMax = null,
                                    UiIncrement = null,
                             }
                         }),
    new ScalarMatPropInfo("FresnelInt",
                         "FresnelInt",
                         0.000000,
                         new ScalarPropertyMetadata
                         {
                             Name = "FresnelInt",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new ScalarEditingMetadata
                             {
                                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                                    UiRangeMin = null,
                                    UiRangeMax = null,
                                    UiIncrement = null,
                             }
                         }),
    new ScalarMatPropInfo("OffsetSpeed",
                         "OffsetSpeed",
                         0.000000,
                         new ScalarPropertyMetadata
                         {
                             Name = "OffsetSpeed",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new ScalarEditingMetadata
                             {
                                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                                    UiRangeMin = null,
                                    UiRangeMax = null,
                                    UiIncrement = null,
                             }
                         }),
    new ScalarMatPropInfo("OffsetInt",
                         "OffsetInt",
                         0.000000,
                         new ScalarPropertyMetadata
                         {
                             Name = "OffsetInt",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new ScalarEditingMetadata
                             {
                                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                                    UiRangeMin = null,
                                    UiRangeMax = null,
                                    UiIncrement = null,
                             }
                         }),
    new ScalarMatPropInfo("OffsetTiling",
                         "OffsetTiling",
                         0.000000,
                         new ScalarPropertyMetadata
                         {
                             Name = "OffsetTiling",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new ScalarEditingMetadata
                             {
                                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                                    UiRangeMin = null,
                                    UiRangeMax = null,
                                    UiIncrement = null,
                             }
                         }),
    new ScalarMatPropInfo("Opacity",
                         "Opacity",
                         1.000000,
                         new ScalarPropertyMetadata
                         {
                             Name = "Opacity",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new ScalarEditingMetadata
                             {
                                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                                    UiRangeMin = null,
                                    UiRangeMax = null,
                                    UiIncrement = null,
                             }
                         }),
             new ScalarMatPropInfo("_QueueOffset",
                         "_QueueOffset",
                         0.000000,
                         new ScalarPropertyMetadata
                         {
                             Name = "_QueueOffset",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new ScalarEditingMetadata
                             {
                                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                                    UiRangeMin = null,
                                    UiRangeMax = null,
                                    UiIncrement = null,
                             }
                         }),
    new ScalarMatPropInfo("_QueueControl",
                         "_QueueControl",
                         -1.000000,
                         new ScalarPropertyMetadata
                         {
                             Name = "_QueueControl",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new ScalarEditingMetadata
                             {
                                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                                    UiRangeMin = null,
                                    UiRangeMax = null,
                                    UiIncrement = null,
                             }
                         }),
};

/// <summary>
/// Fifteen flags, each with empty editing metadata and the Material category. Three default to
/// true: MainTexAlpha, Mask U Clamp and Mask V Clamp. The rest default to false, so U Clamp and V
/// Clamp start off while their Mask counterparts start on. Names containing a bar map to second
/// keys where the bar and its spaces become one underscore. For example, "CustomDissolve Int | Y"
/// becomes "CustomDissolve_Int_Y" and "Custom UV|XY" becomes "Custom_UV_XY". SoftPraticle is the
/// only entry in the class whose second key does not follow its name. A change to either of its two
/// strings does not carry over to the other.
/// </summary>
public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo>
{
    new BooleanMatPropInfo("MainTexAlpha",
                         "MainTexAlpha",
                         true,
                         new BooleanPropertyMetadata
                         {
                             Name = "MainTexAlpha",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new BooleanEditingMetadata
                             {
                             }
                         }),
    new BooleanMatPropInfo("Use R Channel",
                         "Use_R_Channel",
                         false,
                         new BooleanPropertyMetadata
                         {
                             Name = "Use R Channel",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new BooleanEditingMetadata
                             {
                             }
                         }),
    new BooleanMatPropInfo("U Clamp",
                         "U_Clamp",
                         false,
                         new BooleanPropertyMetadata
                         {
                             Name = "U Clamp",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new BooleanEditingMetadata
                             {
                             }
                         }),
    new BooleanMatPropInfo("V Clamp",
                         "V_Clamp",
                         false,
                         new BooleanPropertyMetadata
                         {
                             Name = "V Clamp",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new BooleanEditingMetadata
                             {
                             }
                         }),
    new BooleanMatPropInfo("Custom UV|XY",
                         "Custom_UV_XY",
                         false,
                         new BooleanPropertyMetadata
                         {
                             Name = "Custom UV|XY",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new BooleanEditingMetadata
                             {
                             }
                         }),
    new BooleanMatPropInfo("Mask Use R Channel",
                         "Mask_Use_R_Channel",
                         false,
                         new BooleanPropertyMetadata
                         {
                             Name = "Mask Use R Channel",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new BooleanEditingMetadata
                             {
                             }
                         }),
    new BooleanMatPropInfo("Mask U Clamp",
                         "Mask_U_Clamp",
                         true,
                         new BooleanPropertyMetadata
                         {
                             Name = "Mask U Clamp",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new BooleanEditingMetadata
                             {
                             }
                         }),
    new BooleanMatPropInfo("Mask V Clamp",
                         "Mask_V_Clamp",
                         true,
                         new BooleanPropertyMetadata
                         {
                             Name = "Mask V Clamp",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new BooleanEditingMetadata
                             {
                             }
                         }),
    new BooleanMatPropInfo("Custom Noise Int | X",
                         "Custom_Noise_Int_X",
                         false,
                         new BooleanPropertyMetadata
                         {
                             Name = "Custom Noise Int | X",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new BooleanEditingMetadata
                             {
                             }
                         }),
    new BooleanMatPropInfo("Noise affect MainTex",
                         "Noise_affect_MainTex",
                         false,
                         new BooleanPropertyMetadata
                         {
                             Name = "Noise affect MainTex",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new BooleanEditingMetadata
                             {
                             }
                         }),
    new BooleanMatPropInfo("Noise affect Mask",
                         "Noise_affect_Mask",
                         false,
                         new BooleanPropertyMetadata
                         {
                             Name = "Noise affect Mask",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new BooleanEditingMetadata
                             {
                             }
                         }),
    new BooleanMatPropInfo("Noise affect Dis",
                         "Noise_affect_Dis",
                         false,
                         new BooleanPropertyMetadata
                         {
                             Name = "Noise affect Dis",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new BooleanEditingMetadata
                             {
                             }
                         }),
    new BooleanMatPropInfo("SoftDissolve",
                         "SoftDissolve",
                         false,
                         new BooleanPropertyMetadata
                         {
                             Name = "SoftDissolve",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new BooleanEditingMetadata
                             {
                             }
                         }),
    new BooleanMatPropInfo("CustomDissolve Int | Y",
                         "CustomDissolve_Int_Y",
                         false,
                         new BooleanPropertyMetadata
                         {
                             Name = "CustomDissolve Int | Y",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new BooleanEditingMetadata
                             {
                             }
                         }),
    new BooleanMatPropInfo("SoftPraticle",
                         "Boolean_cf1e28666ac44468806949a28b0e8f82",
                         false,
                         new BooleanPropertyMetadata
                         {
                             Name = "SoftPraticle",
                             Category = WellKnownPropertyCategories.Material,
                             Edit = new BooleanEditingMetadata
                             {
                             }
                         }),
};

/// <summary>
/// Empty and non-null, so it enumerates to nothing: this description pairs no shader keywords with
/// properties. This matches CalculateRenderOrder ignoring its keyword array and
/// UpgradeOldShaderKeywords leaving its component untouched.
/// </summary>
public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo>
{
};

/// <summary>
/// Also empty and non-null, so a caller walking all eight property lists gets zero custom entries
/// here. Every property this description lists is carried by the color, vector, texture, scalar and
/// boolean lists above.
/// </summary>
public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo>
{
};
}
