/*
 * Describes one shader graph's material properties so the rest of the program can look them up by
 * a single string key. The constructor builds one list per property kind. Each entry pairs two
 * names with a default value and with editor metadata that places it in the material category and
 * sets how it is edited. After construction the getters only hand back these lists, the render
 * order is a constant, and the keyword upgrade step does nothing, so no call order matters beyond
 * creating the object.
 */
using Velletra.Base.Math;
using System.Collections.Generic;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;

/// <summary>
/// Every instance carries the same data, since the constructor takes no arguments and reads no
/// outside state.
/// </summary>
public class WelneRiaCarShaderShaderDescription : IShaderDescription
{
    /// <summary>
    /// Returns the same value whatever keywords are passed; the array is never read, so null or
    /// empty input also gives 2000.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 2000;
    }

    /// <summary>
    /// Leaves the component untouched, so materials that use this shader get no keyword migration
    /// here.
    /// </summary>
    public void UpgradeOldShaderKeywords(Velletra.Holo.HoloComponents.GenericMaterialAssetHoloStreamComponent gma)
    {
    }

    /// <summary>
    /// Static, so the name can be read without an instance; Key forwards to it, which keeps the two
    /// in step.
    /// </summary>
    public static string ShaderGraph_Name => "Shader Graphs/WelneRiaCarShader";
    public string Key => ShaderGraph_Name;

    /// <summary>
    /// Each list is assigned once in the constructor and has no setter, but the List itself is
    /// handed out, so a caller that adds or removes entries changes what later readers of this
    /// instance see.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }
    /// <summary>
    /// Creates new lists and entry objects on every call, so two instances share no entries.
    /// </summary>
    public WelneRiaCarShaderShaderDescription()
    {
        // The single color entry defaults to all four components at zero; alpha editing is on and
        // HDR is off.
        ColorPropAndShaderKeys = new List<ColorMatPropInfo> {
            new ColorMatPropInfo("Base Color", "Base_Color", new Color4F(0,0,0,0),
            new ColorPropertyMetadata {Name="Base Color", Category=WellKnownPropertyCategories.Material, Edit=new ColorEditingMetadata {AllowHdr=false, UsesAlpha=true} }
        )};
        // Kinds with no properties get empty lists rather than null, so a caller can loop over any
        // of the lists without a null check.
        VectorPropAndShaderKeys = new List<VectorMatPropInfo> {
            
        };
        // Every texture starts at PropertyId.Empty. The ContentType usage tags each link: Color
        // for most maps, NormalMap for the normal map, and Grayscale combined with NonColor by
        // bitwise OR for the metallic map.
        TexturePropAndShaderKeys = new List<TextureMatPropInfo> {
            new TextureMatPropInfo("Mask Map", "Mask_Map", PropertyId.Empty,
            new LinkPropertyMetadata {Name="Mask Map", Category=WellKnownPropertyCategories.Material, Edit=new LinkEditingMetadata {ContentType=new TextureContentType {Usage=TextureContentType.TextureType.Color } } } ),
            new TextureMatPropInfo("Base Map", "Base_Map", PropertyId.Empty,
            new LinkPropertyMetadata {Name="Base Map", Category=WellKnownPropertyCategories.Material, Edit=new LinkEditingMetadata {ContentType=new TextureContentType {Usage=TextureContentType.TextureType.Color } } } ),
            new TextureMatPropInfo("Metallic Map", "Metallic_Map", PropertyId.Empty,
            new LinkPropertyMetadata {Name="Metallic Map", Category=WellKnownPropertyCategories.Material, Edit=new LinkEditingMetadata {ContentType=new TextureContentType {Usage=TextureContentType.TextureType.Grayscale | TextureContentType.TextureType.NonColor } } } ),
            new TextureMatPropInfo("Normal Map", "Normal_Map", PropertyId.Empty,
            new LinkPropertyMetadata {Name="Normal Map", Category=WellKnownPropertyCategories.Material, Edit=new LinkEditingMetadata {ContentType=new TextureContentType {Usage=TextureContentType.TextureType.NormalMap } } } ),
            new TextureMatPropInfo("AO Map", "AO_Map", PropertyId.Empty,
            new LinkPropertyMetadata {Name="AO Map", Category=WellKnownPropertyCategories.Material, Edit=new LinkEditingMetadata {ContentType=new TextureContentType {Usage=TextureContentType.TextureType.Color } } } ),
            new TextureMatPropInfo("Enviornment Reflection", "Enviornment_Reflection", PropertyId.Empty,
            new LinkPropertyMetadata {Name="Enviornment Reflection", Category=WellKnownPropertyCategories.Material, Edit=new LinkEditingMetadata {ContentType=new TextureContentType {Usage=TextureContentType.TextureType.Color } } } ),
            new TextureMatPropInfo("unity_Lightmaps", "unity_Lightmaps", PropertyId.Empty,
            new LinkPropertyMetadata {Name="unity_Lightmaps", Category=WellKnownPropertyCategories.Material, Edit=new LinkEditingMetadata {ContentType=new TextureContentType {Usage=TextureContentType.TextureType.Color } } } ),
            new TextureMatPropInfo("unity_LightmapsInd", "unity_LightmapsInd", PropertyId.Empty,
            new LinkPropertyMetadata {Name="unity_LightmapsInd", Category=WellKnownPropertyCategories.Material, Edit=new LinkEditingMetadata {ContentType=new TextureContentType {Usage=TextureContentType.TextureType.Color } } } ),
            new TextureMatPropInfo("unity_ShadowMasks", "unity_ShadowMasks", PropertyId.Empty,
            new LinkPropertyMetadata {Name="unity_ShadowMasks", Category=WellKnownPropertyCategories.Material, Edit=new LinkEditingMetadata {ContentType=new TextureContentType {Usage=TextureContentType.TextureType.Color } } } )
        };
        UvPropAndShaderKeys = new List<VectorMatPropInfo> {
            
        };
        // All scalars are floats that default to 0. The editing range is 0 to 1 for the metallic,
        // smoothness and AO values and their masks, and 0 to 5 for the four reflection entries.
        // The last entry sets no UiRangeMin or UiRangeMax, and its second string is upper case
        // with a leading underscore, unlike the others.
        ScalarPropAndShaderKeys = new List<ScalarMatPropInfo> {
            new ScalarMatPropInfo("Metallic Strength", "Metallic_Strength", 0,
            new ScalarPropertyMetadata {Name="Metallic Strength", Category=WellKnownPropertyCategories.Material, Edit=new ScalarEditingMetadata {ScalarType=ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin=0, UiRangeMax=1 } } ),
            new ScalarMatPropInfo("Smoothness", "Smoothness", 0,
            new ScalarPropertyMetadata {Name="Smoothness", Category=WellKnownPropertyCategories.Material, Edit=new ScalarEditingMetadata {ScalarType=ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin=0, UiRangeMax=1 } } ),
            new ScalarMatPropInfo("Metallic Strength Mask", "Metallic_Strength_Mask", 0,
            new ScalarPropertyMetadata {Name="Metallic Strength Mask", Category=WellKnownPropertyCategories.Material, Edit=new ScalarEditingMetadata {ScalarType=ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin=0, UiRangeMax=1 } } ),
            new ScalarMatPropInfo("Smoothness Mask", "Smoothness_Mask", 0,
            new ScalarPropertyMetadata {Name="Smoothness Mask", Category=WellKnownPropertyCategories.Material, Edit=new ScalarEditingMetadata {ScalarType=ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin=0, UiRangeMax=1 } } ),
            new ScalarMatPropInfo("AO Strength", "AO_Strength", 0,
            new ScalarPropertyMetadata {Name="AO Strength", Category=WellKnownPropertyCategories.Material, Edit=new ScalarEditingMetadata {ScalarType=ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin=0, UiRangeMax=1 } } ),
            new ScalarMatPropInfo("AO Strength Mask", "AO_Strength_Mask", 0,
            new ScalarPropertyMetadata {Name="AO Strength Mask", Category=WellKnownPropertyCategories.Material, Edit=new ScalarEditingMetadata {ScalarType=ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin=0, UiRangeMax=1 } } ),
            new ScalarMatPropInfo("Reflection Strength", "Reflection_Strength", 0,
            new ScalarPropertyMetadata {Name="Reflection Strength", Category=WellKnownPropertyCategories.Material, Edit=new ScalarEditingMetadata {ScalarType=ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin=0, UiRangeMax=5 } } ),
            new ScalarMatPropInfo("Reflection Strength Mask", "Reflection_Strength_Mask", 0,
            new ScalarPropertyMetadata {Name="Reflection Strength Mask", Category=WellKnownPropertyCategories.Material, Edit=new ScalarEditingMetadata {ScalarType=ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin=0, UiRangeMax=5 } } ),
            new ScalarMatPropInfo("Reflection Probe Intensity", "Reflection_Probe_Intensity", 0,
            new ScalarPropertyMetadata {Name="Reflection Probe Intensity", Category=WellKnownPropertyCategories.Material, Edit=new ScalarEditingMetadata {ScalarType=ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin=0, UiRangeMax=5 } } ),
            new ScalarMatPropInfo("Reflection Probe Intensity Mask", "Reflection_Probe_Intensity_Mask", 0,
            new ScalarPropertyMetadata {Name="Reflection Probe Intensity Mask", Category=WellKnownPropertyCategories.Material, Edit=new ScalarEditingMetadata {ScalarType=ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin=0, UiRangeMax=5 } } ),
            new ScalarMatPropInfo("Disable Specular Highlights", "_SPECULARHIGHLIGHTS_OFF", 0,
            new ScalarPropertyMetadata {Name="Disable Specular Highlights", Category=WellKnownPropertyCategories.Material, Edit=new ScalarEditingMetadata {ScalarType=ScalarEditingMetadata.ScalarInterpretationEnum.Float } } )
        };
        // The one boolean defaults to false and carries editing metadata with no fields set.
        BooleanPropAndShaderKeys = new List<BooleanMatPropInfo> {
            new BooleanMatPropInfo("Use Mask Map", "Use_Mask_Map", false,
            new BooleanPropertyMetadata {Name="Use Mask Map", Category=WellKnownPropertyCategories.Material, Edit=new BooleanEditingMetadata {} } )
        };
        KeywordPropAndShaderKeys = new List<KeywordMatPropInfo> {

        };
        CustomPropAndShaderKeys = new List<CustomMatPropInfo> {

        };
    }
}
