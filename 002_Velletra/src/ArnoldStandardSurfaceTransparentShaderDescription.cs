/*
 * Describes the material properties of a transparent surface shader to code that works against
 * IShaderDescription. The constructor builds one list per property kind: three colours, eight
 * texture slots and four scalars, with the other kinds left empty. Each list is stored in a
 * get-only property and is never rebuilt. Every entry pairs a property name with the upper-case,
 * underscore-prefixed key derived from that name, a default value and editor metadata. Render
 * order is fixed, and keyword upgrading does nothing, so an instance has no state beyond these
 * lists.
 */
using Velletra.Base;
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Holo.HoloComponents;
using System.Collections.Generic;

/// <summary>
/// Each instance creates its own fresh lists in the constructor, so two instances never share a
/// list object, but repeated reads from one instance return the same list.
/// </summary>
public class ArnoldStandardSurfaceTransparentShaderDescription : IShaderDescription
{
    /// <summary>
    /// The keyword array is ignored, so the result is 3000 for any input, including null or an
    /// empty array.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords) => 3000;

    /// <summary>
    /// Intentionally empty: this description defines no old keywords to migrate, so the component
    /// passed in is left unchanged.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma) { }

    /// <summary>
    /// Static so the identifier can be read without building an instance and its lists; the literal
    /// is the only source of the key.
    /// </summary>
    public static string ShaderGraph_Name => "Shader Graphs/ArnoldStandardSurfaceTransparent";
    /// <summary>
    /// Forwards to the static name, so the instance key and ShaderGraph_Name can never disagree.
    /// </summary>
    public string Key => ShaderGraph_Name;

    /// <summary>
    /// The get-only properties are assigned exactly once, in the constructor, and a new instance
    /// never exposes null here. Callers that add to or remove from a list change what this instance
    /// reports afterwards.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
    /// <summary>
    /// Uses the same element type as VectorPropAndShaderKeys, so the two lists are told apart only
    /// by which property holds them.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }

    /// <summary>
    /// Every list is filled here, including the empty ones, so consumers can iterate all eight
    /// properties without null checks.
    /// </summary>
    public ArnoldStandardSurfaceTransparentShaderDescription()
    {
        // All three colours share the same metadata shape: Material category, HDR off and alpha
        // editable. Each default has a last component of 0, and SpecularColor starts at (1, 1, 1,
        // 0) while the others start at all zeros.
        ColorPropAndShaderKeys = new List<ColorMatPropInfo>
        {
            new ColorMatPropInfo("BaseColor",
                "_BASE_COLOR",
                new Color4F(0, 0, 0, 0),
                new ColorPropertyMetadata
                {
                    Name = "BaseColor",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ColorEditingMetadata { AllowHdr = false, UsesAlpha = true }
                }),
            new ColorMatPropInfo("SpecularColor",
                "_SPECULAR_COLOR",
                new Color4F(1, 1, 1, 0),
                new ColorPropertyMetadata
                {
                    Name = "SpecularColor",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ColorEditingMetadata { AllowHdr = false, UsesAlpha = true }
                }),
            new ColorMatPropInfo("EmissionColor",
                "_EMISSION_COLOR",
                new Color4F(0, 0, 0, 0),
                new ColorPropertyMetadata
                {
                    Name = "EmissionColor",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ColorEditingMetadata { AllowHdr = false, UsesAlpha = true }
                }),
        };

        // Left empty rather than null, so a loop over vector properties simply does nothing for
        // this shader.
        VectorPropAndShaderKeys = new List<VectorMatPropInfo>
        {
        };

        // Each texture slot defaults to PropertyId.Empty and carries link metadata whose content
        // type sets the expected texture usage. Six slots use Image, NormalMap uses Normal, and
        // OpacityMap uses Float_channel1, so those two differ from the rest only in that usage
        // value. The key for each slot is its name in upper case with underscores, for example
        // SpecularIORMap becomes _SPECULAR_IOR_MAP; keep this pattern when adding a slot.
        TexturePropAndShaderKeys = new List<TextureMatPropInfo>
        {
            new TextureMatPropInfo("BaseColorMap",
                "_BASE_COLOR_MAP",
                PropertyId.Empty,
                new LinkPropertyMetadata
                {
                    Name = "BaseColorMap",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType
                        {
                            Usage = TextureContentType.TextureType.Image
                        }
                    }
                }),
            new TextureMatPropInfo("MetalnessMap",
                "_METALNESS_MAP",
                PropertyId.Empty,
                new LinkPropertyMetadata
                {
                    Name = "MetalnessMap",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType
                        {
                            Usage = TextureContentType.TextureType.Image
                        }
                    }
                }),
            new TextureMatPropInfo("SpecularColorMap",
                "_SPECULAR_COLOR_MAP",
                PropertyId.Empty,
                new LinkPropertyMetadata
                {
                    Name = "SpecularColorMap",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType
                        {
                            Usage = TextureContentType.TextureType.Image
                        }
                    }
                }),
            new TextureMatPropInfo("SpecularRoughnessMap",
                "_SPECULAR_ROUGHNESS_MAP",
                PropertyId.Empty,
                new LinkPropertyMetadata
                {
                    Name = "SpecularRoughnessMap",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType
                        {
                            Usage = TextureContentType.TextureType.Image
                        }
                    }
                }),
            new TextureMatPropInfo("SpecularIORMap",
                "_SPECULAR_IOR_MAP",
                PropertyId.Empty,
                new LinkPropertyMetadata
                {
                    Name = "SpecularIORMap",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType
                        {
                            Usage = TextureContentType.TextureType.Image
                        }
                    }
                }),
            new TextureMatPropInfo("EmissionColorMap",
                "_EMISSION_COLOR_MAP",
                PropertyId.Empty,
                new LinkPropertyMetadata
                {
                    Name = "EmissionColorMap",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType
                        {
                            Usage = TextureContentType.TextureType.Image
                        }
                    }
                }),
            new TextureMatPropInfo("NormalMap",
                "_NORMAL_MAP",
                PropertyId.Empty,
                new LinkPropertyMetadata
                {
                    Name = "NormalMap",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType
                        {
                            Usage = TextureContentType.TextureType.Normal
                        }
                    }
                }),
            new TextureMatPropInfo("OpacityMap",
                "_OPACITY_MAP",
                PropertyId.Empty,
                new LinkPropertyMetadata
                {
                    Name = "OpacityMap",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType
                        {
                            Usage = TextureContentType.TextureType.Float_channel1
                        }
                    }
                }),
        };

        // Empty like the vector list. An entry added here would need the VectorMatPropInfo type
        // even though it describes a UV property.
        UvPropAndShaderKeys = new List<VectorMatPropInfo>
        {
        };

        // Defaults are 0 for Metalness and SpecularRoughness, 1.5 for SpecularIOR and 1.0 for
        // Opacity. Only Opacity gives editor bounds (0.0 to 1.0), which puts its default at the
        // upper limit. The other three leave range and increment null, so their metadata sets no
        // limits.
        ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>
        {
            new ScalarMatPropInfo("Metalness",
                "_METALNESS",
                0,
                new ScalarPropertyMetadata
                {
                    Name = "Metalness",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata
                    {
                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.None,
                        UiRangeMin = null,
                        UiRangeMax = null,
                        UiIncrement = null
                    }
                }),
            new ScalarMatPropInfo("SpecularRoughness",
                "_SPECULAR_ROUGHNESS",
                0,
                new ScalarPropertyMetadata
                {
                    Name = "SpecularRoughness",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata
                    {
                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.None,
                        UiRangeMin = null,
                        UiRangeMax = null,
                        UiIncrement = null
                    }
                }),
            new ScalarMatPropInfo("SpecularIOR",
                "_SPECULAR_IOR",
                1.5,
                new ScalarPropertyMetadata
                {
                    Name = "SpecularIOR",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata
                    {
                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.None,
                        UiRangeMin = null,
                        UiRangeMax = null,
                        UiIncrement = null
                    }
                }),
            new ScalarMatPropInfo("Opacity",
                "_OPACITY",
                1.0,
                new ScalarPropertyMetadata
                {
                    Name = "Opacity",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata
                    {
                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.None,
                        UiRangeMin = 0.0,
                        UiRangeMax = 1.0,
                        UiIncrement = null
                    }
                }),
        };

        // Empty: this description declares no boolean properties.
        BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>
        {
        };

        // Empty: no keyword-driven properties are declared, which matches UpgradeOldShaderKeywords
        // having nothing to migrate and CalculateRenderOrder ignoring its keywords.
        KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>
        {
        };

        // Empty: no custom properties are declared, so every property this shader exposes is in
        // the colour, texture or scalar lists above.
        CustomPropAndShaderKeys = new List<CustomMatPropInfo>
        {
        };
    }
}
