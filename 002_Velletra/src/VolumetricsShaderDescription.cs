using Velletra.Base;
using Velletra.Base.Math;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Holo.HoloComponents;
using System.Collections.Generic;
using Comm = Velletra.Comm;

// NOTE: This file is auto-generated - do not edit it!
public class VolumetricsShaderDescription : IShaderDescription
{
	public int CalculateRenderOrder(string[] currKeywords)
	{	return 3000;	}

	public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
	{   }

	public static string ShaderGraph_Name => "Shader Graphs/Volumetrics";
	public string Key => ShaderGraph_Name;

	public List<ColorMatPropInfo> ColorPropAndShaderKeys {get;}
	public List<VectorMatPropInfo> VectorPropAndShaderKeys {get;}
	public List<TextureMatPropInfo> TexturePropAndShaderKeys {get;}
	public List<VectorMatPropInfo> UvPropAndShaderKeys {get;}
	public List<ScalarMatPropInfo> ScalarPropAndShaderKeys {get;}
	public List<BooleanMatPropInfo> BooleanPropAndShaderKeys {get;}
	public List<KeywordMatPropInfo> KeywordPropAndShaderKeys {get;}
	public List<CustomMatPropInfo> CustomPropAndShaderKeys {get;}

	public VolumetricsShaderDescription()
	{
		ColorPropAndShaderKeys = new List<ColorMatPropInfo>
		{
			new ColorMatPropInfo(
				lsPropName: "Color", 
				shaderPropName: "Color_8375D2B4",
				defaultValue: new Color4F(0f, 0f, 0f, 0f),
				propMetadata: new()
				{
					Name = "Color",
					Category = Comm.Prop.WellKnownPropertyCategories.Material,
					Edit = new()
					{
						AllowHdr = true,
						UsesAlpha = true
					}
				}),
		};
		VectorPropAndShaderKeys = new List<VectorMatPropInfo>
		{  };
		TexturePropAndShaderKeys = new List<TextureMatPropInfo>
		{  };
		UvPropAndShaderKeys = new List<VectorMatPropInfo>
		{  };
		ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>
		{
			new ScalarMatPropInfo(
				lsPropName: "Alpha", 
				shaderPropName: "Vector1_A2EAF5B9",
				defaultValue: 2,
				propMetadata: new()
				{
					Name = "Alpha",
					Category = Comm.Prop.WellKnownPropertyCategories.Material,
					Edit = new()
					{
						ScalarType = Comm.Prop.ScalarProp.ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
						UiRangeMin = null,
						UiRangeMax = null,
						UiIncrement = null
					}
				}),
			new ScalarMatPropInfo(
				lsPropName: "EdgeSmoothBlend", 
				shaderPropName: "Vector1_97BB3117",
				defaultValue: 2,
				propMetadata: new()
				{
					Name = "EdgeSmoothBlend",
					Category = Comm.Prop.WellKnownPropertyCategories.Material,
					Edit = new()
					{
						ScalarType = Comm.Prop.ScalarProp.ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
						UiRangeMin = null,
						UiRangeMax = null,
						UiIncrement = null
					}
				}),
		};
		BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>
		{  };
		KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>
		{  };
		CustomPropAndShaderKeys = new List<CustomMatPropInfo>
		{  };
	}
}
