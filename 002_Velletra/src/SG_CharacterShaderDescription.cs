/*
 * Describes one shader graph for material sync by implementing IShaderDescription: a fixed render
 * order, a keyword upgrade that does nothing, a key taken from the static shader graph name, and
 * one list per property kind. Each list entry pairs a synced property name with the shader
 * property it drives, plus a default value and editing metadata; in every entry here the two names
 * are identical. Only the color, texture and scalar lists have entries, while the vector, UV,
 * boolean, keyword and custom lists are empty. The lists are get-only auto-properties with
 * initializers, so each instance builds its own lists, and in-place edits to one instance's lists
 * do not reach another.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Holo.HoloComponents;

/// <summary>
/// Describes the character shader graph for Velletra material sync: each list entry pairs a synced
/// property name with the shader property it drives, plus its default and editing metadata.
/// </summary>
public class SG_CharacterShaderDescription : IShaderDescription
{
    // Usually, you'd just return a const number, like 2000.
    // However, this gets complicated with some transparent shaders, who base their render order on the existence / non-existence / value of a specific keyword on the shader!
    // This complication merits this extra function--it is called after state updates, when a material asset's properties get updated in some way.
    public int CalculateRenderOrder(string[] currKeywords)
    {
        // The keyword array is never read, so every call returns 2450 whatever is passed: null, an
        // empty array, or any set of keywords. For example, a material with two keywords enabled
        // and one with none both get 2450. A keyword-dependent order would need this method to
        // branch on currKeywords, and nothing in this class does so, which fits the keyword list
        // below being empty.
        return 2450;
    }

    // Usually, there is nothing special that needs to be done here
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }

    /// <summary>
    /// Static so the shader graph name can be read without creating an instance of the description.
    /// The instance Key property returns this same value, so the two cannot drift apart.
    /// </summary>
    public static string ShaderGraph_Name
    {
        get
        {
            // The same literal is returned on every get. Key reads this property rather than
            // keeping its own copy, so changing the text here changes Key as well.
            return "Shader Graphs/SG_Character";
        }
    }

    #region IShaderDescription implementation

    /// <summary>
    /// Meets the interface's key member by forwarding to ShaderGraph_Name, so any caller that reads
    /// Key through the interface gets the shader graph name string.
    /// </summary>
    public string Key
    {
        get
        {
            // Returns the static property's value instead of reading a stored field, so an
            // instance keeps no state of its own for its key.
            return ShaderGraph_Name;
        }
    }

    // Yeah, yeah, I know this is a lookup table we could auto-generate... but I wanted it exposed so that unique additions / modifications could be included easily, and also these are easily alterable at runtime (for users!)


    // Color Properties
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>()
    {
        new ColorMatPropInfo("Color_Set", "Color_Set", new Color4F(1, 1, 1, 0), new ColorPropertyMetadata()
        {
            Name = "Color_Set",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ColorEditingMetadata()
            {
                AllowHdr = false,
                UsesAlpha = true,
            }
        }),
    };

    // Vector Properties
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>()
    {
    };

    // Texture Properties
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>()
    {
        new TextureMatPropInfo("BaseColor", "BaseColor", PropertyId.Empty, new LinkPropertyMetadata()
        {
            Name = "BaseColor",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata()
            {
                ContentType = new TextureContentType()
                {
                    Usage = TextureContentType.TextureType.Albedo,
                },
            }
        }),
        new TextureMatPropInfo("Normal", "Normal", PropertyId.Empty, new LinkPropertyMetadata()
        {
            Name = "Normal",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata()
            {
                ContentType = new TextureContentType()
                {
                    Usage = TextureContentType.TextureType.Normal,
                },
            }
        }),
        new TextureMatPropInfo("M_A_R", "M_A_R", PropertyId.Empty, new LinkPropertyMetadata()
        {
            Name = "M_A_R",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata()
            {
                ContentType = new TextureContentType()
                {
                    Usage = TextureContentType.TextureType.Albedo,
                },
            }
        }),
        new TextureMatPropInfo("Emissive_Mask", "Emissive_Mask", PropertyId.Empty, new LinkPropertyMetadata()
        {
            Name = "Emissive_Mask",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata()
            {
                ContentType = new TextureContentType()
                {
                    Usage = TextureContentType.TextureType.Albedo,
                },
            }
        }),

        new TextureMatPropInfo("unity_Lightmaps", "unity_Lightmaps", PropertyId.Empty, new LinkPropertyMetadata()
        {
            Name = "unity_Lightmaps",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata()
            {
                ContentType = new TextureContentType()
                {
                    Usage = TextureContentType.TextureType.Albedo,
                },
            }
        }),
        new TextureMatPropInfo("unity_LightmapsInd", "unity_LightmapsInd", PropertyId.Empty, new LinkPropertyMetadata()
        {
            Name = "unity_LightmapsInd",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata()
            {
                ContentType = new TextureContentType()
                {
                    Usage = TextureContentType.TextureType.Albedo,
                },
            }
        }),
        new TextureMatPropInfo("unity_ShadowMasks", "unity_ShadowMasks", PropertyId.Empty, new LinkPropertyMetadata()
        {
            Name = "unity_ShadowMasks",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata()
            {
                ContentType = new TextureContentType()
                {
                    Usage = TextureContentType.TextureType.Albedo,
                },
            }
        }),
    };

    // UV Hints
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>()
    {
    };

    // Float / Range Properties
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>()
    {
        new ScalarMatPropInfo("Normal_Intensity", "Normal_Intensity", 1, new ScalarPropertyMetadata()
        {
            Name = "Normal_Intensity",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata()
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                UiRangeMin = 0,
                UiRangeMax = 1,
            }
        }),
        new ScalarMatPropInfo("Metallic_Intensity", "Metallic_Intensity", 1, new ScalarPropertyMetadata()
        {
            Name = "Metallic_Intensity",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata()
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                UiRangeMin = 0,
                UiRangeMax = 2,
            }
        }),
        new ScalarMatPropInfo("AO_Intensity", "AO_Intensity", 1, new ScalarPropertyMetadata()
        {
            Name = "AO_Intensity",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata()
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                UiRangeMin = 0,
                UiRangeMax = 2,
            }
        }),
        new ScalarMatPropInfo("Roughness_Intensity", "Roughness_Intensity", 1, new ScalarPropertyMetadata()
        {
            Name = "Roughness_Intensity",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata()
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                UiRangeMin = 0,
                UiRangeMax = 2,
            }
        }),
        new ScalarMatPropInfo("Emissive_Intensity", "Emissive_Intensity", 1, new ScalarPropertyMetadata()
        {
            Name = "Emissive_Intensity",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata()
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                UiRangeMin = null,
                UiRangeMax = null,
            }
        }),
    };

    // Toggles / Bool Properties
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo>()
    {
    };

    /// <summary>
    /// Empty, so this description declares no shader keywords for sync; this matches
    /// CalculateRenderOrder ignoring its keyword argument. Adding entries here would not by itself
    /// change the render order, because that method would still return its constant.
    /// </summary>
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo>()
    {
    };

    /// <summary>
    /// Also empty. Like the other lists it is created per instance by its initializer, so entries
    /// added at runtime exist only in that instance and are not present in a newly built
    /// description object.
    /// </summary>
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo>()
    {
    };

    #endregion
}
