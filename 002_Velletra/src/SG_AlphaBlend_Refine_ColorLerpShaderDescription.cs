/*
 * Describes a second shader graph with the same fixed layout as the SG_AlphaBlend_Refine
 * description: a constant render order, a key taken from a static name, and lists of property
 * entries, each with two names, a default value and editor metadata. It differs in its shader
 * graph name, its color defaults, the HDR setting on LightColor, and one added scalar entry. All
 * data is set by initializers when an instance is built. Neither method reads its argument, so no
 * call order matters.
 */
using System.Collections.Generic;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Content;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Comm.Prop;
using Velletra.Base.Math;
using Velletra.Holo.HoloComponents;
public class SG_AlphaBlend_Refine_ColorLerpShaderDescription : IShaderDescription {

	/// <summary>
	/// Fixed at 3000 regardless of keywords, so both descriptions report the same order for any
	/// keyword set, including null.
	/// </summary>
	public int CalculateRenderOrder(string[] currKeywords)
	{
		return 3000;
	}
	
	/// <summary>
	/// Empty body: gma is never read or modified, so this call has no effect.
	/// </summary>
	public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma) {
	}
	
	/// <summary>
	/// Key returns this string, so it must differ from the base variant's name for the two
	/// descriptions to have distinct keys.
	/// </summary>
	public static string ShaderGraph_Name => "BaseSG/SG_AlphaBlend_Refine_ColorLerp";
	
			/// <summary>
			/// Read-only wrapper over the static name; it has no backing field of its own.
			/// </summary>
			public string Key
			{
				get
				{
					return ShaderGraph_Name;
				}
			}
	
	/// <summary>
	/// Unlike the base variant, the two colors have distinct defaults: Color is (0.1686274,
	/// 0.2576121, 0.9254902, 1) and LightColor is (1, 0.6901961, 0, 1). LightColor also sets
	/// AllowHdr to false, so its editing metadata differs from Color's, although both still allow
	/// alpha.
	/// </summary>
	public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>() {
                new ColorMatPropInfo("Color", "_Color", new Color4F(0.1686274f,0.2576121f,0.9254902f,1f), new ColorPropertyMetadata()
                {
                    Name = "Color",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ColorEditingMetadata()
                    {
                        AllowHdr = true,
                        UsesAlpha = true,
                    },
                }),
                new ColorMatPropInfo("LightColor", "_Color_1", new Color4F(1f,0.6901961f,0f,1f), new ColorPropertyMetadata()
                {
                    Name = "LightColor",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ColorEditingMetadata()
                    {
                        AllowHdr = false,
                        UsesAlpha = true,
                    },
                }),
	};
	
	
	/// <summary>
	/// Matches the base variant's TilingOffset entry: the default has 1 in its first two components
	/// and 0 in the last two, with usage Unknown.
	/// </summary>
	public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>() {
                new VectorMatPropInfo("TilingOffset", "_TilingOffset", new Float4(1f,1f,0f,0f), new VectorPropertyMetadata()
                {
                    Name = "TilingOffset",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new Velletra.Comm.Prop.VectorProp.VectorEditingMetadata()
                    {
                        Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Unknown,
                    },
                }),
	};
	
	
	/// <summary>
	/// The same four Texture_2D entries as the base variant, each defaulting to PropertyId.Empty.
	/// Only MainTex has a second name that differs from the first.
	/// </summary>
	public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>() {
                new TextureMatPropInfo("MainTex", "_MainTex", PropertyId.Empty, new LinkPropertyMetadata()
                {
                    Name = "MainTex",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata()
                    {
                        ContentType = new TextureContentType()
                        {
                            Usage = TextureContentType.TextureType.Texture_2D,
                        },
                    },
                }),
                new TextureMatPropInfo("unity_Lightmaps", "unity_Lightmaps", PropertyId.Empty, new LinkPropertyMetadata()
                {
                    Name = "unity_Lightmaps",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata()
                    {
                        ContentType = new TextureContentType()
                        {
                            Usage = TextureContentType.TextureType.Texture_2D,
                        },
                    },
                }),
                new TextureMatPropInfo("unity_LightmapsInd", "unity_LightmapsInd", PropertyId.Empty, new LinkPropertyMetadata()
                {
                    Name = "unity_LightmapsInd",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata()
                    {
                        ContentType = new TextureContentType()
                        {
                            Usage = TextureContentType.TextureType.Texture_2D,
                        },
                    },
                }),
                new TextureMatPropInfo("unity_ShadowMasks", "unity_ShadowMasks", PropertyId.Empty, new LinkPropertyMetadata()
                {
                    Name = "unity_ShadowMasks",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata()
                    {
                        ContentType = new TextureContentType()
                        {
                            Usage = TextureContentType.TextureType.Texture_2D,
                        },
                    },
                }),
	};
	
	
	/// <summary>
	/// Kept as an empty list rather than null, as are the keyword and custom groups, so iteration
	/// yields zero entries.
	/// </summary>
	public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>() {};
	
	
	/// <summary>
	/// The only scalar entry, with a default of 1.0. Unlike the other entries, both name arguments
	/// are MainTexInt with no leading underscore, so a lookup by the second name must use that
	/// exact spelling. The UI range and increment are left at their types' default values, and the
	/// interpretation is Unknown.
	/// </summary>
	public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>() {
                new ScalarMatPropInfo("MainTexInt", "MainTexInt", 1.0, new ScalarPropertyMetadata()
                {
                    Name = "MainTexInt",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata()
                    {
                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Unknown,
                        UiRangeMin = default,
                        UiRangeMax = default,
                        UiIncrement = default,
                    },
                }),
	};
	
	
	/// <summary>
	/// Same as the base variant: SoftParticle defaults to false, and its editing metadata sets no
	/// options.
	/// </summary>
	public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo>() {
                new BooleanMatPropInfo("SoftParticle", "_SoftParticle", false, new BooleanPropertyMetadata()
                {
                    Name = "SoftParticle",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new BooleanEditingMetadata()
                    {
                    },
                }),
	};
	
	
	public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo>() {};
	
	
	public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo>() {};
}
