/*
 * Describes the editable material properties of one particle shader, looked up by its shader graph
 * name, so that a material editor or loader can list each property with its display label, shader
 * key, default value and editing hints. Properties are grouped by kind into separate lists for
 * colour, vector, texture, UV, scalar, boolean, keyword and custom entries. The boolean, keyword
 * and custom lists are empty. Render order is a constant, and the keyword upgrade hook does
 * nothing.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;
using Velletra.Comm.Prop.Gen;
using VectorEditingMetadata = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata;

public class ElectricityShaderDescription : IShaderDescription
{
    /// <summary>
    /// The keyword array is ignored, so every material using this shader gets the same render order
    /// of 3000 whatever keywords it has set.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 3000;
    }

    /// <summary>
    /// The component is left untouched, so materials stored with older keywords pass through
    /// unchanged.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }

    public static string ShaderGraph_Name => "Hovl/Particles/Electricity";
    
	/// <summary>
	/// Key returns the same string as ShaderGraph_Name, so this description is matched by the
	/// shader graph name.
	/// </summary>
	public string Key => ShaderGraph_Name;

	public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new ()
	{
		new ("Color",
			"_Color",
			new(0.5f, 0.5f, 0.5f, 1.0f),
			new ()
			{
				Name = "Color",
				Category = WellKnownPropertyCategories.Material,
				Edit = new() { AllowHdr = false, UsesAlpha = true },
			}),
	};

	/// <summary>
	/// Each entry pairs a display label with a shader key, a four-component default and editor
	/// metadata; Usage stays at the enum default here, unlike the UV entries below, which set it
	/// explicitly to Uv.
	/// </summary>
	public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new ()
	{
		new ("Remap XY/Fresnel ZW",
			"_RemapXYFresnelZW",
			new(-10.0f, 10.0f, 2.0f, 2.0f),
			new ()
			{
				Name = "Remap XY/Fresnel ZW",
				Category = WellKnownPropertyCategories.Material,
				Edit = new() { Usage = default(VectorEditingMetadata.Types.VectorInterpretationEnum) },
			}),
		new ("Speed",
			"_Speed",
			new(0.189f, 0.225f, -0.2f, -0.05f),
			new ()
			{
				Name = "Speed",
				Category = WellKnownPropertyCategories.Material,
				Edit = new() { Usage = default(VectorEditingMetadata.Types.VectorInterpretationEnum) },
			}),
	};

	/// <summary>
	/// Both textures are edited as 2D textures and start from PropertyId.Empty rather than a
	/// concrete asset.
	/// </summary>
	public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new ()
	{
		new ("Main Texture",
			"_MainTexture",
			PropertyId.Empty,
			new ()
			{
				Name = "Main Texture",
				Category = WellKnownPropertyCategories.Material,
				Edit = new() { ContentType = new TextureContentType{Usage = TextureContentType.TextureType.Texture2d} },
			}),
		new ("Mask",
			"_Mask",
			PropertyId.Empty,
			new ()
			{
				Name = "Mask",
				Category = WellKnownPropertyCategories.Material,
				Edit = new() { ContentType = new TextureContentType{Usage = TextureContentType.TextureType.Texture2d} },
			}),
	};

	/// <summary>
	/// These entries reuse the texture keys _MainTexture and _Mask, which ties each offset to its
	/// texture. Their default is a generator reference to the "_Uvs" property instead of a fixed
	/// vector, and both are marked Advanced.
	/// </summary>
	public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new ()
	{
		new ("Main Texture_Uvs",
			"_MainTexture",
			new VectorGeneratorRef(new PropertyId("_Uvs")),
			new ()
			{
				Name = "Main Texture UV Offset",
				Category = WellKnownPropertyCategories.Material,
				Edit = new() { Usage = VectorEditingMetadata.Types.VectorInterpretationEnum.Uv },
				Advanced = true
			}),
		new ("Mask_Uvs",
			"_Mask",
			new VectorGeneratorRef(new PropertyId("_Uvs")),
			new ()
			{
				Name = "Mask UV Offset",
				Category = WellKnownPropertyCategories.Material,
				Edit = new() { Usage = VectorEditingMetadata.Types.VectorInterpretationEnum.Uv },
				Advanced = true
			}),
	};

	/// <summary>
	/// Defaults are doubles. Values such as 0.33199998736381531 and 0.15000000596046448 are the
	/// single-precision values 0.332f and 0.15f widened to double. Only Dissolve amount and Opacity
	/// get a 0 to 1 UI range; the rest have no range, and none has an increment.
	/// </summary>
	public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new ()
	{
		new ("Dissolve amount",
			"_Dissolveamount",
			0.33199998736381531,
			new ()
			{
				Name = "Dissolve amount",
				Category = WellKnownPropertyCategories.Material,
				Edit = new()
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal,
					UiRangeMin = 0.0,
					UiRangeMax = 1.0,
					UiIncrement = null
				}
			}),
		new ("Emission",
			"_Emission",
			6.0,
			new ()
			{
				Name = "Emission",
				Category = WellKnownPropertyCategories.Material,
				Edit = new()
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null
				}
			}),
		new ("Opacity",
			"_Opacity",
			1.0,
			new ()
			{
				Name = "Opacity",
				Category = WellKnownPropertyCategories.Material,
				Edit = new()
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal,
					UiRangeMin = 0.0,
					UiRangeMax = 1.0,
					UiIncrement = null
				}
			}),
		new ("Use depth?",
			"_Usedepth",
			0.0,
			new ()
			{
				Name = "Use depth?",
				Category = WellKnownPropertyCategories.Material,
				Edit = new()
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null
				}
			}),
		new ("Depth",
			"_Depth",
			0.15000000596046448,
			new ()
			{
				Name = "Depth",
				Category = WellKnownPropertyCategories.Material,
				Edit = new()
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null
				}
			}),
		new ("Culling",
			"_CullMode",
			2.0,
			new ()
			{
				Name = "Culling",
				Category = WellKnownPropertyCategories.Material,
				Edit = new()
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null
				}
			}),
	};

	/// <summary>
	/// "Use depth?" is declared above as a scalar defaulting to 0.0, so this boolean list stays
	/// empty, as do the keyword and custom lists that follow.
	/// </summary>
	public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new ();
	
	public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new ();

	public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new ();
}
