/*
 * Exposes the TransparentBalloons shader graph's editable inputs to the material system: four
 * texture slots and an Opacity scalar. The constructor builds each IShaderDescription list once
 * and leaves the color, vector, UV, boolean, keyword and custom lists empty but non-null. Each
 * entry pairs an editor name with a shader-side property name. It also carries metadata that tells
 * the editor how to present the property.
 */
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Holo.HoloComponents;
using System.Collections.Generic;

public class LANRIRIXTransparentBalloonsShaderDescription : IShaderDescription
{
	/// <summary>
	/// Always 3000, Unity's transparent queue, regardless of keywords, so these materials draw after
	/// opaque geometry in queue 2000.
	/// </summary>
	public int CalculateRenderOrder(string[] currKeywords)
	{
		return 3000;
	}
	
	public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
	{
	}

	public static string ShaderGraph_Name =>
		"Shader Graphs/LANRIRIX-TransparentBalloons";
		
    /// <summary>
    /// Key returns ShaderGraph_Name, so the instance and the static name give the same graph path.
    /// </summary>
    public string Key => ShaderGraph_Name;

    /// <summary>
    /// These lists are get-only and filled only in the constructor; callers can read or change
    /// their contents but cannot replace the lists.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }

    public LANRIRIXTransparentBalloonsShaderDescription()
	{
		ColorPropAndShaderKeys = new List<ColorMatPropInfo>();

		VectorPropAndShaderKeys = new List<VectorMatPropInfo>();

		// The texture entries differ only in their names and in Usage, which tells the editor what
		// kind of texture each slot expects.
		TexturePropAndShaderKeys = new List<TextureMatPropInfo>(new[]
		{
			new TextureMatPropInfo("MainTex", "MainTex", PropertyId.Empty, new LinkPropertyMetadata()
			{
				Name = "MainTex",
				Category = WellKnownPropertyCategories.Material,
				Edit = new LinkEditingMetadata()
				{
					ContentType = new TextureContentType()
					{
						Usage = TextureContentType.TextureType.ColorAlpha
					},
				},
			}), 
			new TextureMatPropInfo("MetallicMap", "_MetallicMap", PropertyId.Empty, new LinkPropertyMetadata()
			{
				Name = "MetallicMap",
				Category = WellKnownPropertyCategories.Material,
				Edit = new LinkEditingMetadata()
				{
					ContentType = new TextureContentType()
					{
						Usage = TextureContentType.TextureType.RedGSingleChannel
					},
				},
			}), 
			new TextureMatPropInfo("NormalMap", "_NormalMap", PropertyId.Empty, new LinkPropertyMetadata()
			{
				Name = "NormalMap",
				Category = WellKnownPropertyCategories.Material,
				Edit = new LinkEditingMetadata()
				{
					ContentType = new TextureContentType()
					{
						Usage = TextureContentType.TextureType.RgbNormalMapE
					},
				},
			}), 
			new TextureMatPropInfo("OcclusionMap", "_OcclusionMap", PropertyId.Empty, new LinkPropertyMetadata()
			{
				Name = "OcclusionMap",
				Category = WellKnownPropertyCategories.Material,
				Edit = new LinkEditingMetadata()
				{
					ContentType = new TextureContentType()
					{
						Usage = TextureContentType.TextureType.ColorAlpha
					},
				},
			}),
		});

		UvPropAndShaderKeys = new List<VectorMatPropInfo>();

		// Opacity starts at 0.5 inside an editor range of 0 to 1, so the start value sits
		// mid-slider; no increment is set.
		ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>(new[]
		{
			new ScalarMatPropInfo("Opacity", "_Opacity", 0.5f, new ScalarPropertyMetadata()
			{
				Name = "Opacity",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata()
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.LinearNotch,
					UiRangeMin = 0.0,
					UiRangeMax = 1,
					UiIncrement = null,
				},
			}),
		});
		// Empty lists rather than null let code walk every property kind without null checks.
		BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>();
		KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>();
		CustomPropAndShaderKeys = new List<CustomMatPropInfo>();
	}
	
}
