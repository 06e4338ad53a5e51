/*
 * Describes the hair shader graph's material interface: a fixed render order, its lookup key, and
 * typed lists of color, texture and scalar properties, each pairing two name strings with a
 * default and editor metadata. Several categories (vector, UV, boolean, keyword, custom) are left
 * empty. Every list is a get-only property initialized per instance, so each description object
 * holds its own mutable copy.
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

public class Shader_Character_HairShaderDescription : IShaderDescription
{
	/// <summary>
	/// The keyword array is never read, so any input, including null or empty, yields 2000.
	/// </summary>
	public int CalculateRenderOrder(string[] currKeywords)
	{
		return 2000;
	}

	/// <summary>
	/// Empty body: materials using this shader receive no keyword changes.
	/// </summary>
	public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
	{
	}

	/// <summary>
	/// Static so the key can be read without an instance; Key returns the same string.
	/// </summary>
	public static string ShaderGraph_Name => "Shader Graphs/Shader_Character_Hair";
	public string Key => ShaderGraph_Name;

	/// <summary>
	/// Default (1, 1, 1, 0) is white with zero alpha; UsesAlpha lets the editor change that alpha,
	/// while AllowHdr keeps components in non-HDR range.
	/// </summary>
	public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new()
	{
		new ColorMatPropInfo("Color_Set", "Color_Set", new Color4F(1, 1, 1, 0), new ColorPropertyMetadata
		{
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

	/// <summary>
	/// Six textures, all defaulting to PropertyId.Empty. Only Normal is tagged with the Normal
	/// usage; M_A_R and the three lightmap and shadow mask entries share BaseColor's Color usage.
	/// </summary>
	public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new()
	{
		new TextureMatPropInfo("BaseColor", "BaseColor", PropertyId.Empty, new LinkPropertyMetadata
		{
			Name = "BaseColor",
			Category = WellKnownPropertyCategories.Material,
			Edit = new LinkEditingMetadata
			{
				ContentType = new TextureContentType
				{
					Usage = TextureContentType.TextureType.Color,
				},
			}
		}),
		new TextureMatPropInfo("Normal", "Normal", PropertyId.Empty, new LinkPropertyMetadata
		{
			Name = "Normal",
			Category = WellKnownPropertyCategories.Material,
			Edit = new LinkEditingMetadata
			{
				ContentType = new TextureContentType
				{
					Usage = TextureContentType.TextureType.Normal,
				},
			}
		}),
		new TextureMatPropInfo("M_A_R", "M_A_R", PropertyId.Empty, new LinkPropertyMetadata
		{
			Name = "M_A_R",
			Category = WellKnownPropertyCategories.Material,
			Edit = new LinkEditingMetadata
			{
				ContentType = new TextureContentType
				{
					Usage = TextureContentType.TextureType.Color,
				},
			}
		}),
		new TextureMatPropInfo("unity_Lightmaps", "unity_Lightmaps", PropertyId.Empty, new LinkPropertyMetadata
		{
			Name = "unity_Lightmaps",
			Category = WellKnownPropertyCategories.Material,
			Edit = new LinkEditingMetadata
			{
				ContentType = new TextureContentType
				{
					Usage = TextureContentType.TextureType.Color,
				},
			}
		}),
		new TextureMatPropInfo("unity_LightmapsInd", "unity_LightmapsInd", PropertyId.Empty, new LinkPropertyMetadata
		{
			Name = "unity_LightmapsInd",
			Category = WellKnownPropertyCategories.Material,
			Edit = new LinkEditingMetadata
			{
				ContentType = new TextureContentType
				{
					Usage = TextureContentType.TextureType.Color,
				},
			}
		}),
		new TextureMatPropInfo("unity_ShadowMasks", "unity_ShadowMasks", PropertyId.Empty, new LinkPropertyMetadata
		{
			Name = "unity_ShadowMasks",
			Category = WellKnownPropertyCategories.Material,
			Edit = new LinkEditingMetadata
			{
				ContentType = new TextureContentType
				{
					Usage = TextureContentType.TextureType.Color,
				},
			}
		}),
	};

	public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new()
	{
	};

	/// <summary>
	/// Seven floats, defaulting to 1 except Alpha_Clip (0.5) and Flip_Alpha (0). UI ranges are 0 to
	/// 1 for Normal_Intensity and Alpha_Clip and 0 to 2 for the metallic, AO and roughness
	/// intensities. Alpha_Intensity and Flip_Alpha have null bounds, so no slider range is set.
	/// </summary>
	public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new()
	{
		new ScalarMatPropInfo("Normal_Intensity", "Normal_Intensity", 1, new ScalarPropertyMetadata
		{
			Name = "Normal_Intensity",
			Category = WellKnownPropertyCategories.Material,
			Edit = new ScalarEditingMetadata
			{
				ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
				UiRangeMin = 0,
				UiRangeMax = 1,
				UiIncrement = null
			},
		}),
		new ScalarMatPropInfo("Metallic_Intensity", "Metallic_Intensity", 1, new ScalarPropertyMetadata
		{
			Name = "Metallic_Intensity",
			Category = WellKnownPropertyCategories.Material,
			Edit = new ScalarEditingMetadata
			{
				ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
				UiRangeMin = 0,
				UiRangeMax = 2,
				UiIncrement = null
			},
		}),
		new ScalarMatPropInfo("AO_Intensity", "AO_Intensity", 1, new ScalarPropertyMetadata
		{
			Name = "AO_Intensity",
			Category = WellKnownPropertyCategories.Material,
			Edit = new ScalarEditingMetadata
			{
				ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
				UiRangeMin = 0,
				UiRangeMax = 2,
				UiIncrement = null
			},
		}),
		new ScalarMatPropInfo("Roughness_Intensity", "Roughness_Intensity", 1, new ScalarPropertyMetadata
		{
			Name = "Roughness_Intensity",
			Category = WellKnownPropertyCategories.Material,
			Edit = new ScalarEditingMetadata
			{
				ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
				UiRangeMin = 0,
				UiRangeMax = 2,
				UiIncrement = null
			},
		}),
		new ScalarMatPropInfo("Alpha_Clip", "Alpha_Clip", 0.5, new ScalarPropertyMetadata
		{
			Name = "Alpha_Clip",
			Category = WellKnownPropertyCategories.Material,
			Edit = new ScalarEditingMetadata
			{
				ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
				UiRangeMin = 0,
				UiRangeMax = 1,
				UiIncrement = null
			},
		}),
		new ScalarMatPropInfo("Alpha_Intensity", "Alpha_Intensity", 1, new ScalarPropertyMetadata
		{
			Name = "Alpha_Intensity",
			Category = WellKnownPropertyCategories.Material,
			Edit = new ScalarEditingMetadata
			{
				ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
				UiRangeMin = null,
				UiRangeMax = null,
				UiIncrement = null
			},
		}),
		new ScalarMatPropInfo("Flip_Alpha", "FLIP_ALPHA", 0, new ScalarPropertyMetadata
		{
			Name = "Flip_Alpha",
			Category = WellKnownPropertyCategories.Material,
			Edit = new ScalarEditingMetadata
			{
				ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
				UiRangeMin = null,
				UiRangeMax = null,
				UiIncrement = null
			},
		}),
	};

	/// <summary>
	/// Boolean, keyword and custom lists stay empty, like the vector and UV lists above.
	/// </summary>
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
