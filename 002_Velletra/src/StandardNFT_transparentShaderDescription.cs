/*
 * Describes the shader named "Shader Graphs/StandardNFT_transparent" to code that works through
 * IShaderDescription. It gives a fixed render order and a key equal to that shader name, plus
 * eight typed lists of property entries that the constructor builds once. Only the texture and
 * scalar lists hold entries. Each entry pairs a display name, repeated as the metadata Name in the
 * Material category, with a second key string and editing metadata. Keyword upgrading does
 * nothing, so the only required order is construction before reading the lists.
 */
using System.Collections.Generic;
using Velletra.Comm.Content;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop;
using Velletra.Holo.HoloComponents;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using ScalarProp = Velletra.Comm.Prop.ScalarProp;

public class StandardNFT_transparentShaderDescription : IShaderDescription
{
    /// <summary>
    /// Ignores currKeywords and returns the constant 2450, so no keyword combination changes this
    /// shader's order. Because the array is never read, a null or empty array gives the same
    /// result.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 2450;
    }

    /// <summary>
    /// Leaves the component untouched. This description declares no keyword entries, so there is
    /// nothing for the call to rewrite.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }

    /// <summary>
    /// Static so the name can be read without an instance. Key forwards to this property, so
    /// editing the string changes Key as well.
    /// </summary>
    public static string ShaderGraph_Name => "Shader Graphs/StandardNFT_transparent";

    public string Key => ShaderGraph_Name;

    /// <summary>
    /// Get-only auto-properties, each assigned exactly once in the constructor and never replaced
    /// afterwards. The List instances themselves can still be modified by callers.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }

    public StandardNFT_transparentShaderDescription()
    {
        // Categories without properties get empty lists, not null, so every list property is
        // non-null after construction.
        ColorPropAndShaderKeys = new List<ColorMatPropInfo>() { };

        VectorPropAndShaderKeys = new List<VectorMatPropInfo>()
        {
        };

        // Four texture links, each with PropertyId.Empty and a TextureContentType usage
        // (BaseColor, CombinationMap, NormalMap, OpacityMap) that tags what kind of texture the
        // link expects. Only OpacityMap uses the same string for display name and key; the other
        // three keys differ from their names.
        TexturePropAndShaderKeys = new List<TextureMatPropInfo>()
        {
            new TextureMatPropInfo("Albedo", "Texture2D_4D03C2A7",
                PropertyId.Empty, new LinkPropertyMetadata
                { 
                    Name = "Albedo", Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.BaseColor}}
                }),
            new TextureMatPropInfo("Combination", "Texture2D_E31C9C44",
                PropertyId.Empty, new LinkPropertyMetadata
                { 
                    Name = "Combination", Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.CombinationMap}}
                }),
            new TextureMatPropInfo("Normal", "Texture2D_7C404AC7",
                PropertyId.Empty, new LinkPropertyMetadata
                { 
                    Name = "Normal", Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.NormalMap}}
                }),
            new TextureMatPropInfo("OpacityMap", "OpacityMap",
                PropertyId.Empty, new LinkPropertyMetadata
                { 
                    Name = "OpacityMap", Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.OpacityMap}}
                })
        };

        UvPropAndShaderKeys = new List<VectorMatPropInfo>() { };

        // Eleven Float scalars whose third argument is the default value. The Albedo Multiplier
        // default 0.800000011920929 is the single-precision value nearest 0.8, held as a double.
        // Entries that set UiRangeMin/UiRangeMax keep their defaults inside that range: 2 within 1
        // to 10, 3.5 within 0 to 10, and 1 within -1 to 1 for smooth intensity and smooth
        // contrast. Opacity's default of 0 sits at the low end of its 0 to 1 range. The remaining
        // entries set only the Float interpretation.
        ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>()
        {
            new ScalarMatPropInfo("Albedo Multiplier", "Vector1_A4FE606A", 0.800000011920929,
                new ScalarProp.ScalarPropertyMetadata
                { 
                    Name = "Albedo Multiplier", Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarProp.ScalarEditingMetadata{ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,}
                }),
            new ScalarMatPropInfo("Albedo Multiplier 2", "Albedo_Multiplier_2", 2,
                new ScalarProp.ScalarPropertyMetadata
                { 
                    Name = "Albedo Multiplier 2", Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarProp.ScalarEditingMetadata{ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                        UiRangeMin = 1, UiRangeMax = 10,}
                }),
            new ScalarMatPropInfo("Emission Multiplier", "Vector1_AA6DE798", 0.5,
                new ScalarProp.ScalarPropertyMetadata
                { 
                    Name = "Emission Multiplier", Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarProp.ScalarEditingMetadata{ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,}
                }),
            new ScalarMatPropInfo("Smoothness Multiplier", "Vector1_971CE768", 1,
                new ScalarProp.ScalarPropertyMetadata
                { 
                    Name = "Smoothness Multiplier", Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarProp.ScalarEditingMetadata{ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                        UiRangeMin = 0, UiRangeMax = 10,}
                }),
            new ScalarMatPropInfo("smooth contrast 1", "smooth_contrast_1", 3.5,
                new ScalarProp.ScalarPropertyMetadata
                { 
                    Name = "smooth contrast 1", Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarProp.ScalarEditingMetadata{ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                        UiRangeMin = 0, UiRangeMax = 10,}
                }),
            new ScalarMatPropInfo("Metallic Multiplier", "Vector1_980FE249", 1,
                new ScalarProp.ScalarPropertyMetadata
                { 
                    Name = "Metallic Multiplier", Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarProp.ScalarEditingMetadata{ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,}
                }),
            new ScalarMatPropInfo("AO Blend", "Vector1_FEDEF69B", 1,
                new ScalarProp.ScalarPropertyMetadata
                { 
                    Name = "AO Blend", Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarProp.ScalarEditingMetadata{ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,}
                }),
            new ScalarMatPropInfo("Opacity", "Opacity", 0,
                new ScalarProp.ScalarPropertyMetadata
                { 
                    Name = "Opacity", Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarProp.ScalarEditingMetadata{ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                        UiRangeMin = 0, UiRangeMax = 1,}
                }),
            new ScalarMatPropInfo("smooth intensity", "smooth_intensity", 1,
                new ScalarProp.ScalarPropertyMetadata
                { 
                    Name = "smooth intensity", Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarProp.ScalarEditingMetadata{ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                        UiRangeMin = -1, UiRangeMax = 1,}
                }),
            new ScalarMatPropInfo("smooth contrast", "smooth_contrast", 1,
                new ScalarProp.ScalarPropertyMetadata
                { 
                    Name = "smooth contrast", Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarProp.ScalarEditingMetadata{ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                        UiRangeMin = -1, UiRangeMax = 1,}
                }),
            new ScalarMatPropInfo("Normal Strength", "_Normal_Strength", 1,
                new ScalarProp.ScalarPropertyMetadata
                { 
                    Name = "Normal Strength", Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarProp.ScalarEditingMetadata{ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,}
                })
        };

        BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>() { };

        // With no keyword entries, material keywords play no part in how this description maps
        // properties.
        KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>()
        {
        };

        // Like the other empty lists, this one stays empty but non-null, so callers can enumerate
        // it without special cases.
        CustomPropAndShaderKeys = new List<CustomMatPropInfo>() { };
    }
}
