/*
 * Describes three shaders for the material system, one class each, through the IShaderDescription
 * shape. Each class pairs a shader name with a fixed render order and with lists of the material
 * properties it exposes. Each list entry ties a display name and a shader property name to a
 * default value and to editor metadata: category, edit kind, ranges and texture usage. The
 * constructor fills every list, and property kinds a shader lacks are set to empty lists rather
 * than left null. Keyword upgrading is a no-op in all three.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Holo;
using HoloComponents = Velletra.Holo.HoloComponents;

/// <summary>
/// Description of the shadow receiver shader, whose only editable property is a single color.
/// </summary>
public class URPShadowReceiverShaderDescription : IShaderDescription
{
	/// <summary>
	/// Returns a constant without reading currKeywords, so any keyword set, including null, gives
	/// 2999.
	/// </summary>
	public int CalculateRenderOrder(string[] currKeywords) { return 2999; }

	/// <summary>
	/// Deliberately empty, so the material component passed in is left exactly as it was.
	/// </summary>
	public void UpgradeOldShaderKeywords(HoloComponents.GenericMaterialAssetHoloStreamComponent gma){}

	/// <summary>
	/// Static, so the shader name can be read without an instance, and it is the same string that
	/// Key returns.
	/// </summary>
	public static string ShaderGraph_Name => "Universal Render Pipeline/URP Shadow Receiver";
	/// <summary>
	/// Key is the shader name itself, so two descriptions with the same ShaderGraph_Name would
	/// share a key.
	/// </summary>
	public string Key => ShaderGraph_Name;

	/// <summary>
	/// Get-only properties are assigned once in the constructor, but the lists themselves can still
	/// be modified by any caller holding them.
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
	/// Fills all eight lists; only the color list has an entry, and the other seven stay empty but
	/// non-null.
	/// </summary>
	public URPShadowReceiverShaderDescription()
	{
		// The color defaults to (0, 0, 0, 1); UsesAlpha is true so the alpha channel is editable,
		// and AllowHdr is false.
		ColorPropAndShaderKeys = new List<ColorMatPropInfo>()
		{
			new ColorMatPropInfo("Shadow Color", "_ShadowColor", new Color4F(0, 0, 0, 1f), new ColorPropertyMetadata { Name = "Shadow Color", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata { AllowHdr = false, UsesAlpha = true } })
		};
		// Empty lists are still created so callers can iterate every property kind without null
		// checks.
		VectorPropAndShaderKeys = new List<VectorMatPropInfo>()
		{
		};
		TexturePropAndShaderKeys = new List<TextureMatPropInfo>()
		{
		};
		UvPropAndShaderKeys = new List<VectorMatPropInfo>()
		{
		};
		ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>()
		{
		};
		BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>()
		{
		};
		KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>()
		{
		};
		CustomPropAndShaderKeys = new List<CustomMatPropInfo>()
		{
		};
	}
}

/// <summary>
/// Description of the texture blending shader, with five texture slots and two numeric controls.
/// </summary>
public class URP_BlendTexturesShaderDescription : IShaderDescription
{
	/// <summary>
	/// Constant 2000 whatever keywords are active, which is lower than the other two descriptions
	/// here.
	/// </summary>
	public int CalculateRenderOrder(string[] currKeywords) { return 2000; }

	public void UpgradeOldShaderKeywords(HoloComponents.GenericMaterialAssetHoloStreamComponent gma){}

	/// <summary>
	/// The shader name and Key both equal this string.
	/// </summary>
	public static string ShaderGraph_Name => "Shader Graphs/URP_BlendTextures";
	public string Key => ShaderGraph_Name;

	public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
	public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
	public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
	public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
	public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
	public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
	public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
	public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }

	public URP_BlendTexturesShaderDescription()
	{
		ColorPropAndShaderKeys = new List<ColorMatPropInfo>()
		{
		};
		VectorPropAndShaderKeys = new List<VectorMatPropInfo>()
		{
		};
		// Each texture starts with PropertyId.Empty as its default, and its Usage tag records what
		// kind of texture the editor should expect: BaseMap for the first three, Metallic and
		// Normal for the last two.
		TexturePropAndShaderKeys = new List<TextureMatPropInfo>()
		{
			new TextureMatPropInfo("TextureA", "TextureA", PropertyId.Empty, new LinkPropertyMetadata { Name = "TextureA", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.BaseMap } } }),
			new TextureMatPropInfo("TextureB", "TextureB", PropertyId.Empty, new LinkPropertyMetadata { Name = "TextureB", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.BaseMap } } }),
			new TextureMatPropInfo("AO", "AO", PropertyId.Empty, new LinkPropertyMetadata { Name = "AO", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.BaseMap } } }),
			new TextureMatPropInfo("Metalic", "Metalic", PropertyId.Empty, new LinkPropertyMetadata { Name = "Metalic", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Metallic } } }),
			new TextureMatPropInfo("Normal", "Normal", PropertyId.Empty, new LinkPropertyMetadata { Name = "Normal", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Normal } } })
		};
		UvPropAndShaderKeys = new List<VectorMatPropInfo>()
		{
		};
		// Both scalars default to 0; MetalicFloat carries a UI range of 0 to 1, while
		// DiffuseTransition has no range set.
		ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>()
		{
			new ScalarMatPropInfo("DiffuseTransition", "DiffuseTransition", 0, new ScalarPropertyMetadata { Name = "DiffuseTransition", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number } }),
			new ScalarMatPropInfo("MetalicFloat", "MetalicFloat", 0, new ScalarPropertyMetadata { Name = "MetalicFloat", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = 0, UiRangeMax = 1 } })
		};
		BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>()
		{
		};
		KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>()
		{
		};
		CustomPropAndShaderKeys = new List<CustomMatPropInfo>()
		{
		};
	}
}

/// <summary>
/// Description of the bubble shader, with a main texture, a cube texture and a level-of-detail
/// scalar.
/// </summary>
public class URP_BubleShaderDescription : IShaderDescription
{
	/// <summary>
	/// Constant 3000 whatever keywords are active, one above the shadow receiver's 2999.
	/// </summary>
	public int CalculateRenderOrder(string[] currKeywords) { return 3000; }

	public void UpgradeOldShaderKeywords(HoloComponents.GenericMaterialAssetHoloStreamComponent gma){}

	/// <summary>
	/// Shares the same Shader Graphs prefix as the blend description, and Key returns this string
	/// unchanged.
	/// </summary>
	public static string ShaderGraph_Name => "Shader Graphs/URP_Buble";
	public string Key => ShaderGraph_Name;

	public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
	public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
	public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
	public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
	public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
	public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
	public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
	public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }

	public URP_BubleShaderDescription()
	{
		ColorPropAndShaderKeys = new List<ColorMatPropInfo>()
		{
		};
		VectorPropAndShaderKeys = new List<VectorMatPropInfo>()
		{
		};
		// The display name and shader property name are the same string for both textures, and
		// both are tagged with BaseMap usage.
		TexturePropAndShaderKeys = new List<TextureMatPropInfo>()
		{
			new TextureMatPropInfo("_MainTex", "_MainTex", PropertyId.Empty, new LinkPropertyMetadata { Name = "_MainTex", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.BaseMap } } }),
			new TextureMatPropInfo("_CubeTex", "_CubeTex", PropertyId.Empty, new LinkPropertyMetadata { Name = "_CubeTex", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.BaseMap } } })
		};
		UvPropAndShaderKeys = new List<VectorMatPropInfo>()
		{
		};
		// _LOD defaults to 0 with a UI range of 0 to 17, and it is read as a plain number.
		ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>()
		{
			new ScalarMatPropInfo("_LOD", "_LOD", 0, new ScalarPropertyMetadata { Name = "_LOD", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = 0, UiRangeMax = 17 } })
		};
		BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>()
		{
		};
		KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>()
		{
		};
		CustomPropAndShaderKeys = new List<CustomMatPropInfo>()
		{
		};
	}
}
