/*
 * Describes the IceRefraction shader graph to the material system through IShaderDescription. Its
 * render order is a constant, its keyword upgrade does nothing, and both its instance Key and its
 * static ShaderGraph_Name return one shader name. Editable properties are grouped into one list
 * per kind. Each entry gives an editor name, a shader-side reference, a default value and metadata
 * in the Material category. The lists are built by property initializers when an instance is
 * created and have no setter, so callers can change their contents but cannot replace them.
 */
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.TransformProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;
using System.Collections.Generic;

public class IceRefractionShaderDescription : IShaderDescription
{
	/// <summary>
	/// Returns 3000 whatever the keywords are; currKeywords is never read, so even a null array
	/// gives the same order.
	/// </summary>
	public int CalculateRenderOrder(string[] currKeywords)
	{
		return 3000;
	}
	/// <summary>
	/// Empty body, so materials using this shader keep their keywords unchanged.
	/// </summary>
	public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
	{
	}
	// Name of the shader: Shader Graphs/IceRefraction
	public static string ShaderGraph_Name { get { return "Shader Graphs/IceRefraction"; } }
	/// <summary>
	/// Returns the same string as ShaderGraph_Name, so renaming the shader changes both at once.
	/// </summary>
	public string Key { get { return ShaderGraph_Name; } }
	/// <summary>
	/// AllowHdr and UsesAlpha are both set, so IceColor is edited with HDR values and an alpha
	/// channel, and its default alpha is 0.
	/// </summary>
	public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>()
	{
		new ColorMatPropInfo("IceColor", "_IceColor", new Color4F(0.236294150352478000f, 0.454235166311264000f, 0.849056601524353000f, 0), new ColorPropertyMetadata()
		{
			Name = "IceColor",
			Category = WellKnownPropertyCategories.Material,
			Edit = new ColorEditingMetadata() { AllowHdr = true, UsesAlpha = true }
		}),
	};

	public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>()
	{
		new VectorMatPropInfo("IceTiling", "_IceTiling", new Float4(1, 1, 0, 0), new VectorPropertyMetadata()
		{
			Name = "IceTiling",
			Category = WellKnownPropertyCategories.Material,
			Edit = new VectorEditingMetadata() { Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Raw }
		}),
	};

	/// <summary>
	/// Both textures start unlinked through PropertyId.Empty; the normal map is tagged Normal and
	/// the emission map SRGB. EmissionMap's shader reference is _Emission, so renaming the display
	/// name does not touch the shader side.
	/// </summary>
	public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>()
	{
		new TextureMatPropInfo("IceNormals", "_IceNormals", PropertyId.Empty, new LinkPropertyMetadata()
		{
			Name = "IceNormals", Category = WellKnownPropertyCategories.Material,
			Edit = new LinkEditingMetadata() { ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Normal } }
		}),
		new TextureMatPropInfo("EmissionMap", "_Emission", PropertyId.Empty, new LinkPropertyMetadata()
		{
			Name = "EmissionMap", Category = WellKnownPropertyCategories.Material,
			Edit = new LinkEditingMetadata() { ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.SRGB } }
		}),
	};

	public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>()
	{
	};

	/// <summary>
	/// Where a UI range is set, the default falls inside it: RefractStrength starts at -1, the
	/// bottom of its -1 to 1 range, and FresnelStrength starts at 0.2 above a minimum of 0.001.
	/// Opacity, metallic and smoothness use references that differ from their names, and metallic
	/// and smoothness set no range.
	/// </summary>
	public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>()
	{
		new ScalarMatPropInfo("RefractStrength", "_RefractStrength", -1, new ScalarPropertyMetadata()
		{
			Name = "RefractStrength",
			Category = WellKnownPropertyCategories.Material,
			Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.EditableValue, UiRangeMin = -1, UiRangeMax = 1 }
		}),
		new ScalarMatPropInfo("FresnelStrength", "_FresnelStrength", 0.200000002980232, new ScalarPropertyMetadata()
		{
			Name = "FresnelStrength",
			Category = WellKnownPropertyCategories.Material,
			Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.EditableValue, UiRangeMin = 0.00100000004749745, UiRangeMax = 1 }
		}),
		new ScalarMatPropInfo("EmissionStrength", "_EmissionStrength", 0, new ScalarPropertyMetadata()
		{
			Name = "EmissionStrength",
			Category = WellKnownPropertyCategories.Material,
			Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.EditableValue, UiRangeMin = 0, UiRangeMax = 1 }
		}),
		new ScalarMatPropInfo("Opacity", "Vector1_B77E60C", 0, new ScalarPropertyMetadata()
		{
			Name = "Opacity",
			Category = WellKnownPropertyCategories.Material,
			Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.EditableValue, UiRangeMin = 0, UiRangeMax = 1 }
		}),
		new ScalarMatPropInfo("metallic", "Vector1_EAC1C36E", 0, new ScalarPropertyMetadata()
		{
			Name = "metallic",
			Category = WellKnownPropertyCategories.Material,
			Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.EditableValue, }
		}),
		new ScalarMatPropInfo("smoothness", "Vector1_D58E7269", 0.5, new ScalarPropertyMetadata()
		{
			Name = "smoothness",
			Category = WellKnownPropertyCategories.Material,
			Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.EditableValue, }
		}),
	};

	/// <summary>
	/// The boolean, keyword and custom lists are empty, so callers iterating them get zero entries
	/// rather than null.
	/// </summary>
	public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo>()
	{
	};

	public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo>()
	{
	};

	public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo>()
	{
	};
}
