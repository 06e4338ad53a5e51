/*
 * Describes one shader graph as an IShaderDescription: a fixed render order, a key taken from the
 * static graph name, and per-type lists that pair each exposed material property with a key
 * string, a default and editor metadata. Only the color, texture and scalar lists carry entries;
 * the others are empty. Instances share no state, because each list is built per object.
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

public class LensGraphShaderDescription : IShaderDescription
{
	/// <summary>
	/// Returns a constant 3000; currKeywords is never read, so any array, empty or null, gives the
	/// same order.
	/// </summary>
	public int CalculateRenderOrder(string[] currKeywords)
	{
		
		return 3000;
		
	}

	public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
	{
		
	}

	public static string ShaderGraph_Name => "Shader Graphs/LensGraph";
	/// <summary>
	/// Key only forwards to the static name, so it always equals ShaderGraph_Name and needs no
	/// instance state.
	/// </summary>
	public string Key => ShaderGraph_Name;

	/// <summary>
	/// Each entry gives a display name (repeated as metadata Name), then a second key string, then
	/// a default. Here the default is white with alpha 0, while the editor metadata allows both HDR
	/// and alpha.
	/// </summary>
	public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>
	{ 
		new ColorMatPropInfo(
			"ColorMultiplier",
			"Color_89148BE3",
			new Color4F(1f, 1f, 1f, 0f),
			new ColorPropertyMetadata
			{
				Name = "ColorMultiplier",
				Category = WellKnownPropertyCategories.Material,

				Edit = new ColorEditingMetadata
				{
					AllowHdr = true,

					UsesAlpha = true,
				},
			}),
	};
	public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
	{ 
	};
	public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>
	{ 
		new TextureMatPropInfo(
			"FlareTex",
			"Texture2D_4EFDF9FF",
			PropertyId.Empty,
			new LinkPropertyMetadata
			{
				Name = "FlareTex",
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
	public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>
	{ 
		new ScalarMatPropInfo(
			"AlphaMultiplier",
			"Vector1_A370D574",
			1,
			new ScalarPropertyMetadata
			{
				Name = "AlphaMultiplier",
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
