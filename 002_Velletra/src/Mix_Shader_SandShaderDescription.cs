/*
 * Describes the editable material parameters of the shader named "Shader Graphs/Mix_Shader_Sand"
 * through the IShaderDescription members. The constructor builds every property list once, and the
 * getters then hand out those same list instances. Categories this shader does not use are left as
 * empty lists rather than null. Eleven texture slots and four scalar slots are declared, each
 * pairing two name strings and a value with metadata in the Material category. The render order is
 * a fixed value whatever the keywords, and keyword upgrading does nothing.
 */
using System.Collections.Generic;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Holo.HoloComponents;
 
 public class Mix_Shader_SandShaderDescription : IShaderDescription
 {
 	/// <summary>
 	/// The keyword array is never read, so any input, including null or empty, yields the same
 	/// order.
 	/// </summary>
 	public int CalculateRenderOrder(string[] currKeywords)
 	{
		// This is the same constant the additive particle description returns, and nothing here
		// varies it.
		return 2000;
 	}
 
 	/// <summary>
 	/// The body is empty, so the component passed in is left unchanged.
 	/// </summary>
 	public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
 	{
 	}
 
 	/// <summary>
 	/// Static, so the name can be read without an instance; Key forwards to it, which keeps the two
 	/// values identical.
 	/// </summary>
 	public static string ShaderGraph_Name => "Shader Graphs/Mix_Shader_Sand";
 
 	public string Key => ShaderGraph_Name;
 
 	/// <summary>
 	/// Each list property has only a getter and is set in the constructor, so the list reference
 	/// never changes, though any caller holding it can still change its contents.
 	/// </summary>
 	public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
 
 	public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
 
 	public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
 
 	public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
 
 	public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
 
 	public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
 
 	public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
 
 	public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }
 
 	/// <summary>
 	/// Each instance builds its own fresh lists, so editing one description's lists does not affect
 	/// another instance.
 	/// </summary>
 	public Mix_Shader_SandShaderDescription()
 	{
 		ColorPropAndShaderKeys = new List<ColorMatPropInfo>();
 		VectorPropAndShaderKeys = new List<VectorMatPropInfo>();
 		// Every texture entry uses one string for both names and for the metadata Name, with
 		// PropertyId.Empty as its third argument. The three normal maps get the NormalMap8Bpc
 		// usage, while the rest, including Color_Tint, are typed Color8Bpc.
 		TexturePropAndShaderKeys = new List<TextureMatPropInfo>
 		{
 			new TextureMatPropInfo("Mask", "Mask", PropertyId.Empty, new LinkPropertyMetadata
 			{
 				Name = "Mask",
 				Category = WellKnownPropertyCategories.Material,
 				Edit = new LinkEditingMetadata
 				{
 					ContentType = new TextureContentType
 					{
 						Usage = TextureContentType.TextureType.Color8Bpc
 					}
 				}
 			}),
 			new TextureMatPropInfo("Base_Color1", "Base_Color1", PropertyId.Empty, new LinkPropertyMetadata
 			{
 				Name = "Base_Color1",
 				Category = WellKnownPropertyCategories.Material,
 				Edit = new LinkEditingMetadata
 				{
 					ContentType = new TextureContentType
 					{
 						Usage = TextureContentType.TextureType.Color8Bpc
 					}
 				}
 			}),
 			new TextureMatPropInfo("Base_Color2", "Base_Color2", PropertyId.Empty, new LinkPropertyMetadata
 			{
 				Name = "Base_Color2",
 				Category = WellKnownPropertyCategories.Material,
 				Edit = new LinkEditingMetadata
 				{
 					ContentType = new TextureContentType
 					{
 						Usage = TextureContentType.TextureType.Color8Bpc
 					}
 				}
 			}),
 			new TextureMatPropInfo("Base_Color3", "Base_Color3", PropertyId.Empty, new LinkPropertyMetadata
 			{
 				Name = "Base_Color3",
 				Category = WellKnownPropertyCategories.Material,
 				Edit = new LinkEditingMetadata
 				{
 					ContentType = new TextureContentType
 					{
 						Usage = TextureContentType.TextureType.Color8Bpc
 					}
 				}
 			}),
 			new TextureMatPropInfo("NormalMap1", "NormalMap1", PropertyId.Empty, new LinkPropertyMetadata
 			{
 				Name = "NormalMap1",
 				Category = WellKnownPropertyCategories.Material,
 				Edit = new LinkEditingMetadata
 				{
 					ContentType = new TextureContentType
 					{
 						Usage = TextureContentType.TextureType.NormalMap8Bpc
 					}
 				}
 			}),
 			new TextureMatPropInfo("NormalMap2", "NormalMap2", PropertyId.Empty, new LinkPropertyMetadata
 			{
 				Name = "NormalMap2",
 				Category = WellKnownPropertyCategories.Material,
 				Edit = new LinkEditingMetadata
 				{
 					ContentType = new TextureContentType
 					{
 						Usage = TextureContentType.TextureType.NormalMap8Bpc
 					}
 				}
 			}),
 			new TextureMatPropInfo("NormalMap3", "NormalMap3", PropertyId.Empty, new LinkPropertyMetadata
 			{
 				Name = "NormalMap3",
 				Category = WellKnownPropertyCategories.Material,
 				Edit = new LinkEditingMetadata
 				{
 					ContentType = new TextureContentType
 					{
 						Usage = TextureContentType.TextureType.NormalMap8Bpc
 					}
 				}
 			}),
 			new TextureMatPropInfo("Color_Tint", "Color_Tint", PropertyId.Empty, new LinkPropertyMetadata
 			{
 				Name = "Color_Tint",
 				Category = WellKnownPropertyCategories.Material,
 				Edit = new LinkEditingMetadata
 				{
						ContentType = new TextureContentType
						{
							Usage = TextureContentType.TextureType.Color8Bpc
						}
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
							Usage = TextureContentType.TextureType.Color8Bpc
						}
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
							Usage = TextureContentType.TextureType.Color8Bpc
						}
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
							Usage = TextureContentType.TextureType.Color8Bpc
						}
					}
				})
			};
			// This list is left empty, like the color, vector, boolean, keyword and custom lists,
			// so code iterating them sees zero entries instead of null.
			UvPropAndShaderKeys = new List<VectorMatPropInfo>();
			// Tiling is given 1.0 as its third argument and the other three get 0.0. The second
			// string need not match the first, as "Float" pairs with "_Float". Only
			// Color_Tint_Amount and Smoothness carry a UI range of 0.0 to 1.0; Tiling and Float
			// have no range set.
			ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>
			{
				new ScalarMatPropInfo("Tiling", "Tiling", 1.0, new ScalarPropertyMetadata
				{
					Name = "Tiling",
					Category = WellKnownPropertyCategories.Material,
					Edit = new ScalarEditingMetadata
					{
						ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal
					}
				}),
				new ScalarMatPropInfo("Float", "_Float", 0.0, new ScalarPropertyMetadata
				{
					Name = "Float",
					Category = WellKnownPropertyCategories.Material,
					Edit = new ScalarEditingMetadata
					{
						ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal
					}
				}),
				new ScalarMatPropInfo("Color_Tint_Amount", "Color_Tint_Amount", 0.0, new ScalarPropertyMetadata
				{
					Name = "Color_Tint_Amount",
					Category = WellKnownPropertyCategories.Material,
					Edit = new ScalarEditingMetadata
					{
						ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal,
						UiRangeMin = 0.0,
						UiRangeMax = 1.0
					}
				}),
				new ScalarMatPropInfo("Smoothness", "Smoothness", 0.0, new ScalarPropertyMetadata
				{
					Name = "Smoothness",
					Category = WellKnownPropertyCategories.Material,
					Edit = new ScalarEditingMetadata
					{
						ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal,
						UiRangeMin = 0.0,
						UiRangeMax = 1.0
					}
				})
			};
			BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>();
			KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>();
			CustomPropAndShaderKeys = new List<CustomMatPropInfo>();
		}
	}
