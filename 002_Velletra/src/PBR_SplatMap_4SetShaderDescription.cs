/*
 * Describes one shader graph, named by the string in ShaderGraph_Name, as the material properties
 * an editor can show and set on it. The constructor builds eight property lists once, one per
 * value kind. Each entry pairs a label with a shader property key, a default value and editing
 * metadata. Most entries come in four matching sets labelled Black, R, G and B, whose keys mostly
 * end in 0 to 3. The render order is a fixed constant, the keyword upgrade step does nothing, and
 * no list changes after the constructor apart from what callers do to them.
 */
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Holo.HoloComponents;
using System.Collections.Generic;


/// <summary>
/// Holds only data about the shader; nothing here reads or writes a material, so every list is
/// filled at construction and the rest of the class is read-only lookups.
/// </summary>
public class PBR_SplatMap_4SetShaderDescription : IShaderDescription
{
	/// <summary>
	/// The keyword array is never read, so any set of keywords, an empty array or null all give the
	/// same constant order; per-keyword ordering would have to be added here.
	/// </summary>
	public int CalculateRenderOrder(string[] currKeywords)
	{
		return 2000;
	}

	/// <summary>
	/// The body is empty, so calling it leaves the component and its keywords exactly as they were;
	/// callers can invoke it for every material of this shader without side effects.
	/// </summary>
	public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
	{
	}

	/// <summary>
	/// The static form lets code find this shader by name without creating an instance; Key returns
	/// this same string, so editing it changes both the lookup name and the key at once.
	/// </summary>
	public static string ShaderGraph_Name => "Shader Graphs/PBR_SplatMap_4Set";
	
	/// <summary>
	/// The key is the shader graph name itself, so two descriptions built with the same name would
	/// produce the same key.
	/// </summary>
	public string Key => ShaderGraph_Name;
	
	/// <summary>
	/// The lists below are get-only properties assigned once in the constructor, so they can't be
	/// replaced later, though the List objects they hold can still have entries added or removed
	/// through the reference.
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
	/// Each instance builds its own lists, so instances share no list objects and a change to one
	/// instance's entries does not show in another.
	/// </summary>
	public PBR_SplatMap_4SetShaderDescription()
	{
		// Five colour entries: one shared GlobalColor and one base colour per set, keys
		// _BaseColor0 to _BaseColor3 for Black, R, G and B. Each defaults to white with alpha 0,
		// allows alpha editing and disallows HDR. The first string is repeated as the metadata
		// Name in each entry; GlobalColor alone uses a key without a leading underscore, so a new
		// colour key can't be derived from its label.
		ColorPropAndShaderKeys = new List<ColorMatPropInfo>
		{
			new ColorMatPropInfo("GlobalColor", "GlobalColor", new Color4F(1.000f, 1.000f ,1.000f, 0.000f), new ColorPropertyMetadata { Name = "GlobalColor", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata { AllowHdr=false, UsesAlpha=true } }),
			new ColorMatPropInfo("BaseColor (Black)", "_BaseColor0", new Color4F(1.000f, 1.000f ,1.000f, 0.000f), new ColorPropertyMetadata { Name = "BaseColor (Black)", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata { AllowHdr=false, UsesAlpha=true } }),
			new ColorMatPropInfo("BaseColor (R)", "_BaseColor1", new Color4F(1.000f, 1.000f ,1.000f, 0.000f), new ColorPropertyMetadata { Name = "BaseColor (R)", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata { AllowHdr=false, UsesAlpha=true } }),
			new ColorMatPropInfo("BaseColor (G)", "_BaseColor2", new Color4F(1.000f, 1.000f ,1.000f, 0.000f), new ColorPropertyMetadata { Name = "BaseColor (G)", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata { AllowHdr=false, UsesAlpha=true } }),
			new ColorMatPropInfo("BaseColor (B)", "_BaseColor3", new Color4F(1.000f, 1.000f ,1.000f, 0.000f), new ColorPropertyMetadata { Name = "BaseColor (B)", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata { AllowHdr=false, UsesAlpha=true } }),
		};
		// An empty list is assigned rather than leaving the property null, so code that walks
		// every list can handle this kind without a null check; the same holds for the UV, keyword
		// and custom lists.
		VectorPropAndShaderKeys = new List<VectorMatPropInfo>
		{//none
		};
		// Sixteen texture entries, all defaulting to PropertyId.Empty, meaning no linked texture
		// until one is chosen. SplatMap comes first, then three maps per set in the order Black,
		// R, G, B: base map, bump map and MSAO, with keys ending 0 to 3. Only the four bump maps
		// declare the Normal texture usage; every other entry uses Default. The last three entries
		// use the same string for label and key.
		TexturePropAndShaderKeys = new List<TextureMatPropInfo>
		{
			new TextureMatPropInfo("SplatMap", "_SplatMap", PropertyId.Empty, new LinkPropertyMetadata { Name = "SplatMap", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Default } } }),
			new TextureMatPropInfo("BaseMap (Black)", "_BaseMap0", PropertyId.Empty, new LinkPropertyMetadata { Name = "BaseMap (Black)", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Default } } }),
			new TextureMatPropInfo("BumpMap (Black)", "_BumpMap0", PropertyId.Empty, new LinkPropertyMetadata { Name = "BumpMap (Black)", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Normal } } }),
			new TextureMatPropInfo("MSAO (Black)", "_MSAO_0", PropertyId.Empty, new LinkPropertyMetadata { Name = "MSAO (Black)", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Default } } }),
			new TextureMatPropInfo("BaseMap (R)", "_BaseMap1", PropertyId.Empty, new LinkPropertyMetadata { Name = "BaseMap (R)", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Default } } }),
			new TextureMatPropInfo("BumpMap (R)", "_BumpMap1", PropertyId.Empty, new LinkPropertyMetadata { Name = "BumpMap (R)", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Normal } } }),
			new TextureMatPropInfo("MSAO (R)", "_MSAO_1", PropertyId.Empty, new LinkPropertyMetadata { Name = "MSAO (R)", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Default } } }),
			new TextureMatPropInfo("BaseMap (G)", "_BaseMap2", PropertyId.Empty, new LinkPropertyMetadata { Name = "BaseMap (G)", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Default } } }),
			new TextureMatPropInfo("BumpMap (G)", "_BumpMap2", PropertyId.Empty, new LinkPropertyMetadata { Name = "BumpMap (G)", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Normal } } }),
			new TextureMatPropInfo("MSAO (G)", "_MSAO_2", PropertyId.Empty, new LinkPropertyMetadata { Name = "MSAO (G)", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Default } } }),
			new TextureMatPropInfo("BaseMap (B)", "_BaseMap3", PropertyId.Empty, new LinkPropertyMetadata { Name = "BaseMap (B)", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Default } } }),
			new TextureMatPropInfo("BumpMap (B)", "_BumpMap3", PropertyId.Empty, new LinkPropertyMetadata { Name = "BumpMap (B)", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Normal } } }),
			new TextureMatPropInfo("MSAO (B)", "_MSAO_3", PropertyId.Empty, new LinkPropertyMetadata { Name = "MSAO (B)", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Default } } }),
			new TextureMatPropInfo("unity_Lightmaps", "unity_Lightmaps", PropertyId.Empty, new LinkPropertyMetadata { Name = "unity_Lightmaps", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Default } } }),
			new TextureMatPropInfo("unity_LightmapsInd", "unity_LightmapsInd", PropertyId.Empty, new LinkPropertyMetadata { Name = "unity_LightmapsInd", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Default } } }),
			new TextureMatPropInfo("unity_ShadowMasks", "unity_ShadowMasks", PropertyId.Empty, new LinkPropertyMetadata { Name = "unity_ShadowMasks", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Default } } }),
		};
		// No UV entries; the vector type is shared with VectorPropAndShaderKeys, so adding one
		// here means a VectorMatPropInfo, not a separate UV type.
		UvPropAndShaderKeys = new List<VectorMatPropInfo>
		{//none
		};
		// Twenty-three scalar entries. GlobalTiling defaults to 0 as a plain float with no UI
		// range. Each set has NormalStrength (default 1), Metallic (0), Smoothness (0.5) and
		// Tiling (1). R, G and B also have Edge and EdgeSmoothness (both 0.2), which Black lacks.
		// Every entry other than the Tiling ones is a slider limited to 0..1, while Tiling values
		// are free floats. The key patterns differ by property. For set R, Metallic uses
		// _Metallic1 while Edge uses _Edge, and set G then uses _Edge_1. NormalStrength keys carry
		// the set label instead, as in NormalStrength_R. So a key can't be built from a set index,
		// and a new set's keys must be copied by hand, one per property.
		ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>
		{
			new ScalarMatPropInfo("GlobalTiling", "_GlobalTiling", 0.000f, new ScalarPropertyMetadata { Name = "GlobalTiling", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
			new ScalarMatPropInfo("NormalStrength (Black)", "NormalStrength_Black", 1.000f, new ScalarPropertyMetadata { Name = "NormalStrength (Black)", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Slider, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null } }),
			new ScalarMatPropInfo("Metallic (Black)", "_Metallic0", 0.000f, new ScalarPropertyMetadata { Name = "Metallic (Black)", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Slider, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null } }),
			new ScalarMatPropInfo("Smoothness (Black)", "_Smoothness0", 0.500f, new ScalarPropertyMetadata { Name = "Smoothness (Black)", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Slider, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null } }),
			new ScalarMatPropInfo("Tiling (Black)", "_Tiling0", 1.000f, new ScalarPropertyMetadata { Name = "Tiling (Black)", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
			new ScalarMatPropInfo("Edge (R)", "_Edge", 0.200f, new ScalarPropertyMetadata { Name = "Edge (R)", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Slider, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null } }),
			new ScalarMatPropInfo("EdgeSmoothness (R)", "_EdgeSmoothness", 0.200f, new ScalarPropertyMetadata { Name = "EdgeSmoothness (R)", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Slider, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null } }),
			new ScalarMatPropInfo("NormalStrength (R)", "NormalStrength_R", 1.000f, new ScalarPropertyMetadata { Name = "NormalStrength (R)", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Slider, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null } }),
			new ScalarMatPropInfo("Metallic (R)", "_Metallic1", 0.000f, new ScalarPropertyMetadata { Name = "Metallic (R)", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Slider, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null } }),
			new ScalarMatPropInfo("Smoothness (R)", "_Smoothness1", 0.500f, new ScalarPropertyMetadata { Name = "Smoothness (R)", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Slider, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null } }),
			new ScalarMatPropInfo("Tiling (R)", "_Tiling1", 1.000f, new ScalarPropertyMetadata { Name = "Tiling (R)", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
			new ScalarMatPropInfo("Edge (G)", "_Edge_1", 0.200f, new ScalarPropertyMetadata { Name = "Edge (G)", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Slider, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null } }),
			new ScalarMatPropInfo("EdgeSmoothness (G)", "_EdgeSmoothness_1", 0.200f, new ScalarPropertyMetadata { Name = "EdgeSmoothness (G)", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Slider, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null } }),
			new ScalarMatPropInfo("NormalStrength (G)", "NormalStrength_G", 1.000f, new ScalarPropertyMetadata { Name = "NormalStrength (G)", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Slider, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null } }),
			new ScalarMatPropInfo("Metallic (G)", "_Metallic2", 0.000f, new ScalarPropertyMetadata { Name = "Metallic (G)", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Slider, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null } }),
			new ScalarMatPropInfo("Smoothness (G)", "_Smoothness2", 0.500f, new ScalarPropertyMetadata { Name = "Smoothness (G)", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Slider, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null } }),
			new ScalarMatPropInfo("Tiling (G)", "_Tiling2", 1.000f, new ScalarPropertyMetadata { Name = "Tiling (G)", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
			new ScalarMatPropInfo("Edge (B)", "_Edge_2", 0.200f, new ScalarPropertyMetadata { Name = "Edge (B)", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Slider, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null } }),
			new ScalarMatPropInfo("EdgeSmoothness (B)", "_EdgeSmoothness_2", 0.200f, new ScalarPropertyMetadata { Name = "EdgeSmoothness (B)", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Slider, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null } }),
			new ScalarMatPropInfo("NormalStrength (B)", "NormalStrength_B", 1.000f, new ScalarPropertyMetadata { Name = "NormalStrength (B)", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Slider, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null } }),
			new ScalarMatPropInfo("Metallic (B)", "_Metallic3", 0.000f, new ScalarPropertyMetadata { Name = "Metallic (B)", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Slider, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null } }),
			new ScalarMatPropInfo("Smoothness (B)", "_Smoothness3", 0.500f, new ScalarPropertyMetadata { Name = "Smoothness (B)", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Slider, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null } }),
			new ScalarMatPropInfo("Tiling (B)", "_Tiling3", 1.000f, new ScalarPropertyMetadata { Name = "Tiling (B)", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
		};
		// A single flag, IsShowSplat, defaulting to false; its editing metadata is created with no
		// settings, so the editor gets no extra hints for it.
		BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>
		{
			new BooleanMatPropInfo("IsShowSplat", "_IsShowSplat", false, new BooleanPropertyMetadata { Name = "IsShowSplat", Category = WellKnownPropertyCategories.Material, Edit = new BooleanEditingMetadata { } }),
		};
		// No keyword entries, which matches CalculateRenderOrder ignoring keywords: nothing in
		// this description reacts to them.
		KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>
            {
                ////none
            };
		// No custom entries; every property of this shader fits one of the typed lists above.
		CustomPropAndShaderKeys = new List<CustomMatPropInfo>
            {
                ///none
            };
	}
}
