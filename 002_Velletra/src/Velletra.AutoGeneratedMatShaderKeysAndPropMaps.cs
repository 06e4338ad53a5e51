/*
 * Describes the InvisibleShader shader graph to the material system through IShaderDescription, in
 * the same shape as the ice description. It has a constant render order, a keyword upgrade that
 * does nothing, a key equal to the shader name, and one property list per kind. Each entry pairs
 * an editor name with a shader reference, a default and Material-category metadata. Only the
 * color, texture and scalar lists hold entries.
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

#pragma warning disable 105

public class InvisibleShaderShaderDescription : IShaderDescription
{
	/// <summary>
	/// Fixed at 3000 for any keyword array; currKeywords is not read.
	/// </summary>
	public int CalculateRenderOrder(string[] currKeywords)
	{
		return 3000;
	}
	/// <summary>
	/// No keyword migration is done for this shader.
	/// </summary>
	public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
	{
	}
	// Name of the shader: Shader Graphs/InvisibleShader
	public static string ShaderGraph_Name { get { return "Shader Graphs/InvisibleShader"; } }
	/// <summary>
	/// Returns ShaderGraph_Name, so the key and the static name cannot diverge.
	/// </summary>
	public string Key { get { return ShaderGraph_Name; } }
	/// <summary>
	/// The edge color defaults to (0, 1, 1, 1), with HDR and alpha editing enabled.
	/// </summary>
	public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>()
	{
		new ColorMatPropInfo("Invisibility Edge Color", "Color_4F387EE7", new Color4F(0, 1, 1, 1), new ColorPropertyMetadata()
		{
			Name = "Invisibility Edge Color",
			Category = WellKnownPropertyCategories.Material,
			Edit = new ColorEditingMetadata() { AllowHdr = true, UsesAlpha = true }
		}),
	};

	public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>()
	{
	};

	/// <summary>
	/// Three texture slots whose display names equal their shader references; each starts unlinked
	/// through PropertyId.Empty and is tagged SRGB.
	/// </summary>
	public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>()
	{
		new TextureMatPropInfo("unity_Lightmaps", "unity_Lightmaps", PropertyId.Empty, new LinkPropertyMetadata()
		{
			Name = "unity_Lightmaps", Category = WellKnownPropertyCategories.Material,
			Edit = new LinkEditingMetadata() { ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.SRGB } }
		}),
		new TextureMatPropInfo("unity_LightmapsInd", "unity_LightmapsInd", PropertyId.Empty, new LinkPropertyMetadata()
		{
			Name = "unity_LightmapsInd", Category = WellKnownPropertyCategories.Material,
			Edit = new LinkEditingMetadata() { ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.SRGB } }
		}),
		new TextureMatPropInfo("unity_ShadowMasks", "unity_ShadowMasks", PropertyId.Empty, new LinkPropertyMetadata()
		{
			Name = "unity_ShadowMasks", Category = WellKnownPropertyCategories.Material,
			Edit = new LinkEditingMetadata() { ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.SRGB } }
		}),
	};

	public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>()
	{
	};

	/// <summary>
	/// Both scalars default to 0.0 and set no UI range. Environment Reflections Off is exposed as a
	/// scalar under the ENVIRONMENTREFLECTIONS_OFF reference, while the keyword list below stays
	/// empty.
	/// </summary>
	public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>()
	{
		new ScalarMatPropInfo("AlphaSlider", "AlphaSlider", 0.0, new ScalarPropertyMetadata()
		{
			Name = "AlphaSlider",
			Category = WellKnownPropertyCategories.Material,
			Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.EditableValue, }
		}),
		new ScalarMatPropInfo("Environment Reflections Off", "ENVIRONMENTREFLECTIONS_OFF", 0.0, new ScalarPropertyMetadata()
		{
			Name = "Environment Reflections Off",
			Category = WellKnownPropertyCategories.Material,
			Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.EditableValue, }
		}),
	};

	/// <summary>
	/// Like the vector and UV lists above, these empty lists give callers zero entries rather than
	/// null.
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
