/*
 * Describes the material properties of one shader graph as fixed data: a lookup key, a constant
 * render order, and typed lists whose entries each pair a property name and shader key with a
 * default value and editing metadata. Each instance builds its own lists once, through the
 * property initializers, when it is constructed. The two interface methods ignore their inputs, so
 * no call order is needed. Only the color, texture and scalar lists hold entries; the vector, UV,
 * boolean, keyword and custom lists start empty.
 */
#region Usings

using System.Collections.Generic;
using Velletra.Comm;
using Velletra.Base.Math;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop;
using Velletra.Comm.Content;
using Velletra.Base;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.TransformProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;

#endregion

/// <summary>
/// Description of material property values for a specific shader: Shader_Character_TwoSide.shader
/// </summary>
public class Shader_Character_TwoSideShaderDescription : IShaderDescription
{
    #region IShaderDescription Implementation

    /// <summary>
    /// The keyword array is never read, so any set of keywords, including an empty or null array,
    /// gives the same order.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        // A constant, so every material using this shader gets the same render order no matter how
        // its keywords are set.
        return 2000;
    }

    /// <summary>
    /// Has an empty body, so passing a component changes nothing and keywords saved under older
    /// names are left as they were.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }

    /// <summary>
    /// Static, so the shader graph name can be read without an instance; Key below returns this
    /// same string.
    /// </summary>
    public static string ShaderGraph_Name => "Shader Graphs/Shader_Character_TwoSide";
    /// <summary>
    /// An expression-bodied property that reads ShaderGraph_Name on each access, so the two can
    /// never hold different values.
    /// </summary>
    public string Key => ShaderGraph_Name;
    /// <summary>
    /// Get-only with an initializer, so each instance creates this list once and the property
    /// cannot be pointed at another list. The list itself is still a mutable List, so an added
    /// entry changes only this instance. The one entry's default has its first three components at
    /// 1 and its last at 0. UsesAlpha is true, so that last component is edited, and AllowHdr is
    /// false.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new()
    {
        new ColorMatPropInfo("Color_Set",
                             "Color_Set",
                             new Color4F(1.0f,1.0f,1.0f,0.0f),
                             new ColorPropertyMetadata()
                             {
                                Name = "Color_Set",
                                Category = WellKnownPropertyCategories.Material,
                                Edit = new ColorEditingMetadata()
                                {
                                AllowHdr = false,
                                UsesAlpha = true
                                }
                             }),
    };
    /// <summary>
    /// Starts empty, so a caller that loops over vector properties does nothing for this shader.
    /// </summary>
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new()
    {
    };
    /// <summary>
    /// Each of the six entries passes its name twice, so the two string arguments hold the same
    /// text, and each uses PropertyId.Empty as its default. Only the Normal entry sets its texture
    /// usage to Bump. M_A_R and the three entries that begin with unity_ set the same BaseColor
    /// usage as the BaseColor entry, so the usage value alone cannot tell these five textures
    /// apart.
    /// </summary>
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new()
    {
        new TextureMatPropInfo("BaseColor",
                               "BaseColor",
                               PropertyId.Empty,
                               new LinkPropertyMetadata()
                               {
                                Name = "BaseColor",
                                Category = WellKnownPropertyCategories.Material,
                                Edit = new LinkEditingMetadata()
                                {
                                    ContentType = new TextureContentType
                                    {
                                        Usage = TextureContentType.TextureType.BaseColor
                                    }
                                }
                               }),
        new TextureMatPropInfo("Normal",
                               "Normal",
                               PropertyId.Empty,
                               new LinkPropertyMetadata()
                               {
                                Name = "Normal",
                                Category = WellKnownPropertyCategories.Material,
                                Edit = new LinkEditingMetadata()
                                {
                                    ContentType = new TextureContentType
                                    {
                                        Usage = TextureContentType.TextureType.Bump
                                    }
                                }
                               }),
        new TextureMatPropInfo("M_A_R",
                               "M_A_R",
                               PropertyId.Empty,
                               new LinkPropertyMetadata()
                               {
                                Name = "M_A_R",
                                Category = WellKnownPropertyCategories.Material,
                                Edit = new LinkEditingMetadata()
                                {
                                    ContentType = new TextureContentType
                                    {
                                        Usage = TextureContentType.TextureType.BaseColor
                                    }
                                }
                               }),
        new TextureMatPropInfo("unity_Lightmaps",
                               "unity_Lightmaps",
                               PropertyId.Empty,
                               new LinkPropertyMetadata()
                               {
                                Name = "unity_Lightmaps",
                                Category = WellKnownPropertyCategories.Material,
                                Edit = new LinkEditingMetadata()
                                {
                                    ContentType = new TextureContentType
                                    {
                                        Usage = TextureContentType.TextureType.BaseColor
                                    }
                                }
                               }),
        new TextureMatPropInfo("unity_LightmapsInd",
                               "unity_LightmapsInd",
                               PropertyId.Empty,
                               new LinkPropertyMetadata()
                               {
                                Name = "unity_LightmapsInd",
                                Category = WellKnownPropertyCategories.Material,
                                Edit = new LinkEditingMetadata()
                                {
                                    ContentType = new TextureContentType
                                    {
                                        Usage = TextureContentType.TextureType.BaseColor
                                    }
                                }
                               }),
        new TextureMatPropInfo("unity_ShadowMasks",
                               "unity_ShadowMasks",
                               PropertyId.Empty,
                               new LinkPropertyMetadata()
                               {
                                Name = "unity_ShadowMasks",
                                Category = WellKnownPropertyCategories.Material,
                                Edit = new LinkEditingMetadata()
                                {
                                    ContentType = new TextureContentType
                                    {
                                        Usage = TextureContentType.TextureType.BaseColor
                                    }
                                }
                               }),
    };
    /// <summary>
    /// Holds VectorMatPropInfo entries, the same type as VectorPropAndShaderKeys, but it is a
    /// separate list and is also empty here.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new()
    {
    };
    /// <summary>
    /// All four entries follow one pattern: a default of 1.0, AnyScalar interpretation, and a UI
    /// range from 0.0 to 1.0. Each default therefore sits at the top of its range. For example,
    /// Roughness_Intensity starts at 1.0, and a slider over 0.0 to 1.0 would show it at the far
    /// end. The range is set only through the UiRangeMin and UiRangeMax metadata. Nothing in this
    /// class clamps values that fall outside it.
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new()
    {
        new ScalarMatPropInfo("Normal_Intensity",
                              "Normal_Intensity",
                              1.0,
                              new ScalarPropertyMetadata()
                              {
                                Name = "Normal_Intensity",
                                Category = WellKnownPropertyCategories.Material,
                                Edit = new ScalarEditingMetadata()
                                {
                                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.AnyScalar,
                                    UiRangeMin = 0.0,
                                    UiRangeMax = 1.0,
                                }
                              }),
        new ScalarMatPropInfo("Metallic_Intensity",
                              "Metallic_Intensity",
                              1.0,
                              new ScalarPropertyMetadata()
                              {
                                Name = "Metallic_Intensity",
                                Category = WellKnownPropertyCategories.Material,
                                Edit = new ScalarEditingMetadata()
                                {
                                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.AnyScalar,
                                    UiRangeMin = 0.0,
                                    UiRangeMax = 1.0,
                                }
                              }),
        new ScalarMatPropInfo("AO_Intensity",
                              "AO_Intensity",
                              1.0,
                              new ScalarPropertyMetadata()
                              {
                                Name = "AO_Intensity",
                                Category = WellKnownPropertyCategories.Material,
                                Edit = new ScalarEditingMetadata()
                                {
                                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.AnyScalar,
                                    UiRangeMin = 0.0,
                                    UiRangeMax = 1.0,
                                }
                              }),
        new ScalarMatPropInfo("Roughness_Intensity",
                              "Roughness_Intensity",
                              1.0,
                              new ScalarPropertyMetadata()
                              {
                                Name = "Roughness_Intensity",
                                Category = WellKnownPropertyCategories.Material,
                                Edit = new ScalarEditingMetadata()
                                {
                                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.AnyScalar,
                                    UiRangeMin = 0.0,
                                    UiRangeMax = 1.0,
                                }
                              }),
    };
    /// <summary>
    /// Empty, so this shader has no boolean properties to describe.
    /// </summary>
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new()
    {
    };
    /// <summary>
    /// Empty, so there are no keyword-driven properties here. This matches CalculateRenderOrder,
    /// which also ignores keywords.
    /// </summary>
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new()
    {
    };
    /// <summary>
    /// Empty, so there are no custom property entries to process for this shader.
    /// </summary>
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new()
    {
    };

    #endregion
}
