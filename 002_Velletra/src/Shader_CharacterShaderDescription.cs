// DO NOT EDIT - VelletraMaterialDescriptorOperator


using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Holo.HoloComponents;

public class Shader_CharacterShaderDescription : IShaderDescription
{
    public static string ShaderGraph_Name => "Shader Graphs/Shader_Character";
    public string Key => ShaderGraph_Name;

    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 2000;
    }

    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }

    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new()
    {
        
        new(
            "Color_Set",
            "Color_Set",
            new Color4F(1f, 1f, 1f, 0f),
            new ColorPropertyMetadata{
                Name = "Color_Set",
                Category = WellKnownPropertyCategories.Material,
                
                Edit = new ColorEditingMetadata
                {
                    AllowHdr = false,
                    UsesAlpha = true
                },
            }),
        
    };

    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new()
    {
        
    };

    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new()
    {
        
        new(
            "BaseColor",
            "BaseColor",
            PropertyId.Empty,
            new LinkPropertyMetadata
            {
                Name = "BaseColor",
                Category = WellKnownPropertyCategories.Material,
                
                Edit = new LinkEditingMetadata
                {
                    ContentType = new TextureContentType
                    { 
                        Usage = TextureContentType.TextureType.Image
                    }
                }
            }),
    
        new(
            "Normal",
            "Normal",
            PropertyId.Empty,
            new LinkPropertyMetadata
            {
                Name = "Normal",
                Category = WellKnownPropertyCategories.Material,
                
                Edit = new LinkEditingMetadata
                {
                    ContentType = new TextureContentType
                    { 
                        Usage = TextureContentType.TextureType.NormalMapImage
                    }
                }
            }),
    
        new(
            "M_A_R",
            "M_A_R",
            PropertyId.Empty,
            new LinkPropertyMetadata
            {
                Name = "M_A_R",
                Category = WellKnownPropertyCategories.Material,
                
                Edit = new LinkEditingMetadata
                {
                    ContentType = new TextureContentType
                    { 
                        Usage = TextureContentType.TextureType.Image
                    }
                }
            }),
    
        new(
            "unity_Lightmaps",
            "unity_Lightmaps",
            PropertyId.Empty,
            new LinkPropertyMetadata
            {
                Name = "unity_Lightmaps",
                Category = WellKnownPropertyCategories.Material,
                
                Edit = new LinkEditingMetadata
                {
                    ContentType = new TextureContentType
                    { 
                        Usage = TextureContentType.TextureType.Image
                    }
                }
            }),
    
        new(
            "unity_LightmapsInd",
            "unity_LightmapsInd",
            PropertyId.Empty,
            new LinkPropertyMetadata
            {
                Name = "unity_LightmapsInd",
                Category = WellKnownPropertyCategories.Material,
                
                Edit = new LinkEditingMetadata
                {
                    ContentType = new TextureContentType
                    { 
                        Usage = TextureContentType.TextureType.Image
                    }
                }
            }),
    
        new(
            "unity_ShadowMasks",
            "unity_ShadowMasks",
            PropertyId.Empty,
            new LinkPropertyMetadata
            {
                Name = "unity_ShadowMasks",
                Category = WellKnownPropertyCategories.Material,
                
                Edit = new LinkEditingMetadata
                {
                    ContentType = new TextureContentType
                    { 
                        Usage = TextureContentType.TextureType.Image
                    }
                }
            }),
        
    };

    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new()
    {
        
    };

    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new()
    {
        
        new(
            "Normal_Intensity",
            "Normal_Intensity",
            1d,
            new ScalarPropertyMetadata
            {
                Name = "Normal_Intensity",
                Category = WellKnownPropertyCategories.Material,
                
                Edit  = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                    UiRangeMin = 0,
                    UiRangeMax = 1,
                    UiIncrement = null,
                }
            }),
        
        new(
            "Metallic_Intensity",
            "Metallic_Intensity",
            1d,
            new ScalarPropertyMetadata
            {
                Name = "Metallic_Intensity",
                Category = WellKnownPropertyCategories.Material,
                
                Edit  = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                    UiRangeMin = 0,
                    UiRangeMax = 2,
                    UiIncrement = null,
                }
            }),
        
        new(
            "AO_Intensity",
            "AO_Intensity",
            1d,
            new ScalarPropertyMetadata
            {
                Name = "AO_Intensity",
                Category = WellKnownPropertyCategories.Material,
                
                Edit  = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                    UiRangeMin = 0,
                    UiRangeMax = 2,
                    UiIncrement = null,
                }
            }),
        
        new(
            "Roughness_Intensity",
            "Roughness_Intensity",
            1d,
            new ScalarPropertyMetadata
            {
                Name = "Roughness_Intensity",
                Category = WellKnownPropertyCategories.Material,
                
                Edit  = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                    UiRangeMin = 0,
                    UiRangeMax = 2,
                    UiIncrement = null,
                }
            }),
        
    };

    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new()
    {
        
    };

    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new()
    {
        
    };

    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new()
    {
        
    };

}
