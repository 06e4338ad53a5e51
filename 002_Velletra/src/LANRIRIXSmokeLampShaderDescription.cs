/*
 * Describes one shader graph to the material system through IShaderDescription, exposing only the
 * Emission scalar. The constructor builds every property list once: the scalar list gets one entry
 * and the rest stay empty but non-null. The render order is fixed and the upgrade hook has no
 * body.
 */
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Holo.HoloComponents;
using System.Collections.Generic;

public class LANRIRIXSmokeLampShaderDescription : IShaderDescription
{
	/// <summary>
	/// Returns 3000 for any keyword set, so no keyword changes where this shader sorts.
	/// </summary>
	public int CalculateRenderOrder(string[] currKeywords)
	{
		return 3000;
	}
	
	public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
	{
	}

	public static string ShaderGraph_Name =>
		"Shader Graphs/LANRIRIX-SmokeLamp";
		
    public string Key => ShaderGraph_Name;

    /// <summary>
    /// Each list is get-only and set once in the constructor; none is null, and an empty list means
    /// the shader exposes nothing of that kind.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }

    public LANRIRIXSmokeLampShaderDescription()
	{
		ColorPropAndShaderKeys = new List<ColorMatPropInfo>();

		VectorPropAndShaderKeys = new List<VectorMatPropInfo>();

		TexturePropAndShaderKeys = new List<TextureMatPropInfo>();

		UvPropAndShaderKeys = new List<VectorMatPropInfo>();

		// Maps editor name Emission to shader property _Emission with value 0.2; the null range
		// and increment give the editor no bounds and no step.
		ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>(new[]
		{
			new ScalarMatPropInfo("Emission", "_Emission", 0.2f, new ScalarPropertyMetadata()
			{
				Name = "Emission",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata()
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.LinearNotch,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null,
				},
			}),
		});
		BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>();
		KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>();
		CustomPropAndShaderKeys = new List<CustomMatPropInfo>();
	}
	
}
