using Velletra.Base;
using Velletra.Base.Math;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Holo.HoloComponents;
using System.Collections.Generic;
using Comm = Velletra.Comm;

// NOTE: This file is auto-generated - do not edit it!
public class violet_forcefieldShaderDescription : IShaderDescription
{
	public int CalculateRenderOrder(string[] currKeywords)
	{	return 3000;	}

	public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
	{   }

	public static string ShaderGraph_Name => "Shader Graphs/violet_forcefield";
	public string Key => ShaderGraph_Name;

	public List<ColorMatPropInfo> ColorPropAndShaderKeys {get;}
	public List<VectorMatPropInfo> VectorPropAndShaderKeys {get;}
	public List<TextureMatPropInfo> TexturePropAndShaderKeys {get;}
	public List<VectorMatPropInfo> UvPropAndShaderKeys {get;}
	public List<ScalarMatPropInfo> ScalarPropAndShaderKeys {get;}
	public List<BooleanMatPropInfo> BooleanPropAndShaderKeys {get;}
	public List<KeywordMatPropInfo> KeywordPropAndShaderKeys {get;}
	public List<CustomMatPropInfo> CustomPropAndShaderKeys {get;}

	public violet_forcefieldShaderDescription()
	{
		ColorPropAndShaderKeys = new List<ColorMatPropInfo>
		{
			new ColorMatPropInfo(
				lsPropName: "emission", 
				shaderPropName: "_emission",
				defaultValue: new Color4F(0.6784314f, 0f, 1f, 1f),
				propMetadata: new()
				{
					Name = "emission",
					Category = Comm.Prop.WellKnownPropertyCategories.Material,
					Edit = new()
					{
						AllowHdr = true,
						UsesAlpha = true
					}
				}),
			new ColorMatPropInfo(
				lsPropName: "deepviolet", 
				shaderPropName: "deepviolet",
				defaultValue: new Color4F(0.2905924f, 0.0983001f, 0.4433962f, 0f),
				propMetadata: new()
				{
					Name = "deepviolet",
					Category = Comm.Prop.WellKnownPropertyCategories.Material,
					Edit = new()
					{
						AllowHdr = true,
						UsesAlpha = true
					}
				}),
			new ColorMatPropInfo(
				lsPropName: "frickle_color", 
				shaderPropName: "frickle_color",
				defaultValue: new Color4F(1f, 1f, 1f, 0f),
				propMetadata: new()
				{
					Name = "frickle_color",
					Category = Comm.Prop.WellKnownPropertyCategories.Material,
					Edit = new()
					{
						AllowHdr = false,
						UsesAlpha = true
					}
				}),
		};
		VectorPropAndShaderKeys = new List<VectorMatPropInfo>
		{
			new VectorMatPropInfo(
				lsPropName: "frickle01", 
				shaderPropName: "frickle01",
				defaultValue: new Float4(0.05f, 0.05f, 0f, 0f),
				propMetadata: new()
				{
					Name = "frickle01",
					Category = Comm.Prop.WellKnownPropertyCategories.Material,
					Edit = new()
					{
						Usage = Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Generic
					}
				}),
			new VectorMatPropInfo(
				lsPropName: "frickle02", 
				shaderPropName: "frickle02",
				defaultValue: new Float4(0.05f, 0.05f, 0f, 0f),
				propMetadata: new()
				{
					Name = "frickle02",
					Category = Comm.Prop.WellKnownPropertyCategories.Material,
					Edit = new()
					{
						Usage = Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Generic
					}
				}),
			new VectorMatPropInfo(
				lsPropName: "frickle_tiling", 
				shaderPropName: "frickle_tiling",
				defaultValue: new Float4(1f, 1f, 0f, 0f),
				propMetadata: new()
				{
					Name = "frickle_tiling",
					Category = Comm.Prop.WellKnownPropertyCategories.Material,
					Edit = new()
					{
						Usage = Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Generic
					}
				}),
		};
		TexturePropAndShaderKeys = new List<TextureMatPropInfo>
		{
			new TextureMatPropInfo(
				lsPropName: "pattern01", 
				shaderPropName: "pattern01",
				defaultValue: default,
				propMetadata: new()
				{
					Name = "pattern01",
					Category = Comm.Prop.WellKnownPropertyCategories.Material,
					Edit = new()
					{
						ContentType = new Comm.Content.TextureContentType()
						{
							Usage = Comm.Content.TextureContentType.TextureType.Color
						}
					}
				}),
			new TextureMatPropInfo(
				lsPropName: "pattern02", 
				shaderPropName: "pattern02",
				defaultValue: default,
				propMetadata: new()
				{
					Name = "pattern02",
					Category = Comm.Prop.WellKnownPropertyCategories.Material,
					Edit = new()
					{
						ContentType = new Comm.Content.TextureContentType()
						{
							Usage = Comm.Content.TextureContentType.TextureType.Color
						}
					}
				}),
		};
		UvPropAndShaderKeys = new List<VectorMatPropInfo>
		{  };
		ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>
		{
			new ScalarMatPropInfo(
				lsPropName: "fresnel_power", 
				shaderPropName: "fresnel_power",
				defaultValue: 3.730000019073486,
				propMetadata: new()
				{
					Name = "fresnel_power",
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
				lsPropName: "contrast", 
				shaderPropName: "contrast",
				defaultValue: 0,
				propMetadata: new()
				{
					Name = "contrast",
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
				lsPropName: "scrollspeed", 
				shaderPropName: "scrollspeed",
				defaultValue: 0.05000000074505806,
				propMetadata: new()
				{
					Name = "scrollspeed",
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
				lsPropName: "frickle_speed", 
				shaderPropName: "frickle_speed",
				defaultValue: 0.10000000149011612,
				propMetadata: new()
				{
					Name = "frickle_speed",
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
				lsPropName: "glitter_scale", 
				shaderPropName: "glitter_scale",
				defaultValue: 100.00,
				propMetadata: new()
				{
					Name = "glitter_scale",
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
				lsPropName: "glitter_power", 
				shaderPropName: "glitter_power",
				defaultValue: 20.00,
				propMetadata: new()
				{
					Name = "glitter_power",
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
