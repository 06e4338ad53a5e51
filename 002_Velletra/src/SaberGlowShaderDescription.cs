/*
 * Describes a second shader graph in the same shape: a fixed key, a constant render order of 2000,
 * one colour with HDR and alpha, and four scalars. Its vector, texture, UV, boolean, keyword and
 * custom lists are empty, and its keyword upgrade hook does nothing.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Holo.HoloComponents;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;

public class SaberGlowShaderDescription : IShaderDescription
{
    /// <summary>
    /// The currKeywords argument is ignored, so every material on this shader gets order 2000.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 2000;
    }

	/// <summary>
	/// Does nothing, so existing keywords on the material are left as they are.
	/// </summary>
	public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {

    }

    public static string ShaderGraph_Name => "Shader Graphs/SaberGlow";

    /// <summary>
    /// Key returns the same string as the static ShaderGraph_Name.
    /// </summary>
    public string Key { get { return ShaderGraph_Name; } }

	/// <summary>
	/// Color A defaults to 1 in the first channel and 0 in the other three, so alpha starts at 0.
	/// AllowHdr lets values go above 1, and UsesAlpha exposes the fourth channel for editing.
	/// </summary>
	public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>
	{
		new ColorMatPropInfo("Color A", "Color_27A862BA", new Color4F(1,0,0,0), new ColorPropertyMetadata
			{
				Name = "Color A",
				Category = WellKnownPropertyCategories.Material,
				

				Edit = new ColorEditingMetadata
				{
					AllowHdr = true,
					UsesAlpha = true
				}
			}),
	};

	public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
	{
	};

	public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>
	{
	};

	public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
	{
	};

	/// <summary>
	/// Of the four scalars, only Fresnel Power has a UI range: 0 to 12, with a default of 2. Alpha
	/// Multiplier (0.5), Pulse Speed (10) and Pulse Multiplier (0) leave min, max and increment
	/// null, so their editors are unbounded. All four are UnnormalizedValue.
	/// </summary>
	public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>
	{
		new ScalarMatPropInfo("Alpha Multiplier", "Vector1_CBC9BD9D", 0.5, new ScalarPropertyMetadata
			{
				Name = "Alpha Multiplier",
				Category = WellKnownPropertyCategories.Material,
				

				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.UnnormalizedValue,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null
				}
			}),
		new ScalarMatPropInfo("Fresnel Power", "Vector1_4F0D5E08", 2, new ScalarPropertyMetadata
			{
				Name = "Fresnel Power",
				Category = WellKnownPropertyCategories.Material,
				

				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.UnnormalizedValue,
					UiRangeMin = 0,
					UiRangeMax = 12.0,
					UiIncrement = null
				}
			}),
		new ScalarMatPropInfo("Pulse Speed", "Vector1_158F4407", 10, new ScalarPropertyMetadata
			{
				Name = "Pulse Speed",
				Category = WellKnownPropertyCategories.Material,
				

				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.UnnormalizedValue,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null
				}
			}),
		new ScalarMatPropInfo("Pulse Multiplier", "Vector1_8A69F6DF", 0.0, new ScalarPropertyMetadata
			{
				Name = "Pulse Multiplier",
				Category = WellKnownPropertyCategories.Material,
				

				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.UnnormalizedValue,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null
				}
			}),
	};

	/// <summary>
	/// These three lists stay empty but non-null, so callers can iterate them without null checks.
	/// </summary>
	public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo>
	{
	};

	public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo>
	{
	};

	public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo>
	{
	};
}
