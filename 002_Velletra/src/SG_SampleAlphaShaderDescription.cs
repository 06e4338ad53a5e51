/*
 * Describes a second shader to the material system through IShaderDescription, with the same
 * layout as the offset-mask description: a constant render order, a keyword upgrade that does
 * nothing, a key string, and lists of property descriptors for each kind of value, built once per
 * instance. It exposes a tint color, a main texture plus lightmap and shadow-mask texture slots,
 * and an opacity scalar. Its vector, UV, boolean, keyword and custom lists are left empty.
 */
using System.Collections.Generic;

using Velletra.Base;
using Velletra.Base.Math;

using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;

using UnityEngine;

using Velletra.Holo.HoloComponents;

public class SG_SampleAlphaShaderDescription : IShaderDescription {

	/// <summary>
	/// Returns 3000, Unity's Transparent render queue value, whatever keywords are passed in.
	/// </summary>
	public int CalculateRenderOrder (string[] currKeywords) {
		return 3000;
	}

	/// <summary>
	/// Empty body, so gma is not touched.
	/// </summary>
	public void UpgradeOldShaderKeywords (GenericMaterialAssetHoloStreamComponent gma) {
	}

	/// <summary>
	/// Key returns this static name, so the two always match.
	/// </summary>
	public static string ShaderGraph_Name { get => "Shader Graphs/SG_SampleAlpha"; }
	public string Key		{ get => ShaderGraph_Name; }

	public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } =
		new List<ColorMatPropInfo>
		{
			new ColorMatPropInfo("MainColor", "MainColor", new Color4F(1.0f,1.0f,1.0f,1.0f), new ColorPropertyMetadata()
			{
				Name = "MainColor",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ColorEditingMetadata()
					{ AllowHdr = true, UsesAlpha = true }
			})
		};

	/// <summary>
	/// Empty, so no vector properties are described for this shader.
	/// </summary>
	public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } =
		new List<VectorMatPropInfo>
		{
		};

	public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } =
		new List<TextureMatPropInfo>
		{
			new TextureMatPropInfo("Texture2D", "_Texture2D", PropertyId.Empty, new LinkPropertyMetadata()
			{
				Name = "Texture2D",
				Category = WellKnownPropertyCategories.Material,
				Edit = new LinkEditingMetadata
				{
					ContentType = new TextureContentType
						{ Usage = TextureContentType.TextureType.COLOR },
				}
			}),
			new TextureMatPropInfo("unity_Lightmaps", "unity_Lightmaps", PropertyId.Empty, new LinkPropertyMetadata()
			{
				Name = "unity_Lightmaps",
				Category = WellKnownPropertyCategories.Material,
				Edit = new LinkEditingMetadata
				{
					ContentType = new TextureContentType
						{ Usage = TextureContentType.TextureType.COLOR },
				}
			}),
			new TextureMatPropInfo("unity_LightmapsInd", "unity_LightmapsInd", PropertyId.Empty, new LinkPropertyMetadata()
			{
				Name = "unity_LightmapsInd",
				Category = WellKnownPropertyCategories.Material,
				Edit = new LinkEditingMetadata
				{
					ContentType = new TextureContentType
						{ Usage = TextureContentType.TextureType.COLOR },
				}
			}),
			new TextureMatPropInfo("unity_ShadowMasks", "unity_ShadowMasks", PropertyId.Empty, new LinkPropertyMetadata()
			{
				Name = "unity_ShadowMasks",
				Category = WellKnownPropertyCategories.Material,
				Edit = new LinkEditingMetadata
				{
					ContentType = new TextureContentType
						{ Usage = TextureContentType.TextureType.COLOR },
				}
			}),
		};

	public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
	{
	};

	public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } =
		new List<ScalarMatPropInfo>
		{
			new ScalarMatPropInfo("Opacity", "Opacity", 1.0, new ScalarPropertyMetadata()
			{
				Name = "Opacity",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
					{
						ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FLOAT,
						UiRangeMin = null,
						UiRangeMax = null,
						UiIncrement = null
					}
			}),
		};

	/// <summary>
	/// The boolean, keyword and custom lists are empty, so callers iterating them find no entries.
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
