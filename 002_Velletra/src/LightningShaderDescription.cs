/*
 * Describes the editable material properties of the lightning particle shader for the holo
 * material system. Get-only lists, each built once per instance, pair a display name with a shader
 * property key, a default value and editor metadata. The lists are grouped by value kind: color,
 * texture, UV offset/scale, scalar, plus empty vector, boolean, keyword and custom lists. A fixed
 * render order and a keyword upgrade that makes no changes complete the IShaderDescription
 * contract.
 */
using Velletra.Base.Math;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;
using System.Collections.Generic;
using static Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types;
using static Velletra.Comm.Prop.ScalarProp.ScalarEditingMetadata;
using ColorProp = Velletra.Comm.Prop.ColorProp;
using LinkProp = Velletra.Comm.Prop.LinkProp;
using ScalarProp = Velletra.Comm.Prop.ScalarProp;
using VectorProp = Velletra.Comm.Prop.VectorProp;


/// <summary>
/// The static ShaderGraph_Name and the instance Key return the same string, so this description can
/// be matched by shader name with or without an instance.
/// </summary>
public class LightningShaderDescription : IShaderDescription
{


    /// <summary>
    /// Static, so code can read the shader name without building the property lists that each
    /// instance allocates.
    /// </summary>
    public static string ShaderGraph_Name
    {
     get {
	 return "Hovl/Particles/Lightning";
	}
    }
    /// <summary>
    /// Forwards to ShaderGraph_Name so the two values cannot drift apart.
    /// </summary>
    public string Key
    {
     get {
	 return ShaderGraph_Name;
	}
    }
    /// <summary>
    /// One tint entry bound to "_Color", defaulting to opaque white (1,1,1,1); alpha is editable
    /// but HDR values are not.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
    = new List<ColorMatPropInfo>
    {



        new ColorMatPropInfo("Color", "_Color", new Color4F(1f,1f,1f,1f), new ColorProp.ColorPropertyMetadata
        {
            Name = "Color",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ColorProp.ColorEditingMetadata
            {
               AllowHdr = false,
               UsesAlpha = true
        }})


    };

    /// <summary>
    /// Left empty rather than null, so callers can iterate every list without null checks.
    /// </summary>
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
    = new List<VectorMatPropInfo>
    {




    };

    /// <summary>
    /// Three 2D texture slots, each starting with PropertyId.Empty, meaning no texture is linked
    /// until one is assigned. Each shader key here is reused by a matching entry in
    /// UvPropAndShaderKeys.
    /// </summary>
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
     = new List<TextureMatPropInfo>
     {



        new TextureMatPropInfo("Main Texture", "_MainTexture", PropertyId.Empty, new LinkProp.LinkPropertyMetadata
        {
            Name = "Main Texture",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata
            {
                ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Texture2D }
            }
        }),
        new TextureMatPropInfo("Noise", "_Noise", PropertyId.Empty, new LinkProp.LinkPropertyMetadata
        {
            Name = "Noise",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata
            {
                ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Texture2D }
            }
        }),
        new TextureMatPropInfo("Flow Map", "_FlowMap", PropertyId.Empty, new LinkProp.LinkPropertyMetadata
        {
            Name = "Flow Map",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata
            {
                ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Texture2D }
            }
        })


    };


    /// <summary>
    /// Each entry targets the same shader key as its texture above ("_MainTexture", "_Noise",
    /// "_FlowMap") rather than a key of its own, so it edits that texture's offset and scale. All
    /// three share the generator reference "_Uvs" and are flagged Advanced.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
     = new List<VectorMatPropInfo>
     {





        new VectorMatPropInfo("Main Texture_Uvs", "_MainTexture",
        new VectorProp.VectorGeneratorRef(new PropertyId("_Uvs")),
        new VectorProp.VectorPropertyMetadata
        {
            Name = "Main Texture UV Offset",
            Category = WellKnownPropertyCategories.Material,
            Edit = new VectorProp.VectorEditingMetadata
            {
                Usage = VectorInterpretationEnum.TextureUvOffsetScale
            },
            Advanced = true,
        }),
        new VectorMatPropInfo("Noise_Uvs", "_Noise",
        new VectorProp.VectorGeneratorRef(new PropertyId("_Uvs")),
        new VectorProp.VectorPropertyMetadata
        {
            Name = "Noise UV Offset",
            Category = WellKnownPropertyCategories.Material,
            Edit = new VectorProp.VectorEditingMetadata
            {
                Usage = VectorInterpretationEnum.TextureUvOffsetScale
            },
            Advanced = true,
        }),
        new VectorMatPropInfo("Flow Map_Uvs", "_FlowMap",
        new VectorProp.VectorGeneratorRef(new PropertyId("_Uvs")),
        new VectorProp.VectorPropertyMetadata
        {
            Name = "Flow Map UV Offset",
            Category = WellKnownPropertyCategories.Material,
            Edit = new VectorProp.VectorEditingMetadata
            {
                Usage = VectorInterpretationEnum.TextureUvOffsetScale
            },
            Advanced = true,
        })

    };

    /// <summary>
    /// Eight scalars with defaults from 0 to 30. Only "Soft Particles Factor" sets a UI range; the
    /// others leave min, max and increment null, so their metadata sets no editor limits. "Use
    /// Shinny" and "Use depth?" are also declared here as scalars defaulting to 0, since
    /// BooleanPropAndShaderKeys has no entries. Changing a key string breaks the link to the shader
    /// property of that name.
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
         = new List<ScalarMatPropInfo>
         {





        new ScalarMatPropInfo("V Flow Speed", "_VFlowSpeed", 2f, new ScalarProp.ScalarPropertyMetadata
        {
            Name = "V Flow Speed",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarInterpretationEnum.Simple,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null
            }
        }),
        new ScalarMatPropInfo("U Flow Speed", "_UFlowSpeed", 4f, new ScalarProp.ScalarPropertyMetadata
        {
            Name = "U Flow Speed",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarInterpretationEnum.Simple,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null
            }
        }),
        new ScalarMatPropInfo("Flow Strength", "_FlowStrength", 0.1f, new ScalarProp.ScalarPropertyMetadata
        {
            Name = "Flow Strength",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarInterpretationEnum.Simple,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null
            }
        }),
        new ScalarMatPropInfo("Emission", "_Emission", 2f, new ScalarProp.ScalarPropertyMetadata
        {
            Name = "Emission",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarInterpretationEnum.Simple,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null
            }
        }),
        new ScalarMatPropInfo("Shinny Speed", "_ShinnySpeed", 30f, new ScalarProp.ScalarPropertyMetadata
        {
            Name = "Shinny Speed",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarInterpretationEnum.Simple,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null
            }
        }),
        new ScalarMatPropInfo("Use Shinny", "_UseShinny", 0f, new ScalarProp.ScalarPropertyMetadata
        {
            Name = "Use Shinny",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarInterpretationEnum.Simple,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null
            }
        }),
        new ScalarMatPropInfo("Use depth?", "_Usedepth", 0f, new ScalarProp.ScalarPropertyMetadata
        {
            Name = "Use depth?",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarInterpretationEnum.Simple,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null
            }
        }),
        new ScalarMatPropInfo("Soft Particles Factor", "_InvFade", 1f, new ScalarProp.ScalarPropertyMetadata
        {
            Name = "Soft Particles Factor",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarInterpretationEnum.Simple,
                UiRangeMin = 0.00999999977648258,
                UiRangeMax = 3,
                UiIncrement = null

            }
        })



    };

    /// <summary>
    /// Empty: the on/off style values of this shader are held as scalars in ScalarPropAndShaderKeys
    /// instead.
    /// </summary>
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
    = new List<BooleanMatPropInfo>
    {
    };

    /// <summary>
    /// No keyword entries, so CalculateRenderOrder has no keyword-driven case to handle.
    /// </summary>
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
    = new List<KeywordMatPropInfo>
    {

    };


    /// <summary>
    /// Empty list so consumers see zero custom entries rather than null.
    /// </summary>
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }
    = new List<CustomMatPropInfo>
    {

    };



    /// <summary>
    /// Returns 3000 for any input, including null or an empty array, because currKeywords is never
    /// read. Adding keyword entries does not change the order unless this method is changed to read
    /// them.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords) => 3000;


    /// <summary>
    /// Makes no changes to gma, which matches the empty keyword list above.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {

    }
}
