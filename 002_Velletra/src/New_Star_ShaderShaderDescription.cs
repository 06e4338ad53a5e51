/*
 * Describes one shader to the material system as fixed data: a constant render order, the shader's
 * name used as its lookup key, and eight typed lists of property descriptors built once in the
 * constructor. Each descriptor pairs a display name with the shader property name it sets, a
 * default value and editor metadata. For this shader only colors and scalars are filled. The
 * vector, texture, UV, boolean, keyword and custom lists exist but are empty, and the
 * keyword-upgrade hook makes no change.
 */
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Holo.HoloComponents;
using System.Collections.Generic;

public class New_Star_ShaderShaderDescription : IShaderDescription
{
	/// <summary>
	/// The keyword array is never read, so every keyword set, including null, yields the same
	/// order.
	/// </summary>
	public int CalculateRenderOrder(string[] currKeywords)
	{
		// Shares 3000 with the particle description and differs from the outline description's
		// 2000.
		return 3000;
		
	}
	/// <summary>
	/// Empty body: the material component passed in is left untouched, so older materials keep
	/// whatever keywords they had.
	/// </summary>
	public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
	{
		
	}

	/// <summary>
	/// Static, so it can be read without an instance; Key returns this same string, so the two
	/// cannot drift apart.
	/// </summary>
	public static string ShaderGraph_Name => "Shader Graphs/New_Star_Shader";

	public string Key => ShaderGraph_Name;

	/// <summary>
	/// Each list property has only a getter and is assigned once in the constructor, so every call
	/// returns the same list instance.
	/// </summary>
	public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
	public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
	public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
	public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
	public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
	public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
	public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
	public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }

	public New_Star_ShaderShaderDescription()
	{
		// Display names drop the leading underscore of the shader property names, e.g. "Color1"
		// sets "_Color1". Every component of every default lies within 0..1; Color2 and
		// EmissionColor end in 0 and Color1 in a small fraction. None of the four allow HDR, and
		// all of them expose alpha for editing.
		ColorPropAndShaderKeys = new List<ColorMatPropInfo>()
		{
			new ColorMatPropInfo("Color1", "_Color1", new Color4F(0.5062892f,0.8744731f,1f,0.07058824f), new ColorPropertyMetadata()
			{
				Name = "Color1",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ColorEditingMetadata
				{
					AllowHdr = false,
					UsesAlpha = true,
				}
			}),
			new ColorMatPropInfo("Color2", "_Color2", new Color4F(0f,0.3610539f,1f,0f), new ColorPropertyMetadata()
			{
				Name = "Color2",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ColorEditingMetadata
				{
					AllowHdr = false,
					UsesAlpha = true,
				}
			}),
			new ColorMatPropInfo("FresnelColor", "_FresnelColor", new Color4F(0.6615341f,0.2232704f,1f,1f), new ColorPropertyMetadata()
			{
				Name = "FresnelColor",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ColorEditingMetadata
				{
					AllowHdr = false,
					UsesAlpha = true,
				}
			}),
			new ColorMatPropInfo("EmissionColor", "_EmissionColor", new Color4F(0.8107335f,0.7610062f,1f,0f), new ColorPropertyMetadata()
			{
				Name = "EmissionColor",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ColorEditingMetadata
				{
					AllowHdr = false,
					UsesAlpha = true,
				}
			}),
		};

		// Empty lists are created rather than left null, so every list property has a value after
		// construction.
		VectorPropAndShaderKeys = new List<VectorMatPropInfo>()
		{

		};

		TexturePropAndShaderKeys = new List<TextureMatPropInfo>()
		{

		};

		UvPropAndShaderKeys = new List<VectorMatPropInfo>()
		{

		};

		// All scalars are linear real numbers with no UI minimum, maximum or step set. Defaults
		// differ: NoiseSize is 10, Speed and Alpha are 1, and Metallic, Smoothness and
		// NormalStrength are 0.
		ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>()
		{
			new ScalarMatPropInfo("Metallic", "_Metallic", 0.0, new ScalarPropertyMetadata()
			{
				Name = "Metallic",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.RealNumber_Linear,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null
				}
			}),
			new ScalarMatPropInfo("Smoothness", "_Smoothness", 0.0, new ScalarPropertyMetadata()
			{
				Name = "Smoothness",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.RealNumber_Linear,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null
				}
			}),
			new ScalarMatPropInfo("NormalStrength", "_NormalStrength", 0.0, new ScalarPropertyMetadata()
			{
				Name = "NormalStrength",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.RealNumber_Linear,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null
				}
			}),
			new ScalarMatPropInfo("NoiseSize", "_NoiseSize", 10.0, new ScalarPropertyMetadata()
			{
				Name = "NoiseSize",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.RealNumber_Linear,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null
				}
			}),
			new ScalarMatPropInfo("Speed", "_Speed", 1.0, new ScalarPropertyMetadata()
			{
				Name = "Speed",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.RealNumber_Linear,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null
				}
			}),
			new ScalarMatPropInfo("Alpha", "_Alpha", 1.0, new ScalarPropertyMetadata()
			{
				Name = "Alpha",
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

		// Booleans, keywords and custom properties are not exposed for this shader.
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
