/*
 * Describes one shader graph's material inputs as typed lists of property entries. Each entry
 * pairs a property name with a shader key, a default value and editor metadata. The constructor
 * builds all eight lists once, and the properties have getters only, so the lists cannot be
 * swapped out later, though their contents can still be changed. Key reuses the static graph name.
 * Render order is fixed, and keyword upgrading leaves materials untouched.
 */
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Holo.HoloComponents;
using System.Collections.Generic;

public class ArnoldStandardSurfaceShaderDescription : IShaderDescription
{
	/// <summary>
	/// Returns 2000 whatever keywords are passed, including an empty array. currKeywords is never
	/// read, so adding or removing keywords cannot change the order.
	/// </summary>
	public int CalculateRenderOrder(string[] currKeywords)
	{
		return 2000;
	}

	/// <summary>
	/// The empty body means any material component passed in is left exactly as it was.
	/// </summary>
	public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
	{
	}

	/// <summary>
	/// Being static, the name can be read without an instance. Key returns this same string, so an
	/// instance's key always matches the graph name.
	/// </summary>
	public static string ShaderGraph_Name => "Shader Graphs/ArnoldStandardSurface";

	public string Key => ShaderGraph_Name;

	/// <summary>
	/// These getter-only lists are assigned only in the constructor below. Each one stays non-null,
	/// even the ones that hold no entries.
	/// </summary>
	public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }

	public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }

	public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }

	public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }

	public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }

	public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }

	public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }

	public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }

	public ArnoldStandardSurfaceShaderDescription()
	{
		// The arguments are the property name, the shader key, the default and the metadata, and
		// the metadata Name repeats the first argument. For example, BaseColor defaults to
		// (0,0,0,0) and SpecularColor to (1,1,1,0), so alpha starts at 0 even though UsesAlpha is
		// true for every color.
		ColorPropAndShaderKeys = new List<ColorMatPropInfo>
		{
			new ColorMatPropInfo("BaseColor", "_BASE_COLOR", new Color4F(0f, 0f, 0f, 0f), new ColorPropertyMetadata
			{
				Name = "BaseColor",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ColorEditingMetadata
				{
					AllowHdr = false,
					UsesAlpha = true
				}
			}),
			new ColorMatPropInfo("SpecularColor", "_SPECULAR_COLOR", new Color4F(1f, 1f, 1f, 0f), new ColorPropertyMetadata
			{
				Name = "SpecularColor",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ColorEditingMetadata
				{
					AllowHdr = false,
					UsesAlpha = true
				}
			}),
			new ColorMatPropInfo("EmissionColor", "_EMISSION_COLOR", new Color4F(0f, 0f, 0f, 0f), new ColorPropertyMetadata
			{
				Name = "EmissionColor",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ColorEditingMetadata
				{
					AllowHdr = false,
					UsesAlpha = true
				}
			})
		};
		// The list is empty rather than null, so callers looping over it simply see zero vector
		// entries.
		VectorPropAndShaderKeys = new List<VectorMatPropInfo>();
		// Every texture defaults to PropertyId.Empty, so no texture is linked at first. The
		// metalness, roughness and IOR maps use the same AlbedoDiffuseShared usage as the color
		// maps; only NormalMap is tagged Normal.
		TexturePropAndShaderKeys = new List<TextureMatPropInfo>
		{
			new TextureMatPropInfo("BaseColorMap", "_BASE_COLOR_MAP", PropertyId.Empty, new LinkPropertyMetadata
			{
				Name = "BaseColorMap",
				Category = WellKnownPropertyCategories.Material,
				Edit = new LinkEditingMetadata
				{
					ContentType = new TextureContentType
					{
						Usage = TextureContentType.TextureType.AlbedoDiffuseShared
					}
				}
			}),
			new TextureMatPropInfo("MetalnessMap", "_METALNESS_MAP", PropertyId.Empty, new LinkPropertyMetadata
			{
				Name = "MetalnessMap",
				Category = WellKnownPropertyCategories.Material,
				Edit = new LinkEditingMetadata
				{
					ContentType = new TextureContentType
					{
						Usage = TextureContentType.TextureType.AlbedoDiffuseShared
					}
				}
			}),
			new TextureMatPropInfo("SpecularColorMap", "_SPECULAR_COLOR_MAP", PropertyId.Empty, new LinkPropertyMetadata
			{
				Name = "SpecularColorMap",
				Category = WellKnownPropertyCategories.Material,
				Edit = new LinkEditingMetadata
				{
					ContentType = new TextureContentType
					{
						Usage = TextureContentType.TextureType.AlbedoDiffuseShared
					}
				}
			}),
			new TextureMatPropInfo("SpecularRoughnessMap", "_SPECULAR_ROUGHNESS_MAP", PropertyId.Empty, new LinkPropertyMetadata
			{
				Name = "SpecularRoughnessMap",
				Category = WellKnownPropertyCategories.Material,
				Edit = new LinkEditingMetadata
				{
					ContentType = new TextureContentType
					{
						Usage = TextureContentType.TextureType.AlbedoDiffuseShared
					}
				}
			}),
			new TextureMatPropInfo("SpecularIORMap", "_SPECULAR_IOR_MAP", PropertyId.Empty, new LinkPropertyMetadata
			{
				Name = "SpecularIORMap",
				Category = WellKnownPropertyCategories.Material,
				Edit = new LinkEditingMetadata
				{
					ContentType = new TextureContentType
					{
						Usage = TextureContentType.TextureType.AlbedoDiffuseShared
					}
				}
			}),
			new TextureMatPropInfo("EmissionColorMap", "_EMISSION_COLOR_MAP", PropertyId.Empty, new LinkPropertyMetadata
			{
				Name = "EmissionColorMap",
				Category = WellKnownPropertyCategories.Material,
				Edit = new LinkEditingMetadata
				{
					ContentType = new TextureContentType
					{
						Usage = TextureContentType.TextureType.AlbedoDiffuseShared
					}
				}
			}),
			new TextureMatPropInfo("NormalMap", "_NORMAL_MAP", PropertyId.Empty, new LinkPropertyMetadata
			{
				Name = "NormalMap",
				Category = WellKnownPropertyCategories.Material,
				Edit = new LinkEditingMetadata
				{
					ContentType = new TextureContentType
					{
						Usage = TextureContentType.TextureType.Normal
					}
				}
			})
		};
		// No UV entries are declared, so this list stays empty.
		UvPropAndShaderKeys = new List<VectorMatPropInfo>();
		// The defaults are Metalness 0.0, SpecularRoughness 0.0 and SpecularIOR 1.5. Every scalar
		// is FreeInput with null range minimum, maximum and increment, so the metadata gives the
		// editor no bounds or step.
		ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>
		{
			new ScalarMatPropInfo("Metalness", "_METALNESS", 0.0, new ScalarPropertyMetadata
			{
				Name = "Metalness",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FreeInput,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null
				}
			}),
			new ScalarMatPropInfo("SpecularRoughness", "_SPECULAR_ROUGHNESS", 0.0, new ScalarPropertyMetadata
			{
				Name = "SpecularRoughness",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FreeInput,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null
				}
			}),
			new ScalarMatPropInfo("SpecularIOR", "_SPECULAR_IOR", 1.5, new ScalarPropertyMetadata
			{
				Name = "SpecularIOR",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FreeInput,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null
				}
			})
		};
		// The boolean, keyword and custom lists are empty but non-null, which matches the vector
		// and UV lists above.
		BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>();
		KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>();
		CustomPropAndShaderKeys = new List<CustomMatPropInfo>();
	}
}
