/*
 * Describes one stylized lit shader's editable material properties as typed lists of records. Each
 * record pairs a UI label with the shader property name, a default value and editing metadata. The
 * constructor fills all eight lists from literal data, and after that the instance is only read
 * through get-only properties. Key returns the static shader name. CalculateRenderOrder returns a
 * fixed value whatever keywords it is given, and UpgradeOldShaderKeywords does nothing. UV records
 * point back to texture records by the texture's shader property name, and all of them except
 * Albedo's default to a reference to the Albedo UV record.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo;
using Velletra.Holo.HoloComponents;
using UnityEngine;
using VectorEditingMetadata = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata;

//GENERATE: ShaderDescription, QuibliStylizedLitShaderDescription.cs, QuibliStylizedLit.shadergraph, BUILT_IN

public class QuibliStylizedLitShaderDescription : IShaderDescription
{
	/// <summary>
	/// Ignores currKeywords entirely, so every keyword combination gets the same order, and so does
	/// an empty or null array, since the parameter is never read. The _Surface, _QueueOffset and
	/// blend scalars set up in the constructor do not feed into this result either.
	/// </summary>
	public int CalculateRenderOrder(string[] currKeywords)
	{
		// A fixed constant. Changing it changes the order for every material described by this
		// class at once, because no per-material value is consulted here.
		return 2000;
	}
	
	/// <summary>
	/// The body is empty, so calling it has no effect on gma whatever its value, null included,
	/// because gma is never read.
	/// </summary>
	public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
	{
		
	}
	
	/// <summary>
	/// Static, so callers can read the name without an instance and without running the constructor
	/// that builds all the property lists. Key returns this same string.
	/// </summary>
	public static string ShaderGraph_Name => "Quibli/QuibliStylized Lit";
	/// <summary>
	/// Expression-bodied, so it returns the static name on every call. Any two instances of this
	/// class therefore report equal keys.
	/// </summary>
	public string Key => ShaderGraph_Name;

	/// <summary>
	/// Holds eight color records and is assigned only in the constructor. The property has no
	/// setter, but the List it returns can still be changed by any code holding it.
	/// </summary>
	public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
	/// <summary>
	/// Holds plain four-component vectors only. UV transforms are kept apart in UvPropAndShaderKeys
	/// even though they use the same VectorMatPropInfo record type.
	/// </summary>
	public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
	/// <summary>
	/// Texture slots. The second argument of each record is the shader property name that the
	/// matching UvPropAndShaderKeys entry repeats as its own second argument.
	/// </summary>
	public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
	/// <summary>
	/// Per-texture UV transforms. Each one is tied to its texture by that texture's shader property
	/// name, for example "_BaseMap", not by a name of its own. Only some textures have one.
	/// </summary>
	public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
	/// <summary>
	/// Every numeric setting, including switches such as Enable Specular, Enable Rim and Receive
	/// Shadows. These are floats that default to 0 here, because BooleanPropAndShaderKeys gets no
	/// entries.
	/// </summary>
	public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
	/// <summary>
	/// Assigned an empty list rather than null, so callers can enumerate it or read Count without a
	/// null check.
	/// </summary>
	public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
	public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
	public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }

	/// <summary>
	/// Builds every list from literal data, so each new instance allocates its own fresh records
	/// and no list is shared between instances. Nothing outside the class is read. For color,
	/// vector, texture and scalar records, the first argument is repeated as the metadata Name.
	/// Changing a label therefore means editing both strings, bracketed prefix included, or the two
	/// will disagree.
	/// </summary>
	public QuibliStylizedLitShaderDescription()
	{
		// Label prefixes in square brackets are kept exactly as written in both the label and the
		// metadata Name. AllowHdr is true only for Specular Color, Rim Color and Emission Color.
		// UsesAlpha is true for all eight records. Color, Outline Color and Detail Color default
		// to opaque white (1,1,1,1). Emission Color and Shadow Color default to (0,0,0,1), which
		// is black with full alpha.
		ColorPropAndShaderKeys = new List<ColorMatPropInfo>()
		{
			new ColorMatPropInfo("[DR_SPECULAR_ON]Specular Color", "_FlatSpecularColor", new Color4F(0.85023f,0.85034f,0.85045f,0.85056f), new ColorPropertyMetadata()
			{
				Name = "[DR_SPECULAR_ON]Specular Color",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ColorEditingMetadata()
            	{
            		AllowHdr = true,
					UsesAlpha = true
				}
			}),
			new ColorMatPropInfo("[DR_RIM_ON]Rim Color", "_FlatRimColor", new Color4F(0.85023f,0.85034f,0.85045f,0.85056f), new ColorPropertyMetadata()
			{
				Name = "[DR_RIM_ON]Rim Color",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ColorEditingMetadata()
            	{
            		AllowHdr = true,
					UsesAlpha = true
				}
			}),
			new ColorMatPropInfo("Color", "_BaseColor", new Color4F(1f,1f,1f,1f), new ColorPropertyMetadata()
			{
				Name = "Color",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ColorEditingMetadata()
            	{
            		AllowHdr = false,
					UsesAlpha = true
				}
			}),
			new ColorMatPropInfo("[DR_GRADIENT_ON]Gradient Color", "_ColorGradient", new Color4F(0.85023f,0.85034f,0.85045f,0.85056f), new ColorPropertyMetadata()
			{
				Name = "[DR_GRADIENT_ON]Gradient Color",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ColorEditingMetadata()
            	{
            		AllowHdr = false,
					UsesAlpha = true
				}
			}),
			new ColorMatPropInfo("[DR_OUTLINE_ON]Color", "_OutlineColor", new Color4F(1f,1f,1f,1f), new ColorPropertyMetadata()
			{
				Name = "[DR_OUTLINE_ON]Color",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ColorEditingMetadata()
            	{
            		AllowHdr = false,
					UsesAlpha = true
				}
			}),
			new ColorMatPropInfo("[]Detail Color", "_DetailMapColor", new Color4F(1f,1f,1f,1f), new ColorPropertyMetadata()
			{
				Name = "[]Detail Color",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ColorEditingMetadata()
            	{
            		AllowHdr = false,
					UsesAlpha = true
				}
			}),
			new ColorMatPropInfo("Emission Color", "_EmissionColor", new Color4F(0f,0f,0f,1f), new ColorPropertyMetadata()
			{
				Name = "Emission Color",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ColorEditingMetadata()
            	{
            		AllowHdr = true,
					UsesAlpha = true
				}
			}),
			new ColorMatPropInfo("[DR_LIGHT_ATTENUATION][]Shadow Color", "_ShadowColor", new Color4F(0f,0f,0f,1f), new ColorPropertyMetadata()
			{
				Name = "[DR_LIGHT_ATTENUATION][]Shadow Color",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ColorEditingMetadata()
            	{
            		AllowHdr = false,
					UsesAlpha = true
				}
			}),
		};
		// Both records default to (0,1,0,0) and use the GenericXyzw usage, so neither is marked as
		// a UV transform. Their shader names, _LightAttenuation and _LightmapDirection, have no
		// link to any texture record.
		VectorPropAndShaderKeys = new List<VectorMatPropInfo>()
		{
			new VectorMatPropInfo("[DR_LIGHT_ATTENUATION][]Attenuation Remap", "_LightAttenuation", new Float4(0f,1f,0f,0f), new VectorPropertyMetadata()
			{
				Name = "[DR_LIGHT_ATTENUATION][]Attenuation Remap",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new VectorEditingMetadata()
            	{
            		Usage = VectorEditingMetadata.Types.VectorInterpretationEnum.GenericXyzw,
				}
			}),
			new VectorMatPropInfo("Direction", "_LightmapDirection", new Float4(0f,1f,0f,0f), new VectorPropertyMetadata()
			{
				Name = "Direction",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new VectorEditingMetadata()
            	{
            		Usage = VectorEditingMetadata.Types.VectorInterpretationEnum.GenericXyzw,
				}
			}),
		};
		// All nine textures default to PropertyId.Empty, not to a link. Normal Map is the only one
		// tagged NormalMap; every other record uses the Color usage. The three unity_ records use
		// the same string for label and shader name and carry no bracketed prefix. Emission Map
		// and these three have no entry in UvPropAndShaderKeys.
		TexturePropAndShaderKeys = new List<TextureMatPropInfo>()
		{
			new TextureMatPropInfo("Gradient", "_GradientRamp", PropertyId.Empty, new LinkPropertyMetadata()
			{
				Name = "Gradient",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new LinkEditingMetadata()
            	{
					ContentType = new TextureContentType()
					{
						Usage = TextureContentType.TextureType.Color,
					},
				}
			}),
			new TextureMatPropInfo("[FOLDOUT(Texture maps){10}]Albedo", "_BaseMap", PropertyId.Empty, new LinkPropertyMetadata()
			{
				Name = "[FOLDOUT(Texture maps){10}]Albedo",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new LinkEditingMetadata()
            	{
					ContentType = new TextureContentType()
					{
						Usage = TextureContentType.TextureType.Color,
					},
				}
			}),
			new TextureMatPropInfo("Detail Map", "_DetailMap", PropertyId.Empty, new LinkPropertyMetadata()
			{
				Name = "Detail Map",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new LinkEditingMetadata()
            	{
					ContentType = new TextureContentType()
					{
						Usage = TextureContentType.TextureType.Color,
					},
				}
			}),
			new TextureMatPropInfo("Normal Map", "_BumpMap", PropertyId.Empty, new LinkPropertyMetadata()
			{
				Name = "Normal Map",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new LinkEditingMetadata()
            	{
					ContentType = new TextureContentType()
					{
						Usage = TextureContentType.TextureType.NormalMap,
					},
				}
			}),
			new TextureMatPropInfo("Emission Map", "_EmissionMap", PropertyId.Empty, new LinkPropertyMetadata()
			{
				Name = "Emission Map",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new LinkEditingMetadata()
            	{
					ContentType = new TextureContentType()
					{
						Usage = TextureContentType.TextureType.Color,
					},
				}
			}),
			new TextureMatPropInfo("[DR_BAKED_GI]Baked Light Lookup", "_BakedGIRamp", PropertyId.Empty, new LinkPropertyMetadata()
			{
				Name = "[DR_BAKED_GI]Baked Light Lookup",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new LinkEditingMetadata()
            	{
					ContentType = new TextureContentType()
					{
						Usage = TextureContentType.TextureType.Color,
					},
				}
			}),
			new TextureMatPropInfo("unity_Lightmaps", "unity_Lightmaps", PropertyId.Empty, new LinkPropertyMetadata()
			{
				Name = "unity_Lightmaps",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new LinkEditingMetadata()
            	{
					ContentType = new TextureContentType()
					{
						Usage = TextureContentType.TextureType.Color,
					},
				}
			}),
			new TextureMatPropInfo("unity_LightmapsInd", "unity_LightmapsInd", PropertyId.Empty, new LinkPropertyMetadata()
			{
				Name = "unity_LightmapsInd",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new LinkEditingMetadata()
            	{
					ContentType = new TextureContentType()
					{
						Usage = TextureContentType.TextureType.Color,
					},
				}
			}),
			new TextureMatPropInfo("unity_ShadowMasks", "unity_ShadowMasks", PropertyId.Empty, new LinkPropertyMetadata()
			{
				Name = "unity_ShadowMasks",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new LinkEditingMetadata()
            	{
					ContentType = new TextureContentType()
					{
						Usage = TextureContentType.TextureType.Color,
					},
				}
			}),
		};
		// The second argument ties each record to a texture by its shader name, so "_BaseMap"
		// matches the Albedo texture. Only the Albedo record has a literal default,
		// Float4.BasicRect, and only it is marked Advanced = false. The other four default to a
		// VectorGeneratorRef built by passing the Albedo record's label through
		// PropertyId.SanitizePropertyPathName. That string must stay identical to the Albedo
		// record's first argument, or the references will name a different id. Metadata Name swaps
		// the "_Uvs" suffix for " UV Offset", so "Detail Map_Uvs" displays as "Detail Map UV
		// Offset".
		UvPropAndShaderKeys = new List<VectorMatPropInfo>()
		{
			new VectorMatPropInfo("Gradient_Uvs", "_GradientRamp", new VectorGeneratorRef(new PropertyId(PropertyId.SanitizePropertyPathName("[FOLDOUT(Texture maps){10}]Albedo_Uvs"))), new VectorPropertyMetadata()
			{
				Name = "Gradient UV Offset",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new VectorEditingMetadata()
            	{
					Usage = VectorEditingMetadata.Types.VectorInterpretationEnum.UvTransformViewer,
				},
				Advanced = true,
			}),
			new VectorMatPropInfo("[FOLDOUT(Texture maps){10}]Albedo_Uvs", "_BaseMap", Float4.BasicRect, new VectorPropertyMetadata()
			{
				Name = "[FOLDOUT(Texture maps){10}]Albedo UV Offset",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new VectorEditingMetadata()
            	{
					Usage = VectorEditingMetadata.Types.VectorInterpretationEnum.UvTransformViewer,
				},
				Advanced = false,
			}),
			new VectorMatPropInfo("Detail Map_Uvs", "_DetailMap", new VectorGeneratorRef(new PropertyId(PropertyId.SanitizePropertyPathName("[FOLDOUT(Texture maps){10}]Albedo_Uvs"))), new VectorPropertyMetadata()
			{
				Name = "Detail Map UV Offset",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new VectorEditingMetadata()
            	{
					Usage = VectorEditingMetadata.Types.VectorInterpretationEnum.UvTransformViewer,
				},
				Advanced = true,
			}),
			new VectorMatPropInfo("Normal Map_Uvs", "_BumpMap", new VectorGeneratorRef(new PropertyId(PropertyId.SanitizePropertyPathName("[FOLDOUT(Texture maps){10}]Albedo_Uvs"))), new VectorPropertyMetadata()
			{
				Name = "Normal Map UV Offset",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new VectorEditingMetadata()
            	{
					Usage = VectorEditingMetadata.Types.VectorInterpretationEnum.UvTransformViewer,
				},
				Advanced = true,
			}),
			new VectorMatPropInfo("[DR_BAKED_GI]Baked Light Lookup_Uvs", "_BakedGIRamp", new VectorGeneratorRef(new PropertyId(PropertyId.SanitizePropertyPathName("[FOLDOUT(Texture maps){10}]Albedo_Uvs"))), new VectorPropertyMetadata()
			{
				Name = "[DR_BAKED_GI]Baked Light Lookup UV Offset",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new VectorEditingMetadata()
            	{
					Usage = VectorEditingMetadata.Types.VectorInterpretationEnum.UvTransformViewer,
				},
				Advanced = true,
			}),
		};
		// Settings given a 0 to 1 UI range include sizes, smoothness, impacts, Depth Offset and
		// Base Alpha cutoff. Gradient Angle, Pitch and Yaw use 0 to 360. Switches, modes, gradient
		// center and size, and the double-underscore render-state records have null bounds, so no
		// UI range is given. UiIncrement is null on every record. Specular Size defaults to
		// 0.100000001490116f, which is the single-precision value nearest 0.1 written out in full;
		// 0.1f compiles to the same float. Rim Size, Rim Edge Smoothness, Camera Distance Impact
		// and Base Alpha cutoff default to 0.5, and Gradient Size defaults to 10.
		ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>()
		{
			new ScalarMatPropInfo("[]Shading Offset", "_SelfShadingSize", 0f, new ScalarPropertyMetadata()
			{
				Name = "[]Shading Offset",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ScalarEditingMetadata()
            	{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericFloat,
					UiRangeMin = 0,
					UiRangeMax = 1,
					UiIncrement = null,
				}
			}),
			new ScalarMatPropInfo("Enable Specular", "_SpecularEnabled", 0f, new ScalarPropertyMetadata()
			{
				Name = "Enable Specular",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ScalarEditingMetadata()
            	{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericFloat,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null,
				}
			}),
			new ScalarMatPropInfo("[DR_SPECULAR_ON]Specular Size", "_FlatSpecularSize", 0.100000001490116f, new ScalarPropertyMetadata()
			{
				Name = "[DR_SPECULAR_ON]Specular Size",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ScalarEditingMetadata()
            	{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericFloat,
					UiRangeMin = 0,
					UiRangeMax = 1,
					UiIncrement = null,
				}
			}),
			new ScalarMatPropInfo("[DR_SPECULAR_ON]Specular Edge Smoothness", "_FlatSpecularEdgeSmoothness", 0f, new ScalarPropertyMetadata()
			{
				Name = "[DR_SPECULAR_ON]Specular Edge Smoothness",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ScalarEditingMetadata()
            	{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericFloat,
					UiRangeMin = 0,
					UiRangeMax = 1,
					UiIncrement = null,
				}
			}),
			new ScalarMatPropInfo("Enable Rim", "_RimEnabled", 0f, new ScalarPropertyMetadata()
			{
				Name = "Enable Rim",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ScalarEditingMetadata()
            	{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericFloat,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null,
				}
			}),
			new ScalarMatPropInfo("[DR_RIM_ON]Light Align", "_FlatRimLightAlign", 0f, new ScalarPropertyMetadata()
			{
				Name = "[DR_RIM_ON]Light Align",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ScalarEditingMetadata()
            	{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericFloat,
					UiRangeMin = 0,
					UiRangeMax = 1,
					UiIncrement = null,
				}
			}),
			new ScalarMatPropInfo("[DR_RIM_ON]Rim Size", "_FlatRimSize", 0.5f, new ScalarPropertyMetadata()
			{
				Name = "[DR_RIM_ON]Rim Size",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ScalarEditingMetadata()
            	{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericFloat,
					UiRangeMin = 0,
					UiRangeMax = 1,
					UiIncrement = null,
				}
			}),
			new ScalarMatPropInfo("[DR_RIM_ON]Rim Edge Smoothness", "_FlatRimEdgeSmoothness", 0.5f, new ScalarPropertyMetadata()
			{
				Name = "[DR_RIM_ON]Rim Edge Smoothness",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ScalarEditingMetadata()
            	{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericFloat,
					UiRangeMin = 0,
					UiRangeMax = 1,
					UiIncrement = null,
				}
			}),
			new ScalarMatPropInfo("Enable Height Gradient", "_GradientEnabled", 0f, new ScalarPropertyMetadata()
			{
				Name = "Enable Height Gradient",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ScalarEditingMetadata()
            	{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericFloat,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null,
				}
			}),
			new ScalarMatPropInfo("[DR_GRADIENT_ON]Center X", "_GradientCenterX", 0f, new ScalarPropertyMetadata()
			{
				Name = "[DR_GRADIENT_ON]Center X",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ScalarEditingMetadata()
            	{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericFloat,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null,
				}
			}),
			new ScalarMatPropInfo("[DR_GRADIENT_ON]Center Y", "_GradientCenterY", 0f, new ScalarPropertyMetadata()
			{
				Name = "[DR_GRADIENT_ON]Center Y",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ScalarEditingMetadata()
            	{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericFloat,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null,
				}
			}),
			new ScalarMatPropInfo("[DR_GRADIENT_ON]Size", "_GradientSize", 10f, new ScalarPropertyMetadata()
			{
				Name = "[DR_GRADIENT_ON]Size",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ScalarEditingMetadata()
            	{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericFloat,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null,
				}
			}),
			new ScalarMatPropInfo("[DR_GRADIENT_ON]Gradient Angle", "_GradientAngle", 0f, new ScalarPropertyMetadata()
			{
				Name = "[DR_GRADIENT_ON]Gradient Angle",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ScalarEditingMetadata()
            	{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericFloat,
					UiRangeMin = 0,
					UiRangeMax = 360,
					UiIncrement = null,
				}
			}),
			new ScalarMatPropInfo("Enable Vertex Colors", "_VertexColorsEnabled", 0f, new ScalarPropertyMetadata()
			{
				Name = "Enable Vertex Colors",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ScalarEditingMetadata()
            	{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericFloat,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null,
				}
			}),
			new ScalarMatPropInfo("Enable Outline", "_OutlineEnabled", 0f, new ScalarPropertyMetadata()
			{
				Name = "Enable Outline",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ScalarEditingMetadata()
            	{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericFloat,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null,
				}
			}),
			new ScalarMatPropInfo("[DR_OUTLINE_ON]Width", "_OutlineWidth", 1f, new ScalarPropertyMetadata()
			{
				Name = "[DR_OUTLINE_ON]Width",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ScalarEditingMetadata()
            	{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericFloat,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null,
				}
			}),
			new ScalarMatPropInfo("[DR_OUTLINE_ON]Scale", "_OutlineScale", 1f, new ScalarPropertyMetadata()
			{
				Name = "[DR_OUTLINE_ON]Scale",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ScalarEditingMetadata()
            	{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericFloat,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null,
				}
			}),
			new ScalarMatPropInfo("[DR_OUTLINE_ON]Depth Offset", "_OutlineDepthOffset", 0f, new ScalarPropertyMetadata()
			{
				Name = "[DR_OUTLINE_ON]Depth Offset",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ScalarEditingMetadata()
            	{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericFloat,
					UiRangeMin = 0,
					UiRangeMax = 1,
					UiIncrement = null,
				}
			}),
			new ScalarMatPropInfo("[DR_OUTLINE_ON]Camera Distance Impact", "_CameraDistanceImpact", 0.5f, new ScalarPropertyMetadata()
			{
				Name = "[DR_OUTLINE_ON]Camera Distance Impact",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ScalarEditingMetadata()
            	{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericFloat,
					UiRangeMin = 0,
					UiRangeMax = 1,
					UiIncrement = null,
				}
			}),
			new ScalarMatPropInfo("[]Blending Mode", "_TextureBlendingMode", 0f, new ScalarPropertyMetadata()
			{
				Name = "[]Blending Mode",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ScalarEditingMetadata()
            	{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericFloat,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null,
				}
			}),
			new ScalarMatPropInfo("[]Texture Impact", "_TextureImpact", 1f, new ScalarPropertyMetadata()
			{
				Name = "[]Texture Impact",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ScalarEditingMetadata()
            	{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericFloat,
					UiRangeMin = 0,
					UiRangeMax = 1,
					UiIncrement = null,
				}
			}),
			new ScalarMatPropInfo("DetailMapBlendingMode", "_DetailMapBlendingMode", 0f, new ScalarPropertyMetadata()
			{
				Name = "DetailMapBlendingMode",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ScalarEditingMetadata()
            	{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericFloat,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null,
				}
			}),
			new ScalarMatPropInfo("[]Detail Impact", "_DetailMapImpact", 0f, new ScalarPropertyMetadata()
			{
				Name = "[]Detail Impact",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ScalarEditingMetadata()
            	{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericFloat,
					UiRangeMin = 0,
					UiRangeMax = 1,
					UiIncrement = null,
				}
			}),
			new ScalarMatPropInfo("[FOLDOUT(Lighting){11}]Light Color Impact", "_LightContribution", 1f, new ScalarPropertyMetadata()
			{
				Name = "[FOLDOUT(Lighting){11}]Light Color Impact",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ScalarEditingMetadata()
            	{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericFloat,
					UiRangeMin = 0,
					UiRangeMax = 1,
					UiIncrement = null,
				}
			}),
			new ScalarMatPropInfo("Receive Shadows", "_ReceiveShadows", 0f, new ScalarPropertyMetadata()
			{
				Name = "Receive Shadows",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ScalarEditingMetadata()
            	{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericFloat,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null,
				}
			}),
			new ScalarMatPropInfo("[_RECEIVE_SHADOWS_OFF]Shadow Occlusion", "_UnityShadowOcclusion", 0f, new ScalarPropertyMetadata()
			{
				Name = "[_RECEIVE_SHADOWS_OFF]Shadow Occlusion",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ScalarEditingMetadata()
            	{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericFloat,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null,
				}
			}),
			new ScalarMatPropInfo("Customize Light", "_OverrideLightAttenuation", 0f, new ScalarPropertyMetadata()
			{
				Name = "Customize Light",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ScalarEditingMetadata()
            	{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericFloat,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null,
				}
			}),
			new ScalarMatPropInfo("Override Baked GI", "_OverrideBakedGi", 0f, new ScalarPropertyMetadata()
			{
				Name = "Override Baked GI",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ScalarEditingMetadata()
            	{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericFloat,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null,
				}
			}),
			new ScalarMatPropInfo("Override Light Direction", "_OverrideLightmapDir", 0f, new ScalarPropertyMetadata()
			{
				Name = "Override Light Direction",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ScalarEditingMetadata()
            	{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericFloat,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null,
				}
			}),
			new ScalarMatPropInfo("[DR_ENABLE_LIGHTMAP_DIR][]Pitch", "_LightmapDirectionPitch", 0f, new ScalarPropertyMetadata()
			{
				Name = "[DR_ENABLE_LIGHTMAP_DIR][]Pitch",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ScalarEditingMetadata()
            	{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericFloat,
					UiRangeMin = 0,
					UiRangeMax = 360,
					UiIncrement = null,
				}
			}),
			new ScalarMatPropInfo("[DR_ENABLE_LIGHTMAP_DIR][]Yaw", "_LightmapDirectionYaw", 0f, new ScalarPropertyMetadata()
			{
				Name = "[DR_ENABLE_LIGHTMAP_DIR][]Yaw",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ScalarEditingMetadata()
            	{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericFloat,
					UiRangeMin = 0,
					UiRangeMax = 360,
					UiIncrement = null,
				}
			}),
			new ScalarMatPropInfo("Base Alpha cutoff", "_Cutoff", 0.5f, new ScalarPropertyMetadata()
			{
				Name = "Base Alpha cutoff",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ScalarEditingMetadata()
            	{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericFloat,
					UiRangeMin = 0,
					UiRangeMax = 1,
					UiIncrement = null,
				}
			}),
			new ScalarMatPropInfo("__surface", "_Surface", 0f, new ScalarPropertyMetadata()
			{
				Name = "__surface",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ScalarEditingMetadata()
            	{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericFloat,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null,
				}
			}),
			new ScalarMatPropInfo("__blend", "_Blend", 0f, new ScalarPropertyMetadata()
			{
				Name = "__blend",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ScalarEditingMetadata()
            	{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericFloat,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null,
				}
			}),
			new ScalarMatPropInfo("__clip", "_AlphaClip", 0f, new ScalarPropertyMetadata()
			{
				Name = "__clip",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ScalarEditingMetadata()
            	{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericFloat,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null,
				}
			}),
			new ScalarMatPropInfo("__src", "_SrcBlend", 1f, new ScalarPropertyMetadata()
			{
				Name = "__src",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ScalarEditingMetadata()
            	{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericFloat,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null,
				}
			}),
			new ScalarMatPropInfo("__dst", "_DstBlend", 0f, new ScalarPropertyMetadata()
			{
				Name = "__dst",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ScalarEditingMetadata()
            	{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericFloat,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null,
				}
			}),
			new ScalarMatPropInfo("__zw", "_ZWrite", 1f, new ScalarPropertyMetadata()
			{
				Name = "__zw",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ScalarEditingMetadata()
            	{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericFloat,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null,
				}
			}),
			new ScalarMatPropInfo("__cull", "_Cull", 2f, new ScalarPropertyMetadata()
			{
				Name = "__cull",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ScalarEditingMetadata()
            	{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericFloat,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null,
				}
			}),
			new ScalarMatPropInfo("Queue offset", "_QueueOffset", 0f, new ScalarPropertyMetadata()
			{
				Name = "Queue offset",
				Category = WellKnownPropertyCategories.Material,
            	Edit = new ScalarEditingMetadata()
            	{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericFloat,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null,
				}
			}),
		};
		
		// A collection initializer with no items, which yields the same empty list as calling the
		// constructor alone.
		BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>()
		{
		};
		// Empty, not null, so iterating it does nothing and needs no null check.
		KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>();
		// Also empty, so this description declares no custom properties, and code iterating the
		// list sees zero items.
		CustomPropAndShaderKeys = new List<CustomMatPropInfo>();
	}
}
