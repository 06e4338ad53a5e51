#pragma warning disable IDE1006

using System.Collections.Generic;
using Velletra.Base;
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Holo.HoloComponents;
using Velletra.Comm.Prop;

/// <summary>
/// All lists are get-only auto-properties with initializers, so each instance builds its own List
/// objects; callers cannot replace a list, but they can still add or remove entries in it.
/// </summary>
public class UnlitNFTShaderDescription : IShaderDescription
{
    /// <summary>
    /// Static so the graph name can be read without an instance; Key returns the same string, so
    /// the two cannot drift apart.
    /// </summary>
    public static string ShaderGraph_Name => "Shader Graphs/UnlitNFT";

    /// <summary>
    /// Key is simply the shader graph name, so any lookup keyed by Key matches on "Shader
    /// Graphs/UnlitNFT".
    /// </summary>
    public string Key => ShaderGraph_Name;

    /// <summary>
    /// In every entry the first argument equals the metadata Name, and the key is that name with
    /// spaces turned into underscores and an underscore in front: "Shading Multiplier" becomes
    /// "_Shading_Multiplier". Every color has AllowHdr false and UsesAlpha true. Shading Multiplier
    /// is the only color whose default is not all zero: its first three components are 1.0f and its
    /// fourth is 0.0f. Keep a new entry's name, key and metadata Name in step the same way.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new()
    {
        new ColorMatPropInfo("Color", "_Color", new Color4F(0.0f, 0.0f, 0.0f, 0.0f), new ColorPropertyMetadata
        {
            Name = "Color",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ColorEditingMetadata
            {
                AllowHdr = false,
                UsesAlpha = true,
            },
        }),
        new ColorMatPropInfo("Shading Multiplier", "_Shading_Multiplier", new Color4F(1.0f, 1.0f, 1.0f, 0.0f), new ColorPropertyMetadata
        {
            Name = "Shading Multiplier",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ColorEditingMetadata
            {
                AllowHdr = false,
                UsesAlpha = true,
            },
        }),
        new ColorMatPropInfo("Shading Plus", "_Shading_Plus", new Color4F(0.0f, 0.0f, 0.0f, 0.0f), new ColorPropertyMetadata
        {
            Name = "Shading Plus",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ColorEditingMetadata
            {
                AllowHdr = false,
                UsesAlpha = true,
            },
        }),
        new ColorMatPropInfo("AO Multiplier", "_AO_Multiplier", new Color4F(0.0f, 0.0f, 0.0f, 0.0f), new ColorPropertyMetadata
        {
            Name = "AO Multiplier",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ColorEditingMetadata
            {
                AllowHdr = false,
                UsesAlpha = true,
            },
        }),
        new ColorMatPropInfo("Fresnel Multiplier", "_Fresnel_Multiplier", new Color4F(0.0f, 0.0f, 0.0f, 0.0f), new ColorPropertyMetadata
        {
            Name = "Fresnel Multiplier",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ColorEditingMetadata
            {
                AllowHdr = false,
                UsesAlpha = true,
            },
        }),
        new ColorMatPropInfo("Voronoi Color", "_Voronoi_Color", new Color4F(0.0f, 0.0f, 0.0f, 0.0f), new ColorPropertyMetadata
        {
            Name = "Voronoi Color",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ColorEditingMetadata
            {
                AllowHdr = false,
                UsesAlpha = true,
            },
        }),
        new ColorMatPropInfo("Noise Color", "_Noise_Color", new Color4F(0.0f, 0.0f, 0.0f, 0.0f), new ColorPropertyMetadata
        {
            Name = "Noise Color",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ColorEditingMetadata
            {
                AllowHdr = false,
                UsesAlpha = true,
            },
        }),
    };

    /// <summary>
    /// Empty rather than null, so code that loops over the vector entries sees zero items instead
    /// of failing.
    /// </summary>
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new()
    {
    };
    /// <summary>
    /// Both textures start with PropertyId.Empty as their default link and declare
    /// TextureType.LinearMap as their content usage in the editor metadata. Their keys follow the
    /// same name-to-key rule as the colors, so "AO" maps to "_AO".
    /// </summary>
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new()
    {
        new TextureMatPropInfo("Shading", "_Shading", PropertyId.Empty, new LinkPropertyMetadata
        {
            Name = "Shading",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata
            {
                ContentType = new TextureContentType
                {
                    Usage = TextureContentType.TextureType.LinearMap,
                },
            },
        }),
        new TextureMatPropInfo("AO", "_AO", PropertyId.Empty, new LinkPropertyMetadata
        {
            Name = "AO",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata
            {
                ContentType = new TextureContentType
                {
                    Usage = TextureContentType.TextureType.LinearMap,
                },
            },
        }),
    };
    /// <summary>
    /// The UV list uses the same VectorMatPropInfo type as the vector list and, like it, is
    /// initialized empty rather than left null.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new()
    {
    };
    /// <summary>
    /// All nine scalars are UnboundNumber with null UiRangeMin, UiRangeMax and UiIncrement, so the
    /// metadata sets no editor range or step. Defaults are doubles: 1.0 for most, with three
    /// exceptions: Voronoi Angle 25.0, Voronoi Density 3.0 and Noise Size 500.0. A new scalar
    /// should follow the same pattern of display name and key, such as "Noise Power" and
    /// "_Noise_Power".
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new()
    {
        new ScalarMatPropInfo("Shading Contrast", "_Shading_Contrast", 1.0, new ScalarPropertyMetadata
        {
            Name = "Shading Contrast",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.UnboundNumber,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null,
            },
        }),
        new ScalarMatPropInfo("AO Intensity", "_AO_Intensity", 1.0, new ScalarPropertyMetadata
        {
            Name = "AO Intensity",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.UnboundNumber,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null,
            },
        }),
        new ScalarMatPropInfo("AO Contrast", "_AO_Contrast", 1.0, new ScalarPropertyMetadata
        {
            Name = "AO Contrast",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.UnboundNumber,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null,
            },
        }),
        new ScalarMatPropInfo("Fresnel Power", "_Fresnel_Power", 1.0, new ScalarPropertyMetadata
        {
            Name = "Fresnel Power",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.UnboundNumber,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null,
            },
        }),
        new ScalarMatPropInfo("Voronoi Power", "_Voronoi_Power", 1.0, new ScalarPropertyMetadata
        {
            Name = "Voronoi Power",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.UnboundNumber,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null,
            },
        }),
        new ScalarMatPropInfo("Voronoi Angle", "_Voronoi_Angle", 25.0, new ScalarPropertyMetadata
        {
            Name = "Voronoi Angle",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.UnboundNumber,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null,
            },
        }),
        new ScalarMatPropInfo("Voronoi Density", "_Voronoi_Density", 3.0, new ScalarPropertyMetadata
        {
            Name = "Voronoi Density",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.UnboundNumber,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null,
            },
        }),
        new ScalarMatPropInfo("Noise Size", "_Noise_Size", 500.0, new ScalarPropertyMetadata
        {
            Name = "Noise Size",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.UnboundNumber,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null,
            },
        }),
        new ScalarMatPropInfo("Noise Power", "_Noise_Power", 1.0, new ScalarPropertyMetadata
        {
            Name = "Noise Power",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.UnboundNumber,
                UiRangeMin = null,
                UiRangeMax = null,
                UiIncrement = null,
            },
        }),
    };
    /// <summary>
    /// All seven booleans default to false and use a default-constructed BooleanEditingMetadata.
    /// The "Use" entries and the two "Reverse" entries are separate properties here; nothing in
    /// this class links one flag to another or to the color, texture and scalar entries with
    /// similar names.
    /// </summary>
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new()
    {
        new BooleanMatPropInfo("Use Shading", "_Use_Shading", false, new BooleanPropertyMetadata
        {
            Name = "Use Shading",
            Category = WellKnownPropertyCategories.Material,
            Edit = new BooleanEditingMetadata(),
        }),
        new BooleanMatPropInfo("Use AO", "_Use_AO", false, new BooleanPropertyMetadata
        {
            Name = "Use AO",
            Category = WellKnownPropertyCategories.Material,
            Edit = new BooleanEditingMetadata(),
        }),
        new BooleanMatPropInfo("Use Fresnel", "_Use_Fresnel", false, new BooleanPropertyMetadata
        {
            Name = "Use Fresnel",
            Category = WellKnownPropertyCategories.Material,
            Edit = new BooleanEditingMetadata(),
        }),
        new BooleanMatPropInfo("Fresnel Reverse", "_Fresnel_Reverse", false, new BooleanPropertyMetadata
        {
            Name = "Fresnel Reverse",
            Category = WellKnownPropertyCategories.Material,
            Edit = new BooleanEditingMetadata(),
        }),
        new BooleanMatPropInfo("Use Voronoi", "_Use_Voronoi", false, new BooleanPropertyMetadata
        {
            Name = "Use Voronoi",
            Category = WellKnownPropertyCategories.Material,
            Edit = new BooleanEditingMetadata(),
        }),
        new BooleanMatPropInfo("Voronoi Reverse", "_Voronoi_Reverse", false, new BooleanPropertyMetadata
        {
            Name = "Voronoi Reverse",
            Category = WellKnownPropertyCategories.Material,
            Edit = new BooleanEditingMetadata(),
        }),
        new BooleanMatPropInfo("Use Noise", "_Use_Noise", false, new BooleanPropertyMetadata
        {
            Name = "Use Noise",
            Category = WellKnownPropertyCategories.Material,
            Edit = new BooleanEditingMetadata(),
        }),
    };
    /// <summary>
    /// No keyword properties are declared, and CalculateRenderOrder does not read keywords either.
    /// </summary>
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new()
    {
    };
    /// <summary>
    /// Initialized empty, so this description adds no custom material properties.
    /// </summary>
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new()
    {
    };

    /// <summary>
    /// The currKeywords argument is never read, so the result is 2000 for every input: an empty
    /// array, a null reference and a full keyword list all give 2000.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords) => 2000;

    /// <summary>
    /// The body is empty, so a call does not read or change the given component.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }
}
