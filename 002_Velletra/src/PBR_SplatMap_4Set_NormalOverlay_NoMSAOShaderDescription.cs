using System.Collections.Generic;
using LitJson;
using UnityEngine;
using Velletra.Base.Math;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;
using VectorEditingMetadata = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata;


#pragma warning disable 612


/// <summary>
/// Represents the PBR_SplatMap_4Set_NormalOverlay_NoMSAO shader, as a shader asset referrence
/// <para>Note: this information is generated from the shader asset: PBR_SplatMap_4Set_NormalOverlay_NoMSAO</para>
/// </summary>
public class PBR_SplatMap_4Set_NormalOverlay_NoMSAOShaderDescription : IShaderDescription
{
    /// <summary>
    /// Calculates and returns the Material property 'RenderQueue' value for this shader, in order to render properly
    /// <param name="currKeywords">Current keywords being used when rendering - so that we can determine if we need special render order</param>
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords) => 2000;

    /// <summary>
    /// Upgrade previously used shader keywords on asset templates to match the keywords of this shader
    /// <param name="gma">Generic Material asset to update the keywords on</param>
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
        
    }
    
    
    /// <summary>
    /// The name of the shader when imported as a shader graph
    /// </summary>
    public static string ShaderGraph_Name => "Shader Graphs/PBR_SplatMap_4Set_NormalOverlay_NoMSAO";
    /// <summary>
    /// A string which acts as a hash to identify the shader
    /// </summary>
    public string Key => ShaderGraph_Name;
    
    /// <summary>
    /// All color properties and their shader keys that are contained in this shader
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo> () 
    {
        new ColorMatPropInfo(
            "GlobalColor",
            "GlobalColor",
            new Color4F(1, 1, 1, 0),
            new ColorPropertyMetadata () 
            {
                Name = "GlobalColor",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ColorEditingMetadata ()
                {
                    AllowHdr = false,
                    UsesAlpha = true
                }
            }
        ),
        new ColorMatPropInfo(
            "BaseColor (Black)",
            "_BaseColor0",
            new Color4F(1, 1, 1, 0),
            new ColorPropertyMetadata () 
            {
                Name = "BaseColor (Black)",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ColorEditingMetadata ()
                {
                    AllowHdr = false,
                    UsesAlpha = true
                }
            }
        ),
        new ColorMatPropInfo(
            "BaseColor (R)",
            "_BaseColor1",
            new Color4F(1, 1, 1, 0),
            new ColorPropertyMetadata () 
            {
                Name = "BaseColor (R)",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ColorEditingMetadata ()
                {
                    AllowHdr = false,
                    UsesAlpha = true
                }
            }
        ),
        new ColorMatPropInfo(
            "BaseColor (G)",
            "_BaseColor2",
            new Color4F(1, 1, 1, 0),
            new ColorPropertyMetadata () 
            {
                Name = "BaseColor (G)",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ColorEditingMetadata ()
                {
                    AllowHdr = false,
                    UsesAlpha = true
                }
            }
        ),
        new ColorMatPropInfo(
            "BaseColor (B)",
            "_BaseColor3",
            new Color4F(1, 1, 1, 0),
            new ColorPropertyMetadata () 
            {
                Name = "BaseColor (B)",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ColorEditingMetadata ()
                {
                    AllowHdr = false,
                    UsesAlpha = true
                }
            }
        ),
    };
        
    /// <summary>
    /// All vector properties and their shader keys that are contained in this shader
    /// </summary>
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo> () 
    {
        new VectorMatPropInfo(
            "OverlayNormalTiling",
            "OverlayNormalTiling",
            new Float4(0, 0, 0, 0),
            new VectorPropertyMetadata () 
            {
                Name = "OverlayNormalTiling",
                Category = WellKnownPropertyCategories.Material,
                Edit = new VectorEditingMetadata () 
                { 
                    Usage = VectorEditingMetadata.Types.VectorInterpretationEnum.Standard, 
                }
            }
        ),
    };
        
    /// <summary>
    /// All texture/link properties and their shader keys that are contained in this shader
    /// </summary>
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo> () 
    {
        new TextureMatPropInfo(
            "SplatMap",
            "_SplatMap",
            PropertyId.Empty,
            new LinkPropertyMetadata () 
            {
                Name = "SplatMap",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata () 
                {
                    ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Color },
                }
            }
        ),
        new TextureMatPropInfo(
            "OverlayNormalMap",
            "OverlayNormalMap",
            PropertyId.Empty,
            new LinkPropertyMetadata () 
            {
                Name = "OverlayNormalMap",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata () 
                {
                    ContentType = new TextureContentType { Usage = TextureContentType.TextureType.NormalMap },
                }
            }
        ),
        new TextureMatPropInfo(
            "BaseMap (Black)",
            "_BaseMap0",
            PropertyId.Empty,
            new LinkPropertyMetadata () 
            {
                Name = "BaseMap (Black)",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata () 
                {
                    ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Color },
                }
            }
        ),
        new TextureMatPropInfo(
            "BumpMap (Black)",
            "_BumpMap0",
            PropertyId.Empty,
            new LinkPropertyMetadata () 
            {
                Name = "BumpMap (Black)",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata () 
                {
                    ContentType = new TextureContentType { Usage = TextureContentType.TextureType.NormalMap },
                }
            }
        ),
        new TextureMatPropInfo(
            "BaseMap (R)",
            "_BaseMap1",
            PropertyId.Empty,
            new LinkPropertyMetadata () 
            {
                Name = "BaseMap (R)",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata () 
                {
                    ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Color },
                }
            }
        ),
        new TextureMatPropInfo(
            "BumpMap (R)",
            "_BumpMap1",
            PropertyId.Empty,
            new LinkPropertyMetadata () 
            {
                Name = "BumpMap (R)",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata () 
                {
                    ContentType = new TextureContentType { Usage = TextureContentType.TextureType.NormalMap },
                }
            }
        ),
        new TextureMatPropInfo(
            "BaseMap (G)",
            "_BaseMap2",
            PropertyId.Empty,
            new LinkPropertyMetadata () 
            {
                Name = "BaseMap (G)",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata () 
                {
                    ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Color },
                }
            }
        ),
        new TextureMatPropInfo(
            "BumpMap (G)",
            "_BumpMap2",
            PropertyId.Empty,
            new LinkPropertyMetadata () 
            {
                Name = "BumpMap (G)",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata () 
                {
                    ContentType = new TextureContentType { Usage = TextureContentType.TextureType.NormalMap },
                }
            }
        ),
        new TextureMatPropInfo(
            "BaseMap (B)",
            "_BaseMap3",
            PropertyId.Empty,
            new LinkPropertyMetadata () 
            {
                Name = "BaseMap (B)",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata () 
                {
                    ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Color },
                }
            }
        ),
        new TextureMatPropInfo(
            "BumpMap (B)",
            "_BumpMap3",
            PropertyId.Empty,
            new LinkPropertyMetadata () 
            {
                Name = "BumpMap (B)",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata () 
                {
                    ContentType = new TextureContentType { Usage = TextureContentType.TextureType.NormalMap },
                }
            }
        ),
        new TextureMatPropInfo(
            "unity_Lightmaps",
            "unity_Lightmaps",
            PropertyId.Empty,
            new LinkPropertyMetadata () 
            {
                Name = "unity_Lightmaps",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata () 
                {
                    ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Color },
                }
            }
        ),
        new TextureMatPropInfo(
            "unity_LightmapsInd",
            "unity_LightmapsInd",
            PropertyId.Empty,
            new LinkPropertyMetadata () 
            {
                Name = "unity_LightmapsInd",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata () 
                {
                    ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Color },
                }
            }
        ),
        new TextureMatPropInfo(
            "unity_ShadowMasks",
            "unity_ShadowMasks",
            PropertyId.Empty,
            new LinkPropertyMetadata () 
            {
                Name = "unity_ShadowMasks",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata () 
                {
                    ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Color },
                }
            }
        ),
    };
        
    /// <summary>
    /// No UV properties in this shader
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo> () 
    {
    };
        
    /// <summary>
    /// All scalar (float) properties and their shader keys that are contained in this shader
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo> () 
    {
        new ScalarMatPropInfo(
            "GlobalTiling", 
            "_GlobalTiling", 
            0, 
            new ScalarPropertyMetadata () 
            {
                Name = "GlobalTiling", 
                Category = WellKnownPropertyCategories.Material, 
                Edit = new ScalarEditingMetadata () 
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Standard
                }
            }
        ),
        new ScalarMatPropInfo(
            "OverlayNormalStrength", 
            "OverlayNormalStrength", 
            1, 
            new ScalarPropertyMetadata () 
            {
                Name = "OverlayNormalStrength", 
                Category = WellKnownPropertyCategories.Material, 
                Edit = new ScalarEditingMetadata () 
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Standard
                }
            }
        ),
        new ScalarMatPropInfo(
            "NormalStrength (Black)", 
            "NormalStrength_Black", 
            1, 
            new ScalarPropertyMetadata () 
            {
                Name = "NormalStrength (Black)", 
                Category = WellKnownPropertyCategories.Material, 
                Edit = new ScalarEditingMetadata () 
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Standard,
                    UiRangeMin = 0,
                    UiRangeMax = 1
                }
            }
        ),
        new ScalarMatPropInfo(
            "Metallic (Black)", 
            "_Metallic0", 
            0, 
            new ScalarPropertyMetadata () 
            {
                Name = "Metallic (Black)", 
                Category = WellKnownPropertyCategories.Material, 
                Edit = new ScalarEditingMetadata () 
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Standard,
                    UiRangeMin = 0,
                    UiRangeMax = 1
                }
            }
        ),
        new ScalarMatPropInfo(
            "Smoothness (Black)", 
            "_Smoothness0", 
            0.5, 
            new ScalarPropertyMetadata () 
            {
                Name = "Smoothness (Black)", 
                Category = WellKnownPropertyCategories.Material, 
                Edit = new ScalarEditingMetadata () 
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Standard,
                    UiRangeMin = 0,
                    UiRangeMax = 1
                }
            }
        ),
        new ScalarMatPropInfo(
            "Tiling (Black)", 
            "_Tiling0", 
            1, 
            new ScalarPropertyMetadata () 
            {
                Name = "Tiling (Black)", 
                Category = WellKnownPropertyCategories.Material, 
                Edit = new ScalarEditingMetadata () 
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Standard
                }
            }
        ),
        new ScalarMatPropInfo(
            "Edge (R)", 
            "_Edge", 
            0.200000002980232, 
            new ScalarPropertyMetadata () 
            {
                Name = "Edge (R)", 
                Category = WellKnownPropertyCategories.Material, 
                Edit = new ScalarEditingMetadata () 
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Standard,
                    UiRangeMin = 0,
                    UiRangeMax = 1
                }
            }
        ),
        new ScalarMatPropInfo(
            "EdgeSmoothness (R)", 
            "_EdgeSmoothness", 
            0.200000002980232, 
            new ScalarPropertyMetadata () 
            {
                Name = "EdgeSmoothness (R)", 
                Category = WellKnownPropertyCategories.Material, 
                Edit = new ScalarEditingMetadata () 
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Standard,
                    UiRangeMin = 0,
                    UiRangeMax = 1
                }
            }
        ),
        new ScalarMatPropInfo(
            "NormalStrength (R)", 
            "NormalStrength_R", 
            1, 
            new ScalarPropertyMetadata () 
            {
                Name = "NormalStrength (R)", 
                Category = WellKnownPropertyCategories.Material, 
                Edit = new ScalarEditingMetadata () 
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Standard,
                    UiRangeMin = 0,
                    UiRangeMax = 1
                }
            }
        ),
        new ScalarMatPropInfo(
            "Metallic (R)", 
            "_Metallic1", 
            0, 
            new ScalarPropertyMetadata () 
            {
                Name = "Metallic (R)", 
                Category = WellKnownPropertyCategories.Material, 
                Edit = new ScalarEditingMetadata () 
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Standard,
                    UiRangeMin = 0,
                    UiRangeMax = 1
                }
            }
        ),
        new ScalarMatPropInfo(
            "Smoothness (R)", 
            "_Smoothness1", 
            0.5, 
            new ScalarPropertyMetadata () 
            {
                Name = "Smoothness (R)", 
                Category = WellKnownPropertyCategories.Material, 
                Edit = new ScalarEditingMetadata () 
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Standard,
                    UiRangeMin = 0,
                    UiRangeMax = 1
                }
            }
        ),
        new ScalarMatPropInfo(
            "Tiling (R)", 
            "_Tiling1", 
            1, 
            new ScalarPropertyMetadata () 
            {
                Name = "Tiling (R)", 
                Category = WellKnownPropertyCategories.Material, 
                Edit = new ScalarEditingMetadata () 
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Standard
                }
            }
        ),
        new ScalarMatPropInfo(
            "Edge (G)", 
            "_Edge_1", 
            0.200000002980232, 
            new ScalarPropertyMetadata () 
            {
                Name = "Edge (G)", 
                Category = WellKnownPropertyCategories.Material, 
                Edit = new ScalarEditingMetadata () 
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Standard,
                    UiRangeMin = 0,
                    UiRangeMax = 1
                }
            }
        ),
        new ScalarMatPropInfo(
            "EdgeSmoothness (G)", 
            "_EdgeSmoothness_1", 
            0.200000002980232, 
            new ScalarPropertyMetadata () 
            {
                Name = "EdgeSmoothness (G)", 
                Category = WellKnownPropertyCategories.Material, 
                Edit = new ScalarEditingMetadata () 
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Standard,
                    UiRangeMin = 0,
                    UiRangeMax = 1
                }
            }
        ),
        new ScalarMatPropInfo(
            "NormalStrength (G)", 
            "NormalStrength_G", 
            1, 
            new ScalarPropertyMetadata () 
            {
                Name = "NormalStrength (G)", 
                Category = WellKnownPropertyCategories.Material, 
                Edit = new ScalarEditingMetadata () 
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Standard,
                    UiRangeMin = 0,
                    UiRangeMax = 1
                }
            }
        ),
        new ScalarMatPropInfo(
            "Metallic (G)", 
            "_Metallic2", 
            0, 
            new ScalarPropertyMetadata () 
            {
                Name = "Metallic (G)", 
                Category = WellKnownPropertyCategories.Material, 
                Edit = new ScalarEditingMetadata () 
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Standard,
                    UiRangeMin = 0,
                    UiRangeMax = 1
                }
            }
        ),
        new ScalarMatPropInfo(
            "Smoothness (G)", 
            "_Smoothness2", 
            0.5, 
            new ScalarPropertyMetadata () 
            {
                Name = "Smoothness (G)", 
                Category = WellKnownPropertyCategories.Material, 
                Edit = new ScalarEditingMetadata () 
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Standard,
                    UiRangeMin = 0,
                    UiRangeMax = 1
                }
            }
        ),
        new ScalarMatPropInfo(
            "Tiling (G)", 
            "_Tiling2", 
            1, 
            new ScalarPropertyMetadata () 
            {
                Name = "Tiling (G)", 
                Category = WellKnownPropertyCategories.Material, 
                Edit = new ScalarEditingMetadata () 
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Standard
                }
            }
        ),
        new ScalarMatPropInfo(
            "Edge (B)", 
            "_Edge_2", 
            0.200000002980232, 
            new ScalarPropertyMetadata () 
            {
                Name = "Edge (B)", 
                Category = WellKnownPropertyCategories.Material, 
                Edit = new ScalarEditingMetadata () 
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Standard,
                    UiRangeMin = 0,
                    UiRangeMax = 1
                }
            }
        ),
        new ScalarMatPropInfo(
            "EdgeSmoothness (B)", 
            "_EdgeSmoothness_2", 
            0.200000002980232, 
            new ScalarPropertyMetadata () 
            {
                Name = "EdgeSmoothness (B)", 
                Category = WellKnownPropertyCategories.Material, 
                Edit = new ScalarEditingMetadata () 
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Standard,
                    UiRangeMin = 0,
                    UiRangeMax = 1
                }
            }
        ),
        new ScalarMatPropInfo(
            "NormalStrength (B)", 
            "NormalStrength_B", 
            1, 
            new ScalarPropertyMetadata () 
            {
                Name = "NormalStrength (B)", 
                Category = WellKnownPropertyCategories.Material, 
                Edit = new ScalarEditingMetadata () 
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Standard,
                    UiRangeMin = 0,
                    UiRangeMax = 1
                }
            }
        ),
        new ScalarMatPropInfo(
            "Metallic (B)", 
            "_Metallic3", 
            0, 
            new ScalarPropertyMetadata () 
            {
                Name = "Metallic (B)", 
                Category = WellKnownPropertyCategories.Material, 
                Edit = new ScalarEditingMetadata () 
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Standard,
                    UiRangeMin = 0,
                    UiRangeMax = 1
                }
            }
        ),
        new ScalarMatPropInfo(
            "Smoothness (B)", 
            "_Smoothness3", 
            0.5, 
            new ScalarPropertyMetadata () 
            {
                Name = "Smoothness (B)", 
                Category = WellKnownPropertyCategories.Material, 
                Edit = new ScalarEditingMetadata () 
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Standard,
                    UiRangeMin = 0,
                    UiRangeMax = 1
                }
            }
        ),
        new ScalarMatPropInfo(
            "Tiling (B)", 
            "_Tiling3", 
            1, 
            new ScalarPropertyMetadata () 
            {
                Name = "Tiling (B)", 
                Category = WellKnownPropertyCategories.Material, 
                Edit = new ScalarEditingMetadata () 
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Standard
                }
            }
        ),
    };
        
    /// <summary>
    /// All boolean (bool) properties and their shader keys that are contained in this shader
    /// </summary>
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo> () 
    {
        new BooleanMatPropInfo(
            "IsShowSplat", 
            "_IsShowSplat", 
            false, 
            new BooleanPropertyMetadata () 
            {
                Name = "IsShowSplat", 
                Category = WellKnownPropertyCategories.Material, 
                Edit = new BooleanEditingMetadata () 
            }
        ),
    };
        
    /// <summary>
    /// No keyword properties in this shader
    /// </summary>
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo> () 
    {
    };
        
    /// <summary>
    /// No custom properties in this shader
    /// </summary>
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo> () 
    {
    };
}
