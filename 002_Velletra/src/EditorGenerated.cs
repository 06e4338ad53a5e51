/*
 * Describes two shader graphs to the material system as IShaderDescription objects. Each one
 * supplies the graph name as its lookup key, a fixed render order, and lists that pair an
 * editor-facing label with a shader property reference and editing metadata. Both classes hold
 * only fixed data: CalculateRenderOrder ignores its keywords, UpgradeOldShaderKeywords leaves the
 * component alone, and each property list is filled once by its initializer. The two classes share
 * the Albedo, Combination and Normal textures and five scalar multipliers, with the same reference
 * strings and defaults. They differ only in the emissive texture entry and in one extra scalar on
 * the mask variant.
 */
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;
using System.Collections.Generic;

/// <summary>
/// Reports the properties of the "Shader Graphs/StandardNFT_EmissiveMask" graph. An instance holds
/// no state beyond its property lists, and each new instance builds its own copies of those lists.
/// </summary>
public class StandardNFT_EmissiveMaskShaderDescription : IShaderDescription
{
    /// <summary>
    /// The keywords are never read, so the result is 2000 for any input, including an empty array
    /// or null.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 2000;
    }

    /// <summary>
    /// The body is empty, so whatever component is passed, including null, comes back from this
    /// call unchanged.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }

    /// <summary>
    /// This is static so the name can be read without creating an instance. Key returns this same
    /// string, so editing it here changes both the static name and the lookup key.
    /// </summary>
    public static string ShaderGraph_Name { get { return "Shader Graphs/StandardNFT_EmissiveMask"; } }
    /// <summary>
    /// Key is the instance-level view of ShaderGraph_Name. Any code that finds this description by
    /// key must use the exact string above, prefix included.
    /// </summary>
    public string Key { get { return ShaderGraph_Name; } }

    /// <summary>
    /// Get-only with an initializer, so callers cannot replace the list but can still add or remove
    /// entries. Each instance starts with its own empty list rather than null, so iterating it
    /// yields nothing. The same holds for every other empty list in both classes.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>
    {
    };

    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
    {
    };

    /// <summary>
    /// Four texture slots are listed. Each entry repeats its label as the first argument and as the
    /// metadata Name, so renaming one without the other leaves them disagreeing. Every slot passes
    /// PropertyId.Empty and is filed under the Material category.
    /// </summary>
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>
    {
         new TextureMatPropInfo("Albedo","Texture2D_4D03C2A7",PropertyId.Empty,new LinkPropertyMetadata
            {
                Edit = new LinkEditingMetadata
                {
                    ContentType = new TextureContentType
                    {
                        Usage = TextureContentType.TextureType.DefaultTexture,
                    },
                },
                Name = "Albedo",
                Category = WellKnownPropertyCategories.Material,
            }),
         new TextureMatPropInfo("Combination","Texture2D_E31C9C44",PropertyId.Empty,new LinkPropertyMetadata
            {
                Edit = new LinkEditingMetadata
                {
                    ContentType = new TextureContentType
                    {
                        Usage = TextureContentType.TextureType.DataTexture,
                    },
                },
                Name = "Combination",
                Category = WellKnownPropertyCategories.Material,
            }),
         new TextureMatPropInfo("Normal","Texture2D_7C404AC7",PropertyId.Empty,new LinkPropertyMetadata
            {
                Edit = new LinkEditingMetadata
                {
                    ContentType = new TextureContentType
                    {
                        Usage = TextureContentType.TextureType.Normal,
                    },
                },
                Name = "Normal",
                Category = WellKnownPropertyCategories.Material,
            }),
         new TextureMatPropInfo("Emissive Mask","Texture2D_2DDF89BA",PropertyId.Empty,new LinkPropertyMetadata
            {
                Edit = new LinkEditingMetadata
                {
                    ContentType = new TextureContentType
                    {
                        Usage = TextureContentType.TextureType.DefaultTexture,
                    },
                },
                Name = "Emissive Mask",
                Category = WellKnownPropertyCategories.Material,
            }),
    };

    /// <summary>
    /// No UV entries are declared, so this description offers no UV-type vector properties.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
    {
    };

    /// <summary>
    /// Six scalar multipliers, each with its default value as the third argument. In every entry,
    /// UiRangeMin, UiRangeMax and UiIncrement are null, so the metadata sets no range or step. All
    /// of them use the Standard scalar interpretation.
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>
    {
         new ScalarMatPropInfo("Albedo Multiplier","Vector1_A4FE606A",0.800000011920929d,new ScalarPropertyMetadata
            {
                 Edit = new ScalarEditingMetadata
                 {
                     UiRangeMin              = null,
                     UiRangeMax              = null,
                     UiIncrement             = null,
                     ScalarType              = ScalarEditingMetadata.ScalarInterpretationEnum.Standard,
                 },
                 Name = "Albedo Multiplier",
                 Category = WellKnownPropertyCategories.Material,
            }),
         new ScalarMatPropInfo("Emission Multiplier","Vector1_AA6DE798",0.5d,new ScalarPropertyMetadata
            {
                 Edit = new ScalarEditingMetadata
                 {
                     UiRangeMin              = null,
                     UiRangeMax              = null,
                     UiIncrement             = null,
                     ScalarType              = ScalarEditingMetadata.ScalarInterpretationEnum.Standard,
                 },
                 Name = "Emission Multiplier",
                 Category = WellKnownPropertyCategories.Material,
            }),
         new ScalarMatPropInfo("Smoothness Multiplier","Vector1_971CE768",1d,new ScalarPropertyMetadata
            {
                 Edit = new ScalarEditingMetadata
                 {
                     UiRangeMin              = null,
                     UiRangeMax              = null,
                     UiIncrement             = null,
                     ScalarType              = ScalarEditingMetadata.ScalarInterpretationEnum.Standard,
                 },
                 Name = "Smoothness Multiplier",
                 Category = WellKnownPropertyCategories.Material,
            }),
         new ScalarMatPropInfo("Metallic Multiplier","Vector1_980FE249",1d,new ScalarPropertyMetadata
            {
                 Edit = new ScalarEditingMetadata
                 {
                     UiRangeMin              = null,
                     UiRangeMax              = null,
                     UiIncrement             = null,
                     ScalarType              = ScalarEditingMetadata.ScalarInterpretationEnum.Standard,
                 },
                 Name = "Metallic Multiplier",
                 Category = WellKnownPropertyCategories.Material,
            }),
         new ScalarMatPropInfo("AO Blend","Vector1_FEDEF69B",1d,new ScalarPropertyMetadata
            {
                 Edit = new ScalarEditingMetadata
                 {
                     UiRangeMin              = null,
                     UiRangeMax              = null,
                     UiIncrement             = null,
                     ScalarType              = ScalarEditingMetadata.ScalarInterpretationEnum.Standard,
                 },
                 Name = "AO Blend",
                 Category = WellKnownPropertyCategories.Material,
            }),
         new ScalarMatPropInfo("Emissive Mask Multiplier","Vector1_DDD50C29",0d,new ScalarPropertyMetadata
            {
                 Edit = new ScalarEditingMetadata
                 {
                     UiRangeMin              = null,
                     UiRangeMax              = null,
                     UiIncrement             = null,
                     ScalarType              = ScalarEditingMetadata.ScalarInterpretationEnum.Standard,
                 },
                 Name = "Emissive Mask Multiplier",
                 Category = WellKnownPropertyCategories.Material,
            }),
    };

    /// <summary>
    /// The boolean, keyword and custom lists below are all empty, so this description declares no
    /// entries of those kinds.
    /// </summary>
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo>
    {
    };

    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo>
    {
    };

    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo>
    {
    };

}


/// <summary>
/// Describes "Shader Graphs/StandardNFT_emissive" with the same layout as the mask variant above.
/// Here the emissive texture is Emissive Map, and there are five scalars instead of six.
/// </summary>
public class StandardNFT_emissiveShaderDescription : IShaderDescription
{
    /// <summary>
    /// As in the mask variant, currKeywords is ignored and the same constant 2000 is returned for
    /// every input.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 2000;
    }

    /// <summary>
    /// Like the mask variant, this makes no change to the passed component.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }

    /// <summary>
    /// Shares the "Shader Graphs/" prefix with the mask variant but names a different graph. Key
    /// below returns this string, so each description resolves to its own graph.
    /// </summary>
    public static string ShaderGraph_Name { get { return "Shader Graphs/StandardNFT_emissive"; } }
    public string Key { get { return ShaderGraph_Name; } }

    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>
    {
    };

    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
    {
    };

    /// <summary>
    /// The first three entries match the mask variant exactly, including reference strings, usages
    /// and category.
    /// </summary>
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>
    {
         new TextureMatPropInfo("Albedo","Texture2D_4D03C2A7",PropertyId.Empty,new LinkPropertyMetadata
            {
                Edit = new LinkEditingMetadata
                {
                    ContentType = new TextureContentType
                    {
                        Usage = TextureContentType.TextureType.DefaultTexture,
                    },
                },
                Name = "Albedo",
                Category = WellKnownPropertyCategories.Material,
            }),
         new TextureMatPropInfo("Combination","Texture2D_E31C9C44",PropertyId.Empty,new LinkPropertyMetadata
            {
                Edit = new LinkEditingMetadata
                {
                    ContentType = new TextureContentType
                    {
                        Usage = TextureContentType.TextureType.DataTexture,
                    },
                },
                Name = "Combination",
                Category = WellKnownPropertyCategories.Material,
            }),
         new TextureMatPropInfo("Normal","Texture2D_7C404AC7",PropertyId.Empty,new LinkPropertyMetadata
            {
                Edit = new LinkEditingMetadata
                {
                    ContentType = new TextureContentType
                    {
                        Usage = TextureContentType.TextureType.Normal,
                    },
                },
                Name = "Normal",
                Category = WellKnownPropertyCategories.Material,
            }),
         new TextureMatPropInfo("Emissive Map","Emissive_Map",PropertyId.Empty,new LinkPropertyMetadata
            {
                Edit = new LinkEditingMetadata
                {
                    ContentType = new TextureContentType
                    {
                        Usage = TextureContentType.TextureType.DefaultTexture,
                    },
                },
                Name = "Emissive Map",
                Category = WellKnownPropertyCategories.Material,
            }),
    };

    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
    {
    };

    /// <summary>
    /// The same five scalars and defaults as the mask variant, in the same order, without Emissive
    /// Mask Multiplier.
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>
    {
         new ScalarMatPropInfo("Albedo Multiplier","Vector1_A4FE606A",0.800000011920929d,new ScalarPropertyMetadata
            {
                 Edit = new ScalarEditingMetadata
                 {
                     UiRangeMin              = null,
                     UiRangeMax              = null,
                     UiIncrement             = null,
                     ScalarType              = ScalarEditingMetadata.ScalarInterpretationEnum.Standard,
                 },
                 Name = "Albedo Multiplier",
                 Category = WellKnownPropertyCategories.Material,
            }),
         new ScalarMatPropInfo("Emission Multiplier","Vector1_AA6DE798",0.5d,new ScalarPropertyMetadata
            {
                 Edit = new ScalarEditingMetadata
                 {
                     UiRangeMin              = null,
                     UiRangeMax              = null,
                     UiIncrement             = null,
                     ScalarType              = ScalarEditingMetadata.ScalarInterpretationEnum.Standard,
                 },
                 Name = "Emission Multiplier",
                 Category = WellKnownPropertyCategories.Material,
            }),
         new ScalarMatPropInfo("Smoothness Multiplier","Vector1_971CE768",1d,new ScalarPropertyMetadata
            {
                 Edit = new ScalarEditingMetadata
                 {
                     UiRangeMin              = null,
                     UiRangeMax              = null,
                     UiIncrement             = null,
                     ScalarType              = ScalarEditingMetadata.ScalarInterpretationEnum.Standard,
                 },
                 Name = "Smoothness Multiplier",
                 Category = WellKnownPropertyCategories.Material,
            }),
         new ScalarMatPropInfo("Metallic Multiplier","Vector1_980FE249",1d,new ScalarPropertyMetadata
            {
                 Edit = new ScalarEditingMetadata
                 {
                     UiRangeMin              = null,
                     UiRangeMax              = null,
                     UiIncrement             = null,
                     ScalarType              = ScalarEditingMetadata.ScalarInterpretationEnum.Standard,
                 },
                 Name = "Metallic Multiplier",
                 Category = WellKnownPropertyCategories.Material,
            }),
         new ScalarMatPropInfo("AO Blend","Vector1_FEDEF69B",1d,new ScalarPropertyMetadata
            {
                 Edit = new ScalarEditingMetadata
                 {
                     UiRangeMin              = null,
                     UiRangeMax              = null,
                     UiIncrement             = null,
                     ScalarType              = ScalarEditingMetadata.ScalarInterpretationEnum.Standard,
                 },
                 Name = "AO Blend",
                 Category = WellKnownPropertyCategories.Material,
            }),
    };

    /// <summary>
    /// The boolean, keyword and custom lists are empty here too, matching the mask variant.
    /// </summary>
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo>
    {
    };

    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo>
    {
    };

    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo>
    {
    };

}
