/*
 * Describes one shader to the material system by exposing a lookup key, a render order, a keyword
 * upgrade step that does nothing, and eight lists of property descriptors built once in the
 * constructor. Each descriptor pairs an editor-facing name with a shader property name such as
 * "_BaseColor", plus a default value and editing metadata: category, colour flags, slider range or
 * texture usage. Textures default to PropertyId.Empty. Each texture has a UV entry that reuses its
 * shader property name; every UV entry except the albedo one defaults to a reference to the
 * "Albedo_Uvs" entry. No state is shared between instances, and no method depends on another being
 * called first.
 */
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Comm.Prop.Gen;
using Velletra.Holo.HoloComponents;
using System.Collections.Generic;

/// <summary>
/// Holds no fields of its own beyond the get-only list properties, so an instance never changes
/// after construction except through code that edits the returned lists in place.
/// </summary>
public class StylizedLitShaderDescription : IShaderDescription
{
    /// <summary>
    /// Never reads currKeywords, so the result is the same for any keyword set, including an empty
    /// array or null. Turning a keyword on or off therefore never moves a material using this
    /// shader to a different render order.
    /// </summary>
    public int CalculateRenderOrder( string[] currKeywords )
    {
            // A fixed constant; any keyword-dependent ordering would have to be computed here
            // before returning.
            return 2000;
    }

    /// <summary>
    /// The body is empty, so a material asset passed in comes back exactly as it was, and gma is
    /// never dereferenced. Keyword changes made to older assets of this shader would have to be
    /// added here.
    /// </summary>
    public void UpgradeOldShaderKeywords( GenericMaterialAssetHoloStreamComponent gma )
    {
    }

    /// <summary>
    /// Static, so callers can match a shader name against this string without building an instance,
    /// which runs the whole constructor. It is the only place the name is written, so editing it
    /// changes both this value and Key.
    /// </summary>
    public static string ShaderGraph_Name => "Universal Render Pipeline/Stylized Lit";
    /// <summary>
    /// Returns the same string as ShaderGraph_Name on every access, so the instance key and the
    /// static name can never differ.
    /// </summary>
    public string Key => ShaderGraph_Name;

    /// <summary>
    /// Each list property below is get-only and assigned exactly once in the constructor, so the
    /// list object cannot be replaced afterwards. Its contents are still a mutable List, so any
    /// holder can add or remove entries.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys      { get; }
    /// <summary>
    /// Holds the plain vector entries. UV entries use the same descriptor type but live in
    /// UvPropAndShaderKeys, so a consumer reading only this list sees no UV data.
    /// </summary>
    public List<VectorMatPropInfo> VectorPropAndShaderKeys     { get; }
    public List<TextureMatPropInfo> TexturePropAndShaderKeys    { get; }
    /// <summary>
    /// UV entries are kept separate from the textures they belong to. The link between the two
    /// lists is only the shared shader property name, for example "_BaseMap" in both.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys        { get; }
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys     { get; }
    /// <summary>
    /// This list and the two below are filled with empty lists, so they return a list with no
    /// entries, never null.
    /// </summary>
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys    { get; }
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys    { get; }
    public List<CustomMatPropInfo> CustomPropAndShaderKeys     { get; }

    /// <summary>
    /// Builds the lists in a fixed order: colours, vectors, textures, UVs, scalars, booleans,
    /// keywords, then customs. Each list is built fully as a local and then assigned to its
    /// property. Every call allocates new lists and descriptors, so two instances never share list
    /// objects, and constructing one repeatedly allocates the full set each time.
    /// </summary>
    public StylizedLitShaderDescription()
    {
        //Colors
        var colorProps = new List<ColorMatPropInfo>()
        {
            new ColorMatPropInfo( "Color", "_BaseColor", new Color4F(1.000000f,1.000000f,1.000000f,1.000000f), new ColorPropertyMetadata()
            {
                        Name = "Color",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ColorEditingMetadata() { AllowHdr = false, UsesAlpha = true },
            } ),
            new ColorMatPropInfo( "Med Tone Color", "_MedColor", new Color4F(1.000000f,1.000000f,1.000000f,1.000000f), new ColorPropertyMetadata()
            {
                        Name = "Med Tone Color",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ColorEditingMetadata() { AllowHdr = false, UsesAlpha = true },
            } ),
            new ColorMatPropInfo( "Shadow Color", "_ShadowColor", new Color4F(0.000000f,0.000000f,0.000000f,1.000000f), new ColorPropertyMetadata()
            {
                        Name = "Shadow Color",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ColorEditingMetadata() { AllowHdr = false, UsesAlpha = true },
            } ),
            new ColorMatPropInfo( "Reflect Color", "_ReflectColor", new Color4F(0.000000f,0.000000f,0.000000f,0.000000f), new ColorPropertyMetadata()
            {
                        Name = "Reflect Color",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ColorEditingMetadata() { AllowHdr = false, UsesAlpha = true },
            } ),
            new ColorMatPropInfo( "Specular", "_SpecColor", new Color4F(0.200000f,0.200000f,0.200000f,1.000000f), new ColorPropertyMetadata()
            {
                        Name = "Specular",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ColorEditingMetadata() { AllowHdr = false, UsesAlpha = true },
            } ),
            new ColorMatPropInfo( "EmissionColor", "_EmissionColor", new Color4F(0.000000f,0.000000f,0.000000f,1.000000f), new ColorPropertyMetadata()
            {
                        Name = "EmissionColor",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ColorEditingMetadata() { AllowHdr = false, UsesAlpha = true },
            } ),
        };
        // Six colour entries. All set AllowHdr false and UsesAlpha true, so the alpha channel is
        // editable while HDR values are not offered. Defaults differ in alpha. For example,
        // "_ReflectColor" is all zeros including alpha, "_ShadowColor" is black with alpha 1, and
        // "_SpecColor" is a 0.2 grey with alpha 1.
        ColorPropAndShaderKeys = colorProps;
        //Vectors
        var vectorProps = new List<VectorMatPropInfo>()
        {
            new VectorMatPropInfo( "Specular Light Offset", "_SpecularLightOffset", new Float4(0.000000f,0.000000f,0.000000f,0.000000f), new VectorPropertyMetadata()
            {
                        Name = "Specular Light Offset",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new VectorEditingMetadata
                        {

                            Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Raw,
                        },
            } ),
        };
        // A single vector entry, "_SpecularLightOffset", defaulting to all zeros with the Raw
        // interpretation. The Uv interpretation used by the UV entries is the other case, so this
        // one is edited as four plain numbers.
        VectorPropAndShaderKeys = vectorProps;
        //Textures
        var textureProps = new List<TextureMatPropInfo>()
        {
            new TextureMatPropInfo( "Albedo", "_BaseMap", PropertyId.Empty, new LinkPropertyMetadata()
            {
                        Name = "Albedo",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new LinkEditingMetadata
                        {
                            ContentType = new TextureContentType
                            {
                                Usage = TextureContentType.TextureType.ColorRawAlpha,
                            },
                        },
            } ),
            new TextureMatPropInfo( "Brush Texture(R : Med Tone, G:Shadow, B:Reflect)", "_BrushTex", PropertyId.Empty, new LinkPropertyMetadata()
            {
                        Name = "Brush Texture(R : Med Tone, G:Shadow, B:Reflect)",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new LinkEditingMetadata
                        {
                            ContentType = new TextureContentType
                            {
                                Usage = TextureContentType.TextureType.ColorRawAlpha,
                            },
                        },
            } ),
            new TextureMatPropInfo( "MetallicGlossMap", "_MetallicGlossMap", PropertyId.Empty, new LinkPropertyMetadata()
            {
                        Name = "MetallicGlossMap",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new LinkEditingMetadata
                        {
                            ContentType = new TextureContentType
                            {
                                Usage = TextureContentType.TextureType.ColorAsLinearNoSrgb,
                            },
                        },
            } ),
            new TextureMatPropInfo( "SpecGlossMap", "_SpecGlossMap", PropertyId.Empty, new LinkPropertyMetadata()
            {
                        Name = "SpecGlossMap",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new LinkEditingMetadata
                        {
                            ContentType = new TextureContentType
                            {
                                Usage = TextureContentType.TextureType.ColorRawAlpha,
                            },
                        },
            } ),
            new TextureMatPropInfo( "Normal Map", "_BumpMap", PropertyId.Empty, new LinkPropertyMetadata()
            {
                        Name = "Normal Map",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new LinkEditingMetadata
                        {
                            ContentType = new TextureContentType
                            {
                                Usage = TextureContentType.TextureType.NormalXyznrm,
                            },
                        },
            } ),
            new TextureMatPropInfo( "Occlusion", "_OcclusionMap", PropertyId.Empty, new LinkPropertyMetadata()
            {
                        Name = "Occlusion",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new LinkEditingMetadata
                        {
                            ContentType = new TextureContentType
                            {
                                Usage = TextureContentType.TextureType.ColorRawAlpha,
                            },
                        },
            } ),
            new TextureMatPropInfo( "Emission", "_EmissionMap", PropertyId.Empty, new LinkPropertyMetadata()
            {
                        Name = "Emission",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new LinkEditingMetadata
                        {
                            ContentType = new TextureContentType
                            {
                                Usage = TextureContentType.TextureType.ColorRawAlpha,
                            },
                        },
            } ),
        };
        // Seven texture entries, each defaulting to PropertyId.Empty, so a new material has no
        // texture bound. Usage is chosen per slot. "_MetallicGlossMap" is ColorAsLinearNoSrgb,
        // "_BumpMap" is NormalXyznrm, and the other five are ColorRawAlpha. The first argument and
        // the metadata Name are the same string for every texture here, including the long brush
        // texture label. The UV entries build their own names from that string.
        TexturePropAndShaderKeys = textureProps;
        //UVs
        var uvProps = new List<VectorMatPropInfo>()
        {
            new VectorMatPropInfo( "Albedo_Uvs", "_BaseMap", Float4.BasicRect, new VectorPropertyMetadata()
            {
                        Name = "Albedo UV Offset",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new VectorEditingMetadata
                        {
                            Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Uv,
                        },
                        Advanced = false,
            } ),
            new VectorMatPropInfo( "Brush Texture(R : Med Tone, G:Shadow, B:Reflect)_Uvs", "_BrushTex", new VectorGeneratorRef( new PropertyId( "Albedo_Uvs" ) ), new VectorPropertyMetadata()
            {
                        Name = "Brush Texture(R : Med Tone, G:Shadow, B:Reflect) UV Offset",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new VectorEditingMetadata
                        {
                            Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Uv,
                        },
                        Advanced = true,
            } ),
            new VectorMatPropInfo( "MetallicGlossMap_Uvs", "_MetallicGlossMap", new VectorGeneratorRef( new PropertyId( "Albedo_Uvs" ) ), new VectorPropertyMetadata()
            {
                        Name = "MetallicGlossMap UV Offset",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new VectorEditingMetadata
                        {
                            Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Uv,
                        },
                        Advanced = true,
            } ),
            new VectorMatPropInfo( "SpecGlossMap_Uvs", "_SpecGlossMap", new VectorGeneratorRef( new PropertyId( "Albedo_Uvs" ) ), new VectorPropertyMetadata()
            {
                        Name = "SpecGlossMap UV Offset",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new VectorEditingMetadata
                        {
                            Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Uv,
                        },
                        Advanced = true,
            } ),
            new VectorMatPropInfo( "Normal Map_Uvs", "_BumpMap", new VectorGeneratorRef( new PropertyId( "Albedo_Uvs" ) ), new VectorPropertyMetadata()
            {
                        Name = "Normal Map UV Offset",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new VectorEditingMetadata
                        {
                            Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Uv,
                        },
                        Advanced = true,
            } ),
            new VectorMatPropInfo( "Occlusion_Uvs", "_OcclusionMap", new VectorGeneratorRef( new PropertyId( "Albedo_Uvs" ) ), new VectorPropertyMetadata()
            {
                        Name = "Occlusion UV Offset",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new VectorEditingMetadata
                        {
                            Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Uv,
                        },
                        Advanced = true,
            } ),
            new VectorMatPropInfo( "Emission_Uvs", "_EmissionMap", new VectorGeneratorRef( new PropertyId( "Albedo_Uvs" ) ), new VectorPropertyMetadata()
            {
                        Name = "Emission UV Offset",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new VectorEditingMetadata
                        {
                            Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Uv,
                        },
                        Advanced = true,
            } ),
        };
        // Seven UV entries, one per texture, each named "<texture name>_Uvs" and using its
        // texture's shader property name. Only "Albedo_Uvs" has a literal default,
        // Float4.BasicRect, and Advanced false. The other six have Advanced true and default to
        // VectorGeneratorRef(new PropertyId("Albedo_Uvs")). Because that id is written as a string
        // in six places, renaming the albedo entry means updating every reference with it. Display
        // names append " UV Offset" instead of "_Uvs".
        UvPropAndShaderKeys = uvProps;
        //Scalars
        var scalarProps = new List<ScalarMatPropInfo>()
        {
            new ScalarMatPropInfo( "Alpha Cutoff", "_Cutoff", 0.500000f, new ScalarPropertyMetadata()
            {
                        Name = "Alpha Cutoff",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                            UiRangeMin = 0f,
                            UiRangeMax = 1f,
                            UiIncrement = null
                        },
            } ),
            new ScalarMatPropInfo( "Med Tone Brush Strength", "_MedBrushStrength", 0.000000f, new ScalarPropertyMetadata()
            {
                        Name = "Med Tone Brush Strength",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                            UiRangeMin = 0f,
                            UiRangeMax = 1f,
                            UiIncrement = null
                        },
            } ),
            new ScalarMatPropInfo( "Shadow Brush Strength", "_ShadowBrushStrength", 0.000000f, new ScalarPropertyMetadata()
            {
                        Name = "Shadow Brush Strength",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                            UiRangeMin = 0f,
                            UiRangeMax = 1f,
                            UiIncrement = null
                        },
            } ),
            new ScalarMatPropInfo( "Reflect Brush Strength", "_ReflBrushStrength", 0.000000f, new ScalarPropertyMetadata()
            {
                        Name = "Reflect Brush Strength",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                            UiRangeMin = 0f,
                            UiRangeMax = 1f,
                            UiIncrement = null
                        },
            } ),
            new ScalarMatPropInfo( "Med Tone Threshold", "_MedThreshold", 1.000000f, new ScalarPropertyMetadata()
            {
                        Name = "Med Tone Threshold",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                            UiRangeMin = 0f,
                            UiRangeMax = 1f,
                            UiIncrement = null
                        },
            } ),
            new ScalarMatPropInfo( "Med Tone Smooth", "_MedSmooth", 0.250000f, new ScalarPropertyMetadata()
            {
                        Name = "Med Tone Smooth",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                            UiRangeMin = 0f,
                            UiRangeMax = 0.500000f,
                            UiIncrement = null
                        },
            } ),
            new ScalarMatPropInfo( "Shadow Threshold", "_ShadowThreshold", 0.500000f, new ScalarPropertyMetadata()
            {
                        Name = "Shadow Threshold",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                            UiRangeMin = 0f,
                            UiRangeMax = 1f,
                            UiIncrement = null
                        },
            } ),
            new ScalarMatPropInfo( "Shadow Smooth", "_ShadowSmooth", 0.250000f, new ScalarPropertyMetadata()
            {
                        Name = "Shadow Smooth",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                            UiRangeMin = 0f,
                            UiRangeMax = 0.500000f,
                            UiIncrement = null
                        },
            } ),
            new ScalarMatPropInfo( "Reflect Threshold", "_ReflectThreshold", 0.000000f, new ScalarPropertyMetadata()
            {
                        Name = "Reflect Threshold",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                            UiRangeMin = 0f,
                            UiRangeMax = 1f,
                            UiIncrement = null
                        },
            } ),
            new ScalarMatPropInfo( "Reflect Smooth", "_ReflectSmooth", 0.250000f, new ScalarPropertyMetadata()
            {
                        Name = "Reflect Smooth",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                            UiRangeMin = 0f,
                            UiRangeMax = 0.500000f,
                            UiIncrement = null
                        },
            } ),
            new ScalarMatPropInfo( "GI Intensity", "_GIIntensity", 1.000000f, new ScalarPropertyMetadata()
            {
                        Name = "GI Intensity",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                            UiRangeMin = 0f,
                            UiRangeMax = 2f,
                            UiIncrement = null
                        },
            } ),
            new ScalarMatPropInfo( "GGX Specular", "_GGXSpecular", 0.000000f, new ScalarPropertyMetadata()
            {
                        Name = "GGX Specular",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                            UiRangeMin = null,
                            UiRangeMax = null,
                            UiIncrement = null
                        },
            } ),
            new ScalarMatPropInfo( "Specular Threshold", "_SpecularThreshold", 0.500000f, new ScalarPropertyMetadata()
            {
                        Name = "Specular Threshold",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                            UiRangeMin = 0.100000f,
                            UiRangeMax = 2f,
                            UiIncrement = null
                        },
            } ),
            new ScalarMatPropInfo( "Specular Smooth", "_SpecularSmooth", 0.500000f, new ScalarPropertyMetadata()
            {
                        Name = "Specular Smooth",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                            UiRangeMin = 0f,
                            UiRangeMax = 0.500000f,
                            UiIncrement = null
                        },
            } ),
            new ScalarMatPropInfo( "Specular Intensity", "_SpecularIntensity", 1.000000f, new ScalarPropertyMetadata()
            {
                        Name = "Specular Intensity",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                            UiRangeMin = null,
                            UiRangeMax = null,
                            UiIncrement = null
                        },
            } ),
            new ScalarMatPropInfo( "Directional Fresnel", "_DirectionalFresnel", 0.000000f, new ScalarPropertyMetadata()
            {
                        Name = "Directional Fresnel",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                            UiRangeMin = null,
                            UiRangeMax = null,
                            UiIncrement = null
                        },
            } ),
            new ScalarMatPropInfo( "Fresnel Threshold", "_FresnelThreshold", 0.500000f, new ScalarPropertyMetadata()
            {
                        Name = "Fresnel Threshold",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                            UiRangeMin = 0f,
                            UiRangeMax = 1f,
                            UiIncrement = null
                        },
            } ),
            new ScalarMatPropInfo( "Fresnel Smooth", "_FresnelSmooth", 0.500000f, new ScalarPropertyMetadata()
            {
                        Name = "Fresnel Smooth",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                            UiRangeMin = 0f,
                            UiRangeMax = 0.500000f,
                            UiIncrement = null
                        },
            } ),
            new ScalarMatPropInfo( "Fresnel Intensity", "_FresnelIntensity", 1.000000f, new ScalarPropertyMetadata()
            {
                        Name = "Fresnel Intensity",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                            UiRangeMin = null,
                            UiRangeMax = null,
                            UiIncrement = null
                        },
            } ),
            new ScalarMatPropInfo( "Non Metal Reflection Probe Intensity", "_ReflProbeIntensity", 1.000000f, new ScalarPropertyMetadata()
            {
                        Name = "Non Metal Reflection Probe Intensity",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                            UiRangeMin = null,
                            UiRangeMax = null,
                            UiIncrement = null
                        },
            } ),
            new ScalarMatPropInfo( "Metal Reflection Probe Intensity", "_MetalReflProbeIntensity", 1.000000f, new ScalarPropertyMetadata()
            {
                        Name = "Metal Reflection Probe Intensity",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                            UiRangeMin = null,
                            UiRangeMax = null,
                            UiIncrement = null
                        },
            } ),
            new ScalarMatPropInfo( "Smoothness", "_Smoothness", 0.500000f, new ScalarPropertyMetadata()
            {
                        Name = "Smoothness",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                            UiRangeMin = 0f,
                            UiRangeMax = 1f,
                            UiIncrement = null
                        },
            } ),
            new ScalarMatPropInfo( "Smoothness Scale", "_GlossMapScale", 1.000000f, new ScalarPropertyMetadata()
            {
                        Name = "Smoothness Scale",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                            UiRangeMin = 0f,
                            UiRangeMax = 1f,
                            UiIncrement = null
                        },
            } ),
            new ScalarMatPropInfo( "Smoothness texture channel", "_SmoothnessTextureChannel", 0.000000f, new ScalarPropertyMetadata()
            {
                        Name = "Smoothness texture channel",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                            UiRangeMin = null,
                            UiRangeMax = null,
                            UiIncrement = null
                        },
            } ),
            new ScalarMatPropInfo( "Metallic", "_Metallic", 0.000000f, new ScalarPropertyMetadata()
            {
                        Name = "Metallic",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                            UiRangeMin = 0f,
                            UiRangeMax = 1f,
                            UiIncrement = null
                        },
            } ),
            new ScalarMatPropInfo( "Specular Highlights", "_SpecularHighlights", 1.000000f, new ScalarPropertyMetadata()
            {
                        Name = "Specular Highlights",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                            UiRangeMin = null,
                            UiRangeMax = null,
                            UiIncrement = null
                        },
            } ),
            new ScalarMatPropInfo( "Environment Reflections", "_EnvironmentReflections", 1.000000f, new ScalarPropertyMetadata()
            {
                        Name = "Environment Reflections",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                            UiRangeMin = null,
                            UiRangeMax = null,
                            UiIncrement = null
                        },
            } ),
            new ScalarMatPropInfo( "Scale", "_BumpScale", 1.000000f, new ScalarPropertyMetadata()
            {
                        Name = "Scale",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                            UiRangeMin = null,
                            UiRangeMax = null,
                            UiIncrement = null
                        },
            } ),
            new ScalarMatPropInfo( "Strength", "_OcclusionStrength", 1.000000f, new ScalarPropertyMetadata()
            {
                        Name = "Strength",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                            UiRangeMin = 0f,
                            UiRangeMax = 1f,
                            UiIncrement = null
                        },
            } ),
            new ScalarMatPropInfo( "Receive Shadows", "_ReceiveShadows", 1.000000f, new ScalarPropertyMetadata()
            {
                        Name = "Receive Shadows",
                        Category = WellKnownPropertyCategories.Material,
                        Edit = new ScalarEditingMetadata
                        {
                            ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
                            UiRangeMin = 0f,
                            UiRangeMax = 1f,
                            UiIncrement = null
                        },
            } ),
        };
        // Thirty scalar entries, all Raw. UiRangeMin and UiRangeMax only set slider bounds in the
        // metadata, and nothing in this class clamps a default to them. The five "Smooth" entries
        // use 0 to 0.5. "GI Intensity" uses 0 to 2. "Specular Threshold" uses 0.1 to 2, so its
        // default of 0.5 lies inside. Some defaults sit on a bound: "Med Tone Threshold" is 1
        // against a maximum of 1, and "Specular Smooth" and "Fresnel Smooth" are 0.5 against a
        // maximum of 0.5. Entries with null bounds, such as "_BumpScale", carry no range at all.
        ScalarPropAndShaderKeys = scalarProps;
        //Booleans
        var boolProps = new List<BooleanMatPropInfo>()
        {
        };
        // No boolean entries. Switch-like values such as "_ReceiveShadows" and
        // "_SpecularHighlights" are stored as scalars above, with 1 as the default, so code
        // looking for them must search the scalar list.
        BooleanPropAndShaderKeys = boolProps;
        //Keywords
        var keywordProps = new List<KeywordMatPropInfo>()
        {
        };
        // No keyword entries. This matches CalculateRenderOrder and UpgradeOldShaderKeywords,
        // neither of which uses keywords.
        KeywordPropAndShaderKeys = keywordProps;
        //Customs
        var customProps = new List<CustomMatPropInfo>()
        {
        };
        // Last assignment. After this every list property is non-null, and three of them
        // (booleans, keywords, customs) are empty.
        CustomPropAndShaderKeys = customProps;
}
}
