/*
 * Describes the outline shader as fixed data: a constant render order of 2000, its shader name as
 * lookup key, and property descriptors built in the constructor. Only one color and one scalar are
 * exposed; all other lists are empty, and the keyword-upgrade hook changes nothing.
 */
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Holo.HoloComponents;
using System.Collections.Generic;

public class OutlineShaderShaderDescription : IShaderDescription
{
	/// <summary>
	/// currKeywords is not read, so the result is 2000 for any input, null included.
	/// </summary>
	public int CalculateRenderOrder(string[] currKeywords)
	{
		return 2000;
		
	}
	public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
	{
		
	}

	public static string ShaderGraph_Name => "Shader Graphs/OutlineShader";

	public string Key => ShaderGraph_Name;

	public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
	public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
	public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
	public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
	public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
	public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
	public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
	public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }

	public OutlineShaderShaderDescription()
	{
		// Unlike the star shader, the shader property name has no leading underscore and equals
		// the display name "OutlineColor". The default is all zeros, alpha included, and HDR
		// values are allowed here.
		ColorPropAndShaderKeys = new List<ColorMatPropInfo>()
		{
			new ColorMatPropInfo("OutlineColor", "OutlineColor", new Color4F(0f,0f,0f,0f), new ColorPropertyMetadata()
			{
				Name = "OutlineColor",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ColorEditingMetadata
				{
					AllowHdr = true,
					UsesAlpha = true,
				}
			}),
		};

		VectorPropAndShaderKeys = new List<VectorMatPropInfo>()
		{

		};

		TexturePropAndShaderKeys = new List<TextureMatPropInfo>()
		{

		};

		UvPropAndShaderKeys = new List<VectorMatPropInfo>()
		{

		};

		// OutlineSize defaults to 0.0 with no UI range or step set; its key also lacks an
		// underscore.
		ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>()
		{
			new ScalarMatPropInfo("OutlineSize", "OutlineSize", 0.0, new ScalarPropertyMetadata()
			{
				Name = "OutlineSize",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.RealNumber_Linear,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null
				}
			}),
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
