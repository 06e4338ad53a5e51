/*
 * Describes one shader to the material system by implementing IShaderDescription with fixed data:
 * a constant render order, a keyword upgrade that does nothing, a key string, and one list of
 * property descriptors for each kind of value. Each descriptor pairs a display name with the
 * shader property name, a default value and editor metadata such as category, range and texture
 * usage. Every list is built by its property initializer when the instance is constructed. The
 * getter returns that same list on every call, so any changes a caller makes to a list's contents
 * persist for the life of the instance.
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

public class SG_OffsetMaskShaderDescription : IShaderDescription {

	/// <summary>
	/// Ignores currKeywords, so every keyword combination gets 3000, the value of Unity's
	/// Transparent render queue.
	/// </summary>
	public int CalculateRenderOrder (string[] currKeywords) {
		return 3000;
	}

	/// <summary>
	/// Has an empty body, so calling it leaves gma unchanged.
	/// </summary>
	public void UpgradeOldShaderKeywords (GenericMaterialAssetHoloStreamComponent gma) {
	}

	/// <summary>
	/// Static so the name can be read without an instance; Key returns this same string, so the two
	/// always match.
	/// </summary>
	public static string ShaderGraph_Name { get => "BaseSG/SG_OffsetMask"; }
	public string Key		{ get => ShaderGraph_Name; }

	public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } =
		new List<ColorMatPropInfo>
		{
			new ColorMatPropInfo("Color", "_Color", new Color4F(0.5f,0.5f,0.5f,1.0f), new ColorPropertyMetadata()
			{
				Name = "Color",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ColorEditingMetadata()
					{ AllowHdr = true, UsesAlpha = true }
			})
		};

	public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } =
		new List<VectorMatPropInfo>
		{
			new VectorMatPropInfo("TilingOffset", "_TilingOffset", new Float4(1.0f,1.0f,0.0f,0.0f), new VectorPropertyMetadata()
			{
				Name = "TilingOffset",
				Category = WellKnownPropertyCategories.Material,
				Edit = new VectorEditingMetadata
					{ Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.VECTOR }
			}),
			new VectorMatPropInfo("MaskTilingOffset", "_MaskTilingOffset", new Float4(1.0f,1.0f,0.0f,0.0f), new VectorPropertyMetadata()
			{
				Name = "MaskTilingOffset",
				Category = WellKnownPropertyCategories.Material,
				Edit = new VectorEditingMetadata
					{ Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.VECTOR }
			}),
		};

	public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } =
		new List<TextureMatPropInfo>
		{
			new TextureMatPropInfo("MainTex", "_MainTex", PropertyId.Empty, new LinkPropertyMetadata()
			{
				Name = "MainTex",
				Category = WellKnownPropertyCategories.Material,
				Edit = new LinkEditingMetadata
				{
					ContentType = new TextureContentType
						{ Usage = TextureContentType.TextureType.COLOR },
				}
			}),
			new TextureMatPropInfo("Mask(UV2)", "_Mask", PropertyId.Empty, new LinkPropertyMetadata()
			{
				Name = "Mask(UV2)",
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

	/// <summary>
	/// Left empty, so this shader declares no UV properties; the keyword and custom lists below are
	/// empty as well.
	/// </summary>
	public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
	{
	};

	public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } =
		new List<ScalarMatPropInfo>
		{
			new ScalarMatPropInfo("Distort", "_Distort", 0.0, new ScalarPropertyMetadata()
			{
				Name = "Distort",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
					{
						ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FLOAT,
						UiRangeMin = 0.0,
						UiRangeMax = 1.0,
						UiIncrement = null
					}
			}),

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

	public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } =
		new List<BooleanMatPropInfo>
		{
			new BooleanMatPropInfo("SoftParticle", "_SoftParticle", false, new BooleanPropertyMetadata()
			{
				Name = "SoftParticle",
				Category = WellKnownPropertyCategories.Material,
				Edit = new BooleanEditingMetadata()
			})
		};

	public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo>
	{
	};
	public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo>
	{
	};
}
