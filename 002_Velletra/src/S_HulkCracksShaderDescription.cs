/*
 * Describes the material properties of the "Shader Graphs/S_HulkCracks" graph as typed lists. Each
 * entry pairs a name with the same name prefixed by an underscore, a default value and editing
 * metadata filed under the Material category. The constructor builds every list once, and the
 * get-only properties return them afterwards, so an instance holds its full property set as soon
 * as it exists. Two colours, three vectors, three 2D textures and five scalars are declared, while
 * the UV, boolean, keyword and custom lists stay empty. Render order is a fixed value, and keyword
 * upgrading has no effect.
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

public class S_HulkCracksShaderDescription : IShaderDescription
{
	/// <summary>
	/// Key returns this same string, so the graph path and the description's key always change
	/// together.
	/// </summary>
	public static string ShaderGraph_Name => "Shader Graphs/S_HulkCracks";

	public string Key => ShaderGraph_Name;
	/// <summary>
	/// Each list is assigned only in the constructor, so every read returns the same list instance.
	/// </summary>
	public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
	public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
	public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
	public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
	public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
	public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
	public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
	public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }
	
	public S_HulkCracksShaderDescription()
	{
		// Both colours default to (0, 0, 0, 0), which is black with zero alpha. UsesAlpha keeps
		// the alpha channel editable, and AllowHdr set to false limits them to non-HDR values.
		ColorPropAndShaderKeys = new List<ColorMatPropInfo>
		{
			new ColorMatPropInfo(
				"Color",
				"_Color",
				new Color4F(0f, 0f, 0f, 0f),
				new ColorPropertyMetadata
				{
					Name = "Color",
					Category = WellKnownPropertyCategories.Material,
					Edit = new ColorEditingMetadata
					{
						AllowHdr = false,
						UsesAlpha = true,
					},
				}),
			new ColorMatPropInfo(
				"Color2",
				"_Color2",
				new Color4F(0f, 0f, 0f, 0f),
				new ColorPropertyMetadata
				{
					Name = "Color2",
					Category = WellKnownPropertyCategories.Material,
					Edit = new ColorEditingMetadata
					{
						AllowHdr = false,
						UsesAlpha = true,
					},
				}),
			
		};

		// All three vectors are edited as full Vector4 values even where the defaults use only x
		// and y. For example, Tiling defaults to (0.7, 0.7, 0, 0) and Treshhold_Size to (40, 0.5,
		// 0, 0).
		VectorPropAndShaderKeys = new List<VectorMatPropInfo>
		{
			new VectorMatPropInfo(
				"Offset",
				"_Offset",
				new Float4(0.0f, 0.0f, 0.0f, 0.0f),
				new VectorPropertyMetadata
				{
					Name = "Offset",
					Category = WellKnownPropertyCategories.Material,
					Edit = new VectorEditingMetadata
					{
						Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Vector4,
					},
				}),
			new VectorMatPropInfo(
				"Tiling",
				"_Tiling",
				new Float4(0.7f, 0.7f, 0f, 0f),
				new VectorPropertyMetadata
				{
					Name = "Tiling",
					Category = WellKnownPropertyCategories.Material,
					Edit = new VectorEditingMetadata
					{
						Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Vector4,
					},
				}),
			new VectorMatPropInfo(
				"Treshhold_Size",
				"_Treshhold_Size",
				new Float4(40.0f, 0.5f, 0.0f, 0.0f),
				new VectorPropertyMetadata
				{
					Name = "Treshhold_Size",
					Category = WellKnownPropertyCategories.Material,
					Edit = new VectorEditingMetadata
					{
						Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Vector4,
					},
				}),
			
		};
		
		// PropertyId.Empty as the default leaves each texture slot without a linked asset. The
		// content type limits what can be linked to 2D textures.
		TexturePropAndShaderKeys = new List<TextureMatPropInfo>
		{
			new TextureMatPropInfo(
				"Main",
				"_Main",
				PropertyId.Empty,
				new LinkPropertyMetadata
				{
					Name = "Main",
					Category = WellKnownPropertyCategories.Material,
					Edit = new LinkEditingMetadata
					{
						ContentType = new TextureContentType
						{
							Usage = TextureContentType.TextureType._2D,
						},
					},
				}),
			new TextureMatPropInfo(
				"DepthTex",
				"_DepthTex",
				PropertyId.Empty,
				new LinkPropertyMetadata
				{
					Name = "DepthTex",
					Category = WellKnownPropertyCategories.Material,
					Edit = new LinkEditingMetadata
					{
						ContentType = new TextureContentType
						{
							Usage = TextureContentType.TextureType._2D,
						},
					},
				}),
			new TextureMatPropInfo(
				"Mask",
				"_Mask",
				PropertyId.Empty,
				new LinkPropertyMetadata
				{
					Name = "Mask",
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
		
		// Unused categories get empty lists rather than null, so code enumerating them sees zero
		// entries instead of failing.
		UvPropAndShaderKeys = new List<VectorMatPropInfo>
		{
			
		};
		
		// Scalar defaults are doubles, and Alpha's 0.43000000715255737305 is the single-precision
		// value of 0.43 widened to double. Only Size carries a UI range (0 to 1). The others leave
		// min, max and increment null, so no bounds are given for them.
		ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>
		{
			new ScalarMatPropInfo(
				"Size",
				"_Size",
				0.0,
				new ScalarPropertyMetadata
				{
					Name = "Size",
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
				"Alpha",
				"_Alpha",
				0.43000000715255737305,
				new ScalarPropertyMetadata
				{
					Name = "Alpha",
					Category = WellKnownPropertyCategories.Material,
					Edit = new ScalarEditingMetadata
					{
						ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FreeFormRange,
						UiRangeMin = null,
						UiRangeMax = null,
						UiIncrement = null,
					},
				}),
			new ScalarMatPropInfo(
				"Noise_Size",
				"_Noise_Size",
				80.0,
				new ScalarPropertyMetadata
				{
					Name = "Noise_Size",
					Category = WellKnownPropertyCategories.Material,
					Edit = new ScalarEditingMetadata
					{
						ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FreeFormRange,
						UiRangeMin = null,
						UiRangeMax = null,
						UiIncrement = null,
					},
				}),
			new ScalarMatPropInfo(
				"DepthFloat",
				"_DepthFloat",
				0.0,
				new ScalarPropertyMetadata
				{
					Name = "DepthFloat",
					Category = WellKnownPropertyCategories.Material,
					Edit = new ScalarEditingMetadata
					{
						ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FreeFormRange,
						UiRangeMin = null,
						UiRangeMax = null,
						UiIncrement = null,
					},
				}),
			new ScalarMatPropInfo(
				"DepthDivider",
				"_DepthDivider",
				0.0,
				new ScalarPropertyMetadata
				{
					Name = "DepthDivider",
					Category = WellKnownPropertyCategories.Material,
					Edit = new ScalarEditingMetadata
					{
						ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FreeFormRange,
						UiRangeMin = null,
						UiRangeMax = null,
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
	/// Returns 2000 whatever keywords are passed. currKeywords is never read, so even a null or
	/// empty array gives the same result.
	/// </summary>
	public int CalculateRenderOrder(string[] currKeywords)
	{
        return 2000;
	}
	/// <summary>
	/// The body is a single empty statement, so the material component passed in is left as it was.
	/// </summary>
	public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
	{
		;
	}

}
