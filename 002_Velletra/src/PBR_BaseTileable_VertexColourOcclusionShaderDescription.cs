/*
 * Declares the material properties a shader graph exposes for editing: two colours, six texture
 * links and four scalars, each with a default value and editor metadata. The constructor fills
 * every property list once, and the getter-only properties then return those same lists. Render
 * order is a fixed value, the keyword-upgrade step does nothing, and the description is identified
 * by the static shader graph name through Key.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Holo.HoloComponents;
public class PBR_BaseTileable_VertexColourOcclusionShaderDescription : IShaderDescription
{

    /// <summary>
    /// Ignores currKeywords and returns 2000 for any input, including null or an empty array, so no
    /// keyword set changes where this material sorts.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
	{
		return 2000;
	}
    /// <summary>
    /// Leaves the component untouched, so materials built on this shader keep whatever keywords
    /// they already carry.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
	{
	}

    public PBR_BaseTileable_VertexColourOcclusionShaderDescription()
	{
		// Each entry pairs a display name with a second key string, which is not always the first
		// with an underscore added: "MainColor" keeps its spelling while "ShadeColor" becomes
		// "_ShadeColor". Both colours default to transparent black (alpha 0), and alpha editing is
		// on without HDR, so values stay within the standard range.
		ColorPropAndShaderKeys = new List<ColorMatPropInfo>
		{
			new(
				"MainColor",
				"MainColor",
				new Color4F(0f, 0f, 0f, 0f),
				new ColorPropertyMetadata
				{
					Name = "MainColor",
					Category = WellKnownPropertyCategories.Material,
					
					Edit = new ColorEditingMetadata()
					{
						AllowHdr = false,
						UsesAlpha = true
					}
				}
			),
			new(
				"ShadeColor",
				"_ShadeColor",
				new Color4F(0f, 0f, 0f, 0f),
				new ColorPropertyMetadata
				{
					Name = "ShadeColor",
					Category = WellKnownPropertyCategories.Material,
					
					Edit = new ColorEditingMetadata()
					{
						AllowHdr = false,
						UsesAlpha = true
					}
				}
			)
		};
		// All eight lists are assigned here, including the empty ones, so none of the getter-only
		// properties ever returns null to a caller that enumerates them.
		VectorPropAndShaderKeys = new List<VectorMatPropInfo>
		{
		};
		// Every texture starts unlinked (PropertyId.Empty). The Usage value sets what content the
		// link expects: colour for the main texture and the three unity_ entries, normals for the
		// normal map, and unsigned HDR for the metallic map.
		TexturePropAndShaderKeys = new List<TextureMatPropInfo>
		{
			new(
				"MainTex",
				"_MainTex",
				PropertyId.Empty,
				new LinkPropertyMetadata() 
				{ 
					Name = "MainTex", 
					Category = WellKnownPropertyCategories.Material, 
					
					Edit = new LinkEditingMetadata()
					{
						ContentType = new TextureContentType()
                        {
                           Usage = TextureContentType.TextureType.Color,
						}
					}
				}
			),
			new(
				"NormalMap",
				"_NormalMap",
				PropertyId.Empty,
				new LinkPropertyMetadata() 
				{ 
					Name = "NormalMap", 
					Category = WellKnownPropertyCategories.Material, 
					
					Edit = new LinkEditingMetadata()
					{
						ContentType = new TextureContentType()
                        {
                           Usage = TextureContentType.TextureType.Normals,
						}
					}
				}
			),
			new(
				"MetallicMap",
				"_MetallicMap",
				PropertyId.Empty,
				new LinkPropertyMetadata() 
				{ 
					Name = "MetallicMap", 
					Category = WellKnownPropertyCategories.Material, 
					
					Edit = new LinkEditingMetadata()
					{
						ContentType = new TextureContentType()
                        {
                           Usage = TextureContentType.TextureType.HdrUnsigned,
						}
					}
				}
			),
			new(
				"unity_Lightmaps",
				"unity_Lightmaps",
				PropertyId.Empty,
				new LinkPropertyMetadata() 
				{ 
					Name = "unity_Lightmaps", 
					Category = WellKnownPropertyCategories.Material, 
					
					Edit = new LinkEditingMetadata()
					{
						ContentType = new TextureContentType()
                        {
                           Usage = TextureContentType.TextureType.Color,
						}
					}
				}
			),
			new(
				"unity_LightmapsInd",
				"unity_LightmapsInd",
				PropertyId.Empty,
				new LinkPropertyMetadata() 
				{ 
					Name = "unity_LightmapsInd", 
					Category = WellKnownPropertyCategories.Material, 
					
					Edit = new LinkEditingMetadata()
					{
						ContentType = new TextureContentType()
                        {
                           Usage = TextureContentType.TextureType.Color,
						}
					}
				}
			),
			new(
				"unity_ShadowMasks",
				"unity_ShadowMasks",
				PropertyId.Empty,
				new LinkPropertyMetadata() 
				{ 
					Name = "unity_ShadowMasks", 
					Category = WellKnownPropertyCategories.Material, 
					
					Edit = new LinkEditingMetadata()
					{
						ContentType = new TextureContentType()
                        {
                           Usage = TextureContentType.TextureType.Color,
						}
					}
				}
			)
		};
		// No UV properties are exposed; tiling is handled as a scalar below instead.
		UvPropAndShaderKeys = new List<VectorMatPropInfo>()
		{
		};
		// Defaults and UI ranges differ per scalar: Tiling defaults to 1 with no range or step
		// limits, NormalStrength and Smoothness default to 1 and Metallic to 0, all three limited
		// to 0–1 in the editor. As with the colours, "Metallic" keeps its name as its key, while
		// the other three gain a leading underscore.
		ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>
		{
			new(
				"Tiling",
				"_Tiling",
				1D, 
				new ScalarPropertyMetadata 
				{ 
					Name = "Tiling", 
					Category = WellKnownPropertyCategories.Material,
					
					Edit = new ScalarEditingMetadata()
                    {
						ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FloatingPoint,
						UiRangeMin = null,
						UiRangeMax = null, 
						UiIncrement = null,
                    }
				}
			),
			new(
				"NormalStrength",
				"_NormalStrength",
				1D, 
				new ScalarPropertyMetadata 
				{ 
					Name = "NormalStrength", 
					Category = WellKnownPropertyCategories.Material,
					
					Edit = new ScalarEditingMetadata()
                    {
						ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FloatingPoint,
						UiRangeMin = 0D,
						UiRangeMax = 1, 
						UiIncrement = null,
                    }
				}
			),
			new(
				"Metallic",
				"Metallic",
				0D, 
				new ScalarPropertyMetadata 
				{ 
					Name = "Metallic", 
					Category = WellKnownPropertyCategories.Material,
					
					Edit = new ScalarEditingMetadata()
                    {
						ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FloatingPoint,
						UiRangeMin = 0D,
						UiRangeMax = 1, 
						UiIncrement = null,
                    }
				}
			),
			new(
				"Smoothness",
				"_Smoothness",
				1D, 
				new ScalarPropertyMetadata 
				{ 
					Name = "Smoothness", 
					Category = WellKnownPropertyCategories.Material,
					
					Edit = new ScalarEditingMetadata()
                    {
						ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FloatingPoint,
						UiRangeMin = 0D,
						UiRangeMax = 1, 
						UiIncrement = null,
                    }
				}
			)
		};
		// The boolean, keyword and custom lists stay empty, so no toggles or keyword switches are
		// offered for this shader.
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
	/// Reads the static name, so every instance reports the same key.
	/// </summary>
	public string Key => ShaderGraph_Name;
	public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
	public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
	public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
	public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
	public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
	public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
	public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
	public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }
	
	/// <summary>
	/// Key returns this string, so changing it changes the identifier for every instance of this
	/// description.
	/// </summary>
	public static string ShaderGraph_Name { get; } = "Shader Graphs/PBR_BaseTileable_VertexColourOcclusion";
}
