/*
 * Describes the three-image lenticular shader graph as an IShaderDescription: a constant render
 * order, a key equal to the static graph name, and per-type property lists. Three 2D texture links
 * and five numeric scalars are declared; the color, vector, UV, boolean, keyword and custom lists
 * are empty. Its texture keys and first two scalar keys match LenticularImageShaderDescription, so
 * a change to one may need a matching change in the other.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Holo.HoloComponents;

public class Lenticular3WayImageShaderDescription : IShaderDescription
{
	/// <summary>
	/// Ignores currKeywords and returns 2000, the same value as LenticularImageShaderDescription
	/// and lower than the 3000 of LensGraphShaderDescription.
	/// </summary>
	public int CalculateRenderOrder(string[] currKeywords)
	{
		
		return 2000;
		
	}

	/// <summary>
	/// Has no body, so calling it leaves gma unchanged.
	/// </summary>
	public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
	{
		
	}

	public static string ShaderGraph_Name => "Shader Graphs/Lenticular3WayImage";
	public string Key => ShaderGraph_Name;

	public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>
	{ 
	};
	public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
	{ 
	};
	/// <summary>
	/// Holds three entries, Image1 to Image3, each with its own key string, PropertyId.Empty as its
	/// default and 2D texture usage; list order follows the image number.
	/// </summary>
	public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>
	{ 
		new TextureMatPropInfo(
			"Image1",
			"Texture2D_9117CBD1",
			PropertyId.Empty,
			new LinkPropertyMetadata
			{
				Name = "Image1",
				Category = WellKnownPropertyCategories.Material,

				Edit = new LinkEditingMetadata
				{
					ContentType = new TextureContentType
					{
						Usage = TextureContentType.TextureType.TwoD,
					},
				},
			}),
		new TextureMatPropInfo(
			"Image2",
			"Texture2D_8A071E2D",
			PropertyId.Empty,
			new LinkPropertyMetadata
			{
				Name = "Image2",
				Category = WellKnownPropertyCategories.Material,

				Edit = new LinkEditingMetadata
				{
					ContentType = new TextureContentType
					{
						Usage = TextureContentType.TextureType.TwoD,
					},
				},
			}),
		new TextureMatPropInfo(
			"Image3",
			"Texture2D_A4F2D17A",
			PropertyId.Empty,
			new LinkPropertyMetadata
			{
				Name = "Image3",
				Category = WellKnownPropertyCategories.Material,

				Edit = new LinkEditingMetadata
				{
					ContentType = new TextureContentType
					{
						Usage = TextureContentType.TextureType.TwoD,
					},
				},
			}),
	};
	public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
	{ 
	};
	/// <summary>
	/// Holds five numeric entries. CenterDegrees defaults to 10 and TransitionScale to 1.5.
	/// CenterOutside and DotTransition default to 0 and use their own names as keys. "shadow off"
	/// defaults to 1 under the key _RECEIVE_SHADOWS_OFF and is held as a scalar rather than a
	/// keyword entry. None of them sets UiRangeMin, UiRangeMax or UiIncrement.
	/// </summary>
	public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>
	{ 
		new ScalarMatPropInfo(
			"CenterDegrees",
			"Vector1_F41ECFCB",
			10,
			new ScalarPropertyMetadata
			{
				Name = "CenterDegrees",
				Category = WellKnownPropertyCategories.Material,

				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Numeric,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null,
				},
			}),
		new ScalarMatPropInfo(
			"TransitionScale",
			"Vector1_4D3BF110",
			1.5,
			new ScalarPropertyMetadata
			{
				Name = "TransitionScale",
				Category = WellKnownPropertyCategories.Material,

				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Numeric,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null,
				},
			}),
		new ScalarMatPropInfo(
			"CenterOutside",
			"CenterOutside",
			0,
			new ScalarPropertyMetadata
			{
				Name = "CenterOutside",
				Category = WellKnownPropertyCategories.Material,

				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Numeric,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null,
				},
			}),
		new ScalarMatPropInfo(
			"DotTransition",
			"DotTransition",
			0,
			new ScalarPropertyMetadata
			{
				Name = "DotTransition",
				Category = WellKnownPropertyCategories.Material,

				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Numeric,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null,
				},
			}),
		new ScalarMatPropInfo(
			"shadow off",
			"_RECEIVE_SHADOWS_OFF",
			1,
			new ScalarPropertyMetadata
			{
				Name = "shadow off",
				Category = WellKnownPropertyCategories.Material,

				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Numeric,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null,
				},
			}),
	};
	/// <summary>
	/// Empty, like the vector, UV, keyword and custom lists. Each is a new List per instance, so
	/// adding to one object's list does not touch another's.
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
