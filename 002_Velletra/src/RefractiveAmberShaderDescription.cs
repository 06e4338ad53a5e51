/*
 * Describes one material shader to the rest of the program by implementing IShaderDescription: a
 * fixed key naming the shader graph, a constant render order, a keyword-upgrade hook that changes
 * nothing, and eight typed property tables. The constructor is the only place the tables are
 * filled, so every instance holds identical contents but its own list objects. Each table entry
 * pairs a display name with the key the material uses for that property, plus a default value and
 * editor metadata (category, HDR and alpha flags, texture usage or slider range). Callers can read
 * the tables right after construction; no other call or order of calls is needed first.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;
/// <summary>
/// Each constructor call allocates a fresh set of lists, so adding or removing entries through one
/// instance's properties does not change what another instance reports.
/// </summary>
public class RefractiveAmberShaderDescription : IShaderDescription
{
	/// <summary>
	/// Being a static expression-bodied property, the name can be read without an instance, and
	/// each read returns the same literal.
	/// </summary>
	public static string ShaderGraph_Name => "Shader Graphs/RefractiveAmber";
	/// <summary>
	/// Key simply forwards the static name, so every instance reports the same key and two
	/// descriptions of this class cannot be told apart by key.
	/// </summary>
	public string Key => ShaderGraph_Name;

	/// <summary>
	/// Each of these get-only auto-properties is assigned once, in the constructor, and the list
	/// reference cannot be replaced afterwards. The list contents can still be changed by anyone
	/// holding the reference. Entries keep the order in which the constructor adds them.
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
	/// The result never depends on the keyword array; it is not read at all, so a null or empty
	/// array gives the same value as any other.
	/// </summary>
	public int CalculateRenderOrder(string[] currKeywords)
	{
		// A fixed value, so adding or removing keywords on a material never moves it to another
		// render order.
		return 3000;
	}

	/// <summary>
	/// The body is empty, so the component passed in comes back exactly as it went in, and a null
	/// argument raises no error here because nothing dereferences it.
	/// </summary>
	public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
	{
	}

	/// <summary>
	/// Fills all eight tables, leaving the UV, boolean, keyword and custom tables present but
	/// empty, so callers iterating them get no entries rather than null.
	/// </summary>
	public RefractiveAmberShaderDescription()
	{
		// The first string of each entry is the name shown to users and the second is the key the
		// material uses; they need not match. For example, TintColor is stored under a different
		// key, while FresnelColor uses its own name. Both colours default to all four channels
		// zero, alpha included, and both expose alpha. Only FresnelColor allows HDR values, so
		// TintColor is edited within the normal colour range.
		ColorPropAndShaderKeys = new List<ColorMatPropInfo>
		{
			new ColorMatPropInfo("TintColor", "Color_B3D7E53D", new Color4F(0.000000f, 0.000000f, 0.000000f, 0.000000f), new ColorPropertyMetadata
			{
				Name = "TintColor",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ColorEditingMetadata
				{
					AllowHdr = false,
					UsesAlpha = true
				}
			}),
			new ColorMatPropInfo("FresnelColor", "FresnelColor", new Color4F(0.000000f, 0.000000f, 0.000000f, 0.000000f), new ColorPropertyMetadata
			{
				Name = "FresnelColor",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ColorEditingMetadata
				{
					AllowHdr = true,
					UsesAlpha = true
				}
			}),
		};

		// A single four-component vector defaulting to (1, 1, 1, 0), with its usage left as NONE
		// so the editor applies no special interpretation to the components.
		VectorPropAndShaderKeys = new List<VectorMatPropInfo>
		{
			new VectorMatPropInfo("CubeMapXYZ", "CubeMapXYZ", new Float4(1.000000f, 1.000000f, 1.000000f, 0.000000f), new VectorPropertyMetadata
			{
				Name = "CubeMapXYZ",
				Category = WellKnownPropertyCategories.Material,
				Edit = new VectorEditingMetadata
				{
					Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum .NONE
				}
			}),
		};

		// Every texture slot defaults to PropertyId.Empty, so a new material links no textures
		// until one is assigned. Usage tags differ only where set: Smoothness is tagged as a gloss
		// map and NormalMap as a normal map. Every other slot, including AO, Emissive and Cubemap,
		// carries DIFFUSE_MAP. Where the display name starts with a digit, as with 2ndSmudge, the
		// key adds a leading underscore, giving _2ndSmudge; a change to one of these names must
		// keep the matching key in step.
		TexturePropAndShaderKeys = new List<TextureMatPropInfo>
		{
			new TextureMatPropInfo("Albedo", "Texture2D_A9BEA33E", PropertyId.Empty, new LinkPropertyMetadata
			{
				Name = "Albedo",
				Category = WellKnownPropertyCategories.Material,
				Edit = new LinkEditingMetadata
				{
					ContentType = new TextureContentType
					{
						Usage = TextureContentType.TextureType .DIFFUSE_MAP,
					}
				}
			}),
			new TextureMatPropInfo("Smoothness", "Texture2D_4044ABF9", PropertyId.Empty, new LinkPropertyMetadata
			{
				Name = "Smoothness",
				Category = WellKnownPropertyCategories.Material,
				Edit = new LinkEditingMetadata
				{
					ContentType = new TextureContentType
					{
						Usage = TextureContentType.TextureType .GLOSS_MAP,
					}
				}
			}),
			new TextureMatPropInfo("AO", "AO", PropertyId.Empty, new LinkPropertyMetadata
			{
				Name = "AO",
				Category = WellKnownPropertyCategories.Material,
				Edit = new LinkEditingMetadata
				{
					ContentType = new TextureContentType
					{
						Usage = TextureContentType.TextureType .DIFFUSE_MAP,
					}
				}
			}),
			new TextureMatPropInfo("Emissive", "Emissive", PropertyId.Empty, new LinkPropertyMetadata
			{
				Name = "Emissive",
				Category = WellKnownPropertyCategories.Material,
				Edit = new LinkEditingMetadata
				{
					ContentType = new TextureContentType
					{
						Usage = TextureContentType.TextureType .DIFFUSE_MAP,
					}
				}
			}),
			new TextureMatPropInfo("NormalMap", "Texture2D_1CDF41B3", PropertyId.Empty, new LinkPropertyMetadata
			{
				Name = "NormalMap",
				Category = WellKnownPropertyCategories.Material,
				Edit = new LinkEditingMetadata
				{
					ContentType = new TextureContentType
					{
						Usage = TextureContentType.TextureType .NORMAL_MAP,
					}
				}
			}),
			new TextureMatPropInfo("Smudge", "Smudge", PropertyId.Empty, new LinkPropertyMetadata
			{
				Name = "Smudge",
				Category = WellKnownPropertyCategories.Material,
				
				Edit = new LinkEditingMetadata
				{
					ContentType = new TextureContentType
					{
						Usage = TextureContentType.TextureType .DIFFUSE_MAP,
					}
				}
				
			}),
			new TextureMatPropInfo("2ndSmudge", "_2ndSmudge", PropertyId.Empty, new LinkPropertyMetadata
			{
				Name = "2ndSmudge",
				Category = WellKnownPropertyCategories.Material,
				
				Edit = new LinkEditingMetadata
				{
					ContentType = new TextureContentType
					{
						Usage = TextureContentType.TextureType .DIFFUSE_MAP,
					}
				}
				
			}),
			new TextureMatPropInfo("PerlinNoiseTex", "PerlinNoiseTex", PropertyId.Empty, new LinkPropertyMetadata
			{
				Name = "PerlinNoiseTex",
				Category = WellKnownPropertyCategories.Material,
				Edit = new LinkEditingMetadata
				{
					ContentType = new TextureContentType
					{
						Usage = TextureContentType.TextureType .DIFFUSE_MAP,
					}
				}
			}),
			new TextureMatPropInfo("Dust", "Dust", PropertyId.Empty, new LinkPropertyMetadata
			{
				Name = "Dust",
				Category = WellKnownPropertyCategories.Material,
				Edit = new LinkEditingMetadata
				{
					ContentType = new TextureContentType
					{
						Usage = TextureContentType.TextureType .DIFFUSE_MAP,
					}
				}
			}),
			new TextureMatPropInfo("Cubemap", "Cubemap", PropertyId.Empty, new LinkPropertyMetadata
			{
				Name = "Cubemap",
				Category = WellKnownPropertyCategories.Material,
				Edit = new LinkEditingMetadata
				{
					ContentType = new TextureContentType
					{
						Usage = TextureContentType.TextureType .DIFFUSE_MAP,
					}
				}
			}),
		};

		// Left empty, so no separate UV transform properties are reported for this shader.
		UvPropAndShaderKeys = new List<VectorMatPropInfo>
		{
		
		};

		// Scalar defaults and slider ranges are given as doubles, and some entries set no range at
		// all, leaving the range unset rather than zero. A few values are float literals, which
		// widen to a double when stored. DistortionStrength uses 0.1f for both its default and its
		// UiRangeMax. Both widen to the same double, roughly 0.10000000149, so the default sits
		// exactly at the top of its slider. RefractionStrength likewise takes float bounds of
		// -0.02f and 0.03f around a default of zero, the only range here that runs below zero
		// apart from the -10 to 10 ranges on the Fresnel entries. Other defaults fall inside their
		// ranges, for example ReflectionStrength at 5 within 0 to 20 and Saturation at 1 within 0
		// to 3. Display names may contain characters their keys do not: Gradient Amount maps to
		// Gradient_Amount, and 2ndSmudgeIntensity and 2ndSmudgeTiling take a leading underscore in
		// their keys.
		ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>
		{
			new ScalarMatPropInfo("Saturation", "Saturation", 1.000000, new ScalarPropertyMetadata
			{
				Name = "Saturation",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum .NONE,
					UiRangeMin = 0.000000,
					UiRangeMax = 3.000000,
				}
			}),
			new ScalarMatPropInfo("GlobalAlpha", "Vector1_7EB21A19", 0.000000, new ScalarPropertyMetadata
			{
				Name = "GlobalAlpha",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum .NONE,
					UiRangeMin = 0.000000,
					UiRangeMax = 6.000000,
				}
			}),
			new ScalarMatPropInfo("Metallic", "Vector1_8A829844", 0.000000, new ScalarPropertyMetadata
			{
				Name = "Metallic",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum .NONE,
					UiRangeMin = 0.000000,
					UiRangeMax = 1.000000,
				}
			}),
			new ScalarMatPropInfo("SmoothnessMultiplier", "Vector1_E38EDAA1", 0.000000, new ScalarPropertyMetadata
			{
				Name = "SmoothnessMultiplier",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum .NONE,
					UiRangeMin = 0.000000,
					UiRangeMax = 1.000000,
				}
			}),
			new ScalarMatPropInfo("EmissionStrength", "EmissionStrength", 1.000000, new ScalarPropertyMetadata
			{
				Name = "EmissionStrength",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum .NONE,
					UiRangeMin = 0.000000,
					UiRangeMax = 3.000000,
				}
			}),
			new ScalarMatPropInfo("ReflectionStrength", "Vector1_789BDF50", 5.000000, new ScalarPropertyMetadata
			{
				Name = "ReflectionStrength",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum .NONE,
					UiRangeMin = 0.000000,
					UiRangeMax = 20.000000,
				}
			}),
			new ScalarMatPropInfo("NormalStrength", "Vector1_468804F4", 0.000000, new ScalarPropertyMetadata
			{
				Name = "NormalStrength",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum .NONE,
					UiRangeMin = 0.000000,
					UiRangeMax = 12.000000,
				}
			}),
			new ScalarMatPropInfo("DistortionStrength", "Vector1_28CE5767", 0.100000f, new ScalarPropertyMetadata
			{
				Name = "DistortionStrength",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum .NONE,
					UiRangeMin = 0.000000,
					UiRangeMax = 0.100000f,
				}
			}),
			new ScalarMatPropInfo("RefractionStrength", "Vector1_460234BE", 0.000000, new ScalarPropertyMetadata
			{
				Name = "RefractionStrength",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum .NONE,
					UiRangeMin = -0.020000f,
					UiRangeMax = 0.030000f,
				}
			}),
			new ScalarMatPropInfo("RefractionBendScale", "Vector1_DDEBD32E", 0.000000, new ScalarPropertyMetadata
			{
				Name = "RefractionBendScale",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum .NONE,
					UiRangeMin = 0.000000,
					UiRangeMax = 5.000000,
				}
			}),
			new ScalarMatPropInfo("Fresnel", "Vector1_7EDF9409", 1.000000, new ScalarPropertyMetadata
			{
				Name = "Fresnel",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum .NONE,
					UiRangeMin = -10.000000,
					UiRangeMax = 10.000000,
				}
			}),
			new ScalarMatPropInfo("FresnelIntensity", "Vector1_1", 1.000000, new ScalarPropertyMetadata
			{
				Name = "FresnelIntensity",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum .NONE,
					UiRangeMin = -10.000000,
					UiRangeMax = 10.000000,
				}
			}),
			new ScalarMatPropInfo("FresnelInnerSubtractMask", "FresnelInnerSubtractMask", 0.000000, new ScalarPropertyMetadata
			{
				Name = "FresnelInnerSubtractMask",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum .NONE,
					UiRangeMin = -10.000000,
					UiRangeMax = 10.000000,
				}
			}),
			new ScalarMatPropInfo("FresnelInnerSubtractAmount", "FresnelInnerSubtractAmount", 0.500000, new ScalarPropertyMetadata
			{
				Name = "FresnelInnerSubtractAmount",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum .NONE,
				}
			}),
			new ScalarMatPropInfo("SmudgeIntensity", "SmudgeIntensity", 0.000000, new ScalarPropertyMetadata
			{
				Name = "SmudgeIntensity",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum .NONE,
				}
			}),
			new ScalarMatPropInfo("SmudgeTiling", "SmudgeTiling", 0.000000, new ScalarPropertyMetadata
			{
				Name = "SmudgeTiling",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum .NONE,
				}
			}),
			new ScalarMatPropInfo("2ndSmudgeIntensity", "_2ndSmudgeIntensity", 0.000000, new ScalarPropertyMetadata
			{
				Name = "2ndSmudgeIntensity",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum .NONE,
				}
			}),
			new ScalarMatPropInfo("2ndSmudgeTiling", "_2ndSmudgeTiling", 0.000000, new ScalarPropertyMetadata
			{
				Name = "2ndSmudgeTiling",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum .NONE,
				}
			}),					
			new ScalarMatPropInfo("SmudgeOffset", "SmudgeOffset", 0.000000, new ScalarPropertyMetadata
			{
				Name = "SmudgeOffset",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum .NONE,
				}
			}),
			new ScalarMatPropInfo("PerlinBlend", "PerlinBlend", 0.000000, new ScalarPropertyMetadata
			{
				Name = "PerlinBlend",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum .NONE,
				}
			}),
			new ScalarMatPropInfo("PerlinStrength", "PerlinStrength", 0.000000, new ScalarPropertyMetadata
			{
				Name = "PerlinStrength",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum .NONE,
				}
			}),
			new ScalarMatPropInfo("PerlinTriplanarBlend", "PerlinTriplanarBlend", 0.000000, new ScalarPropertyMetadata
			{
				Name = "PerlinTriplanarBlend",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum .NONE,
				}
			}),
			new ScalarMatPropInfo("Gradient Amount", "Gradient_Amount", 1.000000, new ScalarPropertyMetadata
			{
				Name = "Gradient Amount",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum .NONE,
				}
			}),
			new ScalarMatPropInfo("TopDownFactor", "TopDownFactor", 0.000000, new ScalarPropertyMetadata
			{
				Name = "TopDownFactor",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum .NONE,
				}
			}),
			new ScalarMatPropInfo("DustBlend", "DustBlend", 0.000000, new ScalarPropertyMetadata
			{
				Name = "DustBlend",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum .NONE,
				}
			}),
			new ScalarMatPropInfo("Dusttiling", "Dusttiling", 0.000000, new ScalarPropertyMetadata
			{
				Name = "Dusttiling",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum .NONE,
				}
			}),
			new ScalarMatPropInfo("CubeMapOpacity", "CubeMapOpacity", 0.000000, new ScalarPropertyMetadata
			{
				Name = "CubeMapOpacity",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum .NONE,
					UiRangeMin = 0.000000,
					UiRangeMax = 1.000000,
				}
			}),			new ScalarMatPropInfo("CubeMapBlur", "CubeMapBlur", 0.000000, new ScalarPropertyMetadata
			{
				Name = "CubeMapBlur",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum .NONE,
					UiRangeMin = 0.000000,
					UiRangeMax = 11.000000,
				}
			}),			new ScalarMatPropInfo("CubemapSaturation", "CubemapSaturation", 0.000000, new ScalarPropertyMetadata
			{
				Name = "CubemapSaturation",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum .NONE,
				}
			}),
			new ScalarMatPropInfo("CubeMapLightness", "CubeMapLightness", 0.000000, new ScalarPropertyMetadata
			{
				Name = "CubeMapLightness",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum .NONE,
				}
			}),
			new ScalarMatPropInfo("CubeMapRotation", "CubeMapRotation", 0.000000, new ScalarPropertyMetadata
			{
				Name = "CubeMapRotation",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum .NONE,
				}
			}),
			new ScalarMatPropInfo("CubeMapContrast", "CubeMapContrast", 0.000000, new ScalarPropertyMetadata
			{
				Name = "CubeMapContrast",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum .NONE,
					UiRangeMin = 0.000000,
					UiRangeMax = 1.000000,
				}
			}),
						
		};

		// Empty, so this shader reports no boolean toggles.
		BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>
		{

		};

		// Empty, so no properties here are tied to shader keywords. This also means nothing in
		// these tables depends on the keyword array that the render-order method ignores.
		KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>
		{

		};

		// Empty, so no custom property types are declared; all settings are carried by the colour,
		// vector, texture and scalar tables above.
		CustomPropAndShaderKeys = new List<CustomMatPropInfo>
		{

		};
	}

}
