/*
 * Describes one shader graph's material inputs as fixed data: a render order, a lookup key, and
 * typed lists of property entries. Each entry pairs two names with a default value and editor
 * metadata giving a category and editing options. The render order ignores the keywords passed in,
 * and the keyword upgrade step has an empty body. As a result, the class keeps no state beyond the
 * lists built when an instance is created, and its methods can be called in any order.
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
public class SG_AlphaBlend_RefineShaderDescription : IShaderDescription {

	/// <summary>
	/// Returns 3000 for any input, including a null or empty array, because currKeywords is never
	/// read.
	/// </summary>
	public int CalculateRenderOrder(string[] currKeywords)
	{
		return 3000;
	}
	
	/// <summary>
	/// The body is empty, so gma is never read or changed, even when it is null.
	/// </summary>
	public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma) {
	}
	
	/// <summary>
	/// Static so the name can be read without an instance; Key returns this same string, so
	/// changing it changes the key as well.
	/// </summary>
	public static string ShaderGraph_Name => "BaseSG/SG_AlphaBlend_Refine";
	
			/// <summary>
			/// Mirrors ShaderGraph_Name exactly, so two descriptions report the same key only when
			/// their shader graph names match.
			/// </summary>
			public string Key
			{
				get
				{
					return ShaderGraph_Name;
				}
			}
	
	/// <summary>
	/// Each getter-only list is built once per instance by its initializer, but the list itself
	/// stays mutable, so anything a caller adds or removes persists for that instance. Both colors
	/// here default to (0.5, 0.5, 0.5, 1) and allow HDR and alpha editing. The two name arguments
	/// need not match: LightColor binds to _Color_1.
	/// </summary>
	public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>() {
                new ColorMatPropInfo("Color", "_Color", new Color4F(0.5f,0.5f,0.5f,1f), new ColorPropertyMetadata()
                {
                    Name = "Color",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ColorEditingMetadata()
                    {
                        AllowHdr = true,
                        UsesAlpha = true,
                    },
                }),
                new ColorMatPropInfo("LightColor", "_Color_1", new Color4F(0.5f,0.5f,0.5f,1f), new ColorPropertyMetadata()
                {
                    Name = "LightColor",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ColorEditingMetadata()
                    {
                        AllowHdr = true,
                        UsesAlpha = true,
                    },
                }),
	};
	
	
	/// <summary>
	/// A single vector entry whose default has 1 in its first two components and 0 in the last two,
	/// with its usage left as Unknown.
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
	/// Four texture entries, all marked Texture_2D and all defaulting to PropertyId.Empty. For the
	/// three unity_ entries both name arguments are identical, while MainTex maps to _MainTex.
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
	/// Empty groups are initialized to empty lists rather than left null, so code iterating any
	/// property group gets zero entries instead of a null reference.
	/// </summary>
	public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>() {};
	
	
	public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>() {};
	
	
	/// <summary>
	/// SoftParticle defaults to false, and its editing metadata sets no options beyond the empty
	/// initializer.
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
