/*
 * Describes a double-sided standard shader to the rest of the program: a fixed key, a fixed render
 * order of 2000, and eight lists that pair each editable material property with its shader
 * property name, a default value and editor metadata. Every list is built in the constructor and
 * exposed through a getter-only property, so the references never change after construction,
 * though callers can still add or remove entries. The texture and UV lists run in parallel: each
 * of the nine texture shader names reappears in one UV entry. Keyword upgrading does nothing, and
 * the vector, boolean, keyword and custom lists are empty.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;
using static Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types;

/// <summary>
/// Holds data only: apart from the constant render order, every answer it gives comes from the
/// lists filled in by the constructor.
/// </summary>
public class StandardDoubleSideShaderDescription : IShaderDescription
{
	/// <summary>
	/// Returns 2000 whatever keywords are passed, so enabling or disabling keywords never moves
	/// this shader to another render order. The array is never read, so null or empty input gives
	/// the same result.
	/// </summary>
	public int CalculateRenderOrder(string[] currKeywords)
	{
		return 2000;
	}

	/// <summary>
	/// The body is empty, so a material using this shader keeps its keywords unchanged. The
	/// component is never read, so passing null does not throw here.
	/// </summary>
	public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
	{
		
	}

	/// <summary>
	/// Static, so the shader name can be read without an instance. Key forwards to it, which keeps
	/// the two values equal.
	/// </summary>
	public static string ShaderGraph_Name => "StandardDoubleSide";
	public string Key => ShaderGraph_Name;
	public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
	public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
	public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
	/// <summary>
	/// Holds the per-texture UV entries. It has the same element type as VectorPropAndShaderKeys
	/// but is a separate list, so UV offsets never mix with plain vector properties.
	/// </summary>
	public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
	public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
	public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
	public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
	public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }
	
	/// <summary>
	/// Each instance builds its own lists, so changing one instance's list does not affect another
	/// instance.
	/// </summary>
	public StandardDoubleSideShaderDescription()
	{
		// Each color entry gives a key, the shader property name, a default RGBA and editor
		// metadata. Color defaults to white and EmissionColor to black, both with alpha 1. Both
		// entries turn HDR off and turn alpha editing on.
		ColorPropAndShaderKeys = new List<ColorMatPropInfo>()
		{
			new ColorMatPropInfo("Color", "_Color", new Color4F(1f, 1f, 1f, 1f),
				new ColorPropertyMetadata
				{
			        Name = "Color",
			        Category = WellKnownPropertyCategories.Material,
			        Edit = new ColorEditingMetadata { AllowHdr = false, UsesAlpha = true }}),
			new ColorMatPropInfo("EmissionColor", "_EmissionColor", new Color4F(0f, 0f, 0f, 1f),
				new ColorPropertyMetadata
				{
			        Name = "EmissionColor",
			        Category = WellKnownPropertyCategories.Material,
			        Edit = new ColorEditingMetadata { AllowHdr = false, UsesAlpha = true }})
		};

		// Empty rather than null, so enumerating it yields no entries instead of throwing.
		VectorPropAndShaderKeys = new List<VectorMatPropInfo>()
		{
			
		};

		// Every texture starts with PropertyId.Empty, meaning no texture is linked until one is
		// assigned. The content-type usage is NormalMap for the two normal maps and
		// SmoothnessMetallicAmbientOcclusion for MetallicGlossMap. Height, occlusion, emission,
		// detail mask and detail albedo declare Albedo usage, the same as the main albedo texture.
		TexturePropAndShaderKeys = new List<TextureMatPropInfo>()
		{
			new TextureMatPropInfo("Albedo", "_MainTex", PropertyId.Empty,
				new LinkPropertyMetadata
				{
			        Name = "Albedo",
			        Category = WellKnownPropertyCategories.Material,
			        Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Albedo } }}),

			new TextureMatPropInfo("MetallicGlossMap", "_MetallicGlossMap", PropertyId.Empty,
				new LinkPropertyMetadata
				{
			        Name = "MetallicGlossMap",
			        Category = WellKnownPropertyCategories.Material,
			        Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.SmoothnessMetallicAmbientOcclusion } }}),
			
			new TextureMatPropInfo("Normal Map", "_BumpMap", PropertyId.Empty,
				new LinkPropertyMetadata
				{
			        Name = "Normal Map",
			        Category = WellKnownPropertyCategories.Material,
			        Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.NormalMap } }}),
			
			new TextureMatPropInfo("Height Map", "_ParallaxMap", PropertyId.Empty,
				new LinkPropertyMetadata
				{
			        Name = "Height Map",
			        Category = WellKnownPropertyCategories.Material,
			        Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Albedo } }}),
			
			new TextureMatPropInfo("Occlusion", "_OcclusionMap", PropertyId.Empty,
				new LinkPropertyMetadata
				{
			        Name = "Occlusion",
			        Category = WellKnownPropertyCategories.Material,
			        Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Albedo } }}),
			
			new TextureMatPropInfo("Emission", "_EmissionMap", PropertyId.Empty,
				new LinkPropertyMetadata
				{
			        Name = "Emission",
			        Category = WellKnownPropertyCategories.Material,
			        Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Albedo } }}),
			
			new TextureMatPropInfo("Detail Mask", "_DetailMask", PropertyId.Empty,
				new LinkPropertyMetadata
				{
			        Name = "Detail Mask",
			        Category = WellKnownPropertyCategories.Material,
			        Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Albedo } }}),
			
			new TextureMatPropInfo("Detail Albedo x2", "_DetailAlbedoMap", PropertyId.Empty,
				new LinkPropertyMetadata
				{
			        Name = "Detail Albedo x2",
			        Category = WellKnownPropertyCategories.Material,
			        Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Albedo } }}),
			
			new TextureMatPropInfo("DetailNormalMap", "_DetailNormalMap", PropertyId.Empty,
				new LinkPropertyMetadata
				{
			        Name = "DetailNormalMap",
			        Category = WellKnownPropertyCategories.Material,
			        Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.NormalMap } }})
		};

		// The second argument of each entry repeats the shader name of one texture entry, which
		// ties the offset to that texture. Each default is a generator reference to the property
		// id "_Uvs" rather than a literal vector. Keys add "_Uvs" to the texture key, while
		// display names add " UV Offset"; for example, "Normal Map_Uvs" is shown as "Normal Map UV
		// Offset". All nine entries are marked Advanced.
		UvPropAndShaderKeys = new List<VectorMatPropInfo>()
		{
			new VectorMatPropInfo("Albedo_Uvs", "_MainTex", new VectorGeneratorRef(new PropertyId("_Uvs")),
				new VectorPropertyMetadata
				{
			        Name = "Albedo UV Offset",
			        Category = WellKnownPropertyCategories.Material,
			        Edit = new VectorEditingMetadata { Usage = VectorInterpretationEnum.Uv },
			        Advanced = true
				}),
			new VectorMatPropInfo("MetallicGlossMap_Uvs", "_MetallicGlossMap", new VectorGeneratorRef(new PropertyId("_Uvs")),
				new VectorPropertyMetadata
				{
			        Name = "MetallicGlossMap UV Offset",
			        Category = WellKnownPropertyCategories.Material,
			        Edit = new VectorEditingMetadata { Usage = VectorInterpretationEnum.Uv },
			        Advanced = true
				}),
			new VectorMatPropInfo("Normal Map_Uvs", "_BumpMap", new VectorGeneratorRef(new PropertyId("_Uvs")),
				new VectorPropertyMetadata
				{
			        Name = "Normal Map UV Offset",
			        Category = WellKnownPropertyCategories.Material,
			        Edit = new VectorEditingMetadata { Usage = VectorInterpretationEnum.Uv },
			        Advanced = true
				}),
			new VectorMatPropInfo("Height Map_Uvs", "_ParallaxMap", new VectorGeneratorRef(new PropertyId("_Uvs")),
				new VectorPropertyMetadata
				{
			        Name = "Height Map UV Offset",
			        Category = WellKnownPropertyCategories.Material,
			        Edit = new VectorEditingMetadata { Usage = VectorInterpretationEnum.Uv },
			        Advanced = true
				}),
			new VectorMatPropInfo("Occlusion_Uvs", "_OcclusionMap", new VectorGeneratorRef(new PropertyId("_Uvs")),
				new VectorPropertyMetadata
				{
			        Name = "Occlusion UV Offset",
			        Category = WellKnownPropertyCategories.Material,
			        Edit = new VectorEditingMetadata { Usage = VectorInterpretationEnum.Uv },
			        Advanced = true
				}),
			new VectorMatPropInfo("Emission_Uvs", "_EmissionMap", new VectorGeneratorRef(new PropertyId("_Uvs")),
				new VectorPropertyMetadata
				{
			        Name = "Emission UV Offset",
			        Category = WellKnownPropertyCategories.Material,
			        Edit = new VectorEditingMetadata { Usage = VectorInterpretationEnum.Uv },
			        Advanced = true
				}),
			new VectorMatPropInfo("Detail Mask_Uvs", "_DetailMask", new VectorGeneratorRef(new PropertyId("_Uvs")),
				new VectorPropertyMetadata
				{
			        Name = "Detail Mask UV Offset",
			        Category = WellKnownPropertyCategories.Material,
			        Edit = new VectorEditingMetadata { Usage = VectorInterpretationEnum.Uv },
			        Advanced = true
				}),
			new VectorMatPropInfo("Detail Albedo x2_Uvs", "_DetailAlbedoMap", new VectorGeneratorRef(new PropertyId("_Uvs")),
				new VectorPropertyMetadata
				{
			        Name = "Detail Albedo x2 UV Offset",
			        Category = WellKnownPropertyCategories.Material,
			        Edit = new VectorEditingMetadata { Usage = VectorInterpretationEnum.Uv },
			        Advanced = true
				}),
			new VectorMatPropInfo("DetailNormalMap_Uvs", "_DetailNormalMap", new VectorGeneratorRef(new PropertyId("_Uvs")),
				new VectorPropertyMetadata
				{
			        Name = "DetailNormalMap UV Offset",
			        Category = WellKnownPropertyCategories.Material,
			        Edit = new VectorEditingMetadata { Usage = VectorInterpretationEnum.Uv },
			        Advanced = true
				}),
		};

		// Each scalar entry gives a key, the shader name, a default and editor metadata. Alpha
		// Cutoff and Smoothness default to 0.5, Metallic to 0 and Strength to 1, all with a UI
		// range of 0 to 1. Height Scale defaults to roughly 0.02, inside a UI range of roughly
		// 0.005 to 0.08; these literals are the full decimal expansions of the float values.
		// Scale, DetailNormalMapScale and the UV-set entry set no UI range. UiIncrement is null
		// wherever it appears.
		ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>()
		{
			new ScalarMatPropInfo("Alpha Cutoff", "_Cutoff", 0.5f, new ScalarPropertyMetadata
			{
				Name = "Alpha Cutoff",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Value,
                        UiRangeMin = 0,
                        UiRangeMax = 1,
                        UiIncrement = null,
                }}),
			new ScalarMatPropInfo("Smoothness", "_Glossiness", 0.5f, new ScalarPropertyMetadata
			{
				Name = "Smoothness",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Value,
                        UiRangeMin = 0,
                        UiRangeMax = 1,
                        UiIncrement = null,
                }}),
			new ScalarMatPropInfo("Metallic", "_Metallic", 0,  new ScalarPropertyMetadata
			{
				Name = "Metallic",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Value,
                        UiRangeMin = 0,
                        UiRangeMax = 1,
                        UiIncrement = null,
                }}),
			new ScalarMatPropInfo("Scale", "_BumpScale", 1f,  new ScalarPropertyMetadata
			{
				Name = "Scale",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata{ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Value }}),
			new ScalarMatPropInfo("Height Scale", "_Parallax", 0.0199999995529652f,  new ScalarPropertyMetadata
			{
				Name = "Height Scale",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Value,
                        UiRangeMin = 0.00499999988824129f,
                        UiRangeMax = 0.0799999982118607f,
                        UiIncrement = null,
                }}),
			new ScalarMatPropInfo("Strength", "_OcclusionStrength", 1f,  new ScalarPropertyMetadata
			{
				Name = "Strength",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Value,
                        UiRangeMin = 0,
                        UiRangeMax = 1,
                        UiIncrement = null,
                }}),
			new ScalarMatPropInfo("DetailNormalMapScale", "_DetailNormalMapScale", 1f,  new ScalarPropertyMetadata
			{
				Name = "DetailNormalMapScale",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata{ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Value }}),
			new ScalarMatPropInfo("UV Set for secondary textures", "_UVSec", 0,  new ScalarPropertyMetadata
			{
				Name = "UV Set for secondary textures",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata{ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Value }}),
		};

		// Empty but not null, so callers can iterate over it without a null check and get no
		// entries.
		BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>()
		{
			
		};

		// No keyword entries are declared, which matches the render order ignoring keywords and
		// the upgrade method doing nothing.
		KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>()
		{
			
		};

		// Empty like the boolean and keyword lists: this shader declares no custom properties, and
		// enumerating the list yields nothing.
		CustomPropAndShaderKeys = new List<CustomMatPropInfo>()
		{
			
		};
	}
}
