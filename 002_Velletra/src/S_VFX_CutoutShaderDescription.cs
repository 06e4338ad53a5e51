/*
 * Describes the material properties of "Shader Graphs/S_VFX_Cutout": one vector, one 2D ramp
 * texture and two scalars. Each entry uses identical name and shader property strings, plus a
 * default and Material-category editing metadata. The constructor fills all eight lists once,
 * leaving the colour, UV, boolean, keyword and custom lists empty, and the get-only properties
 * return them. Render order is fixed, and keyword upgrading has no effect.
 */
using System.Collections.Generic;

using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;
using Velletra.SystemProxy;

public class S_VFX_CutoutShaderDescription : IShaderDescription
{
	public static string ShaderGraph_Name => "Shader Graphs/S_VFX_Cutout";

	public string Key => ShaderGraph_Name;
	public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
	public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
	public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
	public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
	public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
	public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
	public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
	public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }
	
	public S_VFX_CutoutShaderDescription()
	{
		ColorPropAndShaderKeys = new List<ColorMatPropInfo>
		{
			
		};

		// _WindSpeed defaults to all zeros and is edited as a full Vector4.
		VectorPropAndShaderKeys = new List<VectorMatPropInfo>
		{
			new VectorMatPropInfo(
				"_WindSpeed",
				"_WindSpeed",
				new Float4(0.0f, 0.0f, 0.0f, 0.0f),
				new VectorPropertyMetadata
				{
					Name = "_WindSpeed",
					Category = WellKnownPropertyCategories.Material,
					Edit = new VectorEditingMetadata
					{
						Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Vector4,
					},
				}),
			
		};
		
		// The ramp texture starts unlinked through PropertyId.Empty and accepts only 2D texture
		// content.
		TexturePropAndShaderKeys = new List<TextureMatPropInfo>
		{
			new TextureMatPropInfo(
				"_RampTex",
				"_RampTex",
				PropertyId.Empty,
				new LinkPropertyMetadata
				{
					Name = "_RampTex",
					Category = WellKnownPropertyCategories.Material,
					Edit = new LinkEditingMetadata
					{
						ContentType = new TextureContentType
						{
							Usage = TextureContentType.TextureType._2D,
						},
					},
				}),
			
		};
		
		UvPropAndShaderKeys = new List<VectorMatPropInfo>
		{
			
		};
		
		// _Cutout and _Dissolve both default to 0.0 with a UI range from 0 to 1, so each starts at
		// the bottom of its range.
		ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>
		{
			new ScalarMatPropInfo(
				"_Cutout",
				"_Cutout",
				0.0,
				new ScalarPropertyMetadata
				{
					Name = "_Cutout",
					Category = WellKnownPropertyCategories.Material,
					Edit = new ScalarEditingMetadata
					{
						ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FreeFormRange,
						UiRangeMin = 0.0,
						UiRangeMax = 1.0,
						UiIncrement = null,
					},
				}),
			new ScalarMatPropInfo(
				"_Dissolve",
				"_Dissolve",
				0.0,
				new ScalarPropertyMetadata
				{
					Name = "_Dissolve",
					Category = WellKnownPropertyCategories.Material,
					Edit = new ScalarEditingMetadata
					{
						ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FreeFormRange,
						UiRangeMin = 0.0,
						UiRangeMax = 1.0,
						UiIncrement = null,
					},
				}),
			
		};
		
		BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>
		{
			
		};

		KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>
		{
			
		};


		CustomPropAndShaderKeys = new List<CustomMatPropInfo>
		{
			
		};
	}

	/// <summary>
	/// Always returns 3000 regardless of currKeywords, unlike the 2000 returned by the S_HulkCracks
	/// description.
	/// </summary>
	public int CalculateRenderOrder(string[] currKeywords)
	{
        return 3000;
	}
	/// <summary>
	/// The body is empty, so the component passed in is not touched.
	/// </summary>
	public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
	{
		;
	}

}
