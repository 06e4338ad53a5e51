/*
 * Describes one shader graph to the material system as a fixed set of typed property descriptors.
 * The class answers to the IShaderDescription members: a constant key taken from the static shader
 * graph name, a render order that ignores its keyword input, and an upgrade hook that leaves the
 * asset alone. The constructor does the real work, filling eight lists, one per property kind,
 * with descriptors that each pair a display name, a shader key, a default value and editor
 * metadata. Nothing changes after construction, so every instance describes the same shader with
 * the same defaults, and callers can read any list straight away.
 */
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;
using System.Collections.Generic;

/// <summary>
/// Each descriptor's first string matches the Name in its metadata, and the second is the same text
/// with spaces, '&amp;', '-' and parentheses turned into underscores. A run of these characters
/// becomes a single underscore and a trailing one is dropped, as in "MainColor (1)" → "MainColor_1"
/// and "Custom Noise Int - X" → "Custom_Noise_Int_X". Keep the two in step when renaming an entry.
/// </summary>
public class SG_Main_Mask_Noise_Fresnel_Dissolve_PoisitionOffetShaderDescription : IShaderDescription
{
	/// <summary>
	/// The result never depends on currKeywords. The argument is not read, so a null, empty or
	/// populated array all yield the same value.
	/// </summary>
	public int CalculateRenderOrder(string[] currKeywords)
	{
		// Fixed value shared by every keyword combination. Changing it changes the order for all
		// materials using this description at once.
		return 3000;
	}

	/// <summary>
	/// The body is empty, so the component passed in is neither read nor modified, and calling this
	/// has no effect for this shader.
	/// </summary>
	public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
	{
	}

	/// <summary>
	/// Static and computed on each access from a verbatim literal. It can be read without an
	/// instance, and every access yields the same text.
	/// </summary>
	public static string ShaderGraph_Name => @"Shader Graphs/SG_Main_Mask_Noise_Fresnel_Dissolve_PoisitionOffet";
	/// <summary>
	/// Forwards to the static name, so all instances report one identical key. If ShaderGraph_Name
	/// changes, the key changes with it.
	/// </summary>
	public string Key => ShaderGraph_Name;

	/// <summary>
	/// Set once in the constructor. Like the lists below, the property is get-only, so the list
	/// reference cannot be replaced afterwards, but the list's contents can still be changed by
	/// anyone holding it.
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
    /// Builds every list eagerly in a fixed order: colors, vectors, textures, UVs, scalars,
    /// booleans, keywords and custom properties. All of them exist once the constructor returns.
    /// Every descriptor is placed in WellKnownPropertyCategories.Material, and entries appear in
    /// each list in the order written here.
    /// </summary>
    public SG_Main_Mask_Noise_Fresnel_Dissolve_PoisitionOffetShaderDescription()
    {
		// Three colors, all defaulting to opaque white (1,1,1,1). Each enables both HDR and alpha
		// editing, so an editor can offer values above 1 and an alpha channel for any of them.
		ColorPropAndShaderKeys = new List<ColorMatPropInfo>() {
			new ColorMatPropInfo("MainColor", "MainColor", new Color4F(1, 1, 1, 1), new ColorPropertyMetadata
			{
				Name = "MainColor",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ColorEditingMetadata
				{
					AllowHdr = true,
					UsesAlpha = true
				}
			}),
			new ColorMatPropInfo("MainColor (1)", "MainColor_1", new Color4F(1, 1, 1, 1), new ColorPropertyMetadata
			{
				Name = "MainColor (1)",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ColorEditingMetadata
				{
					AllowHdr = true,
					UsesAlpha = true
				}
			}),
			new ColorMatPropInfo("FresnelColor", "FresnelColor", new Color4F(1, 1, 1, 1), new ColorPropertyMetadata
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
		// Five four-component vectors, all edited as RawVec4, so no component gets special
		// interpretation in the editor. "Refine" defaults to (1,1,1,0), and the four Tiling&Offset
		// entries default to (1,1,0,0).
		VectorPropAndShaderKeys = new List<VectorMatPropInfo>() {
			new VectorMatPropInfo("Refine", "Refine", new Float4(1, 1, 1, 0), new VectorPropertyMetadata
			{
				Name = "Refine",
				Category = WellKnownPropertyCategories.Material,
				Edit = new VectorEditingMetadata
				{
					Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.RawVec4
				}
			}),
			new VectorMatPropInfo("MainTexTiling&Offset", "MainTexTiling_Offset", new Float4(1, 1, 0, 0), new VectorPropertyMetadata
			{
				Name = "MainTexTiling&Offset",
				Category = WellKnownPropertyCategories.Material,
				Edit = new VectorEditingMetadata
				{
					Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.RawVec4
				}
			}),
			new VectorMatPropInfo("Mask Tiling&Offset", "Mask_Tiling_Offset", new Float4(1, 1, 0, 0), new VectorPropertyMetadata
			{
				Name = "Mask Tiling&Offset",
				Category = WellKnownPropertyCategories.Material,
				Edit = new VectorEditingMetadata
				{
					Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.RawVec4
				}
			}),
			new VectorMatPropInfo("Noise Tiling&Offset", "Noise_Tiling_Offset", new Float4(1, 1, 0, 0), new VectorPropertyMetadata
			{
				Name = "Noise Tiling&Offset",
				Category = WellKnownPropertyCategories.Material,
				Edit = new VectorEditingMetadata
				{
					Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.RawVec4
				}
			}),
			new VectorMatPropInfo("Dissolve Tiling&Offset", "Dissolve_Tiling_Offset", new Float4(1, 1, 0, 0), new VectorPropertyMetadata
			{
				Name = "Dissolve Tiling&Offset",
				Category = WellKnownPropertyCategories.Material,
				Edit = new VectorEditingMetadata
				{
					Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.RawVec4
				}
			}),
		};
		// Seven texture links, each restricted to a Texture2D content type and each starting at
		// PropertyId.Empty. After MainTex, MaskTex, NoiseTex and DissolveTex, the list also
		// carries unity_Lightmaps, unity_LightmapsInd and unity_ShadowMasks, which are declared
		// exactly like the material textures.
		TexturePropAndShaderKeys = new List<TextureMatPropInfo>() {
			new TextureMatPropInfo("MainTex", "MainTex", PropertyId.Empty, new LinkPropertyMetadata
			{
				Name = "MainTex",
				Category = WellKnownPropertyCategories.Material,
				Edit = new LinkEditingMetadata
				{
					ContentType = new TextureContentType
					{
						Usage = TextureContentType.TextureType.Texture2D
					}
				}
			}),
			new TextureMatPropInfo("MaskTex", "MaskTex", PropertyId.Empty, new LinkPropertyMetadata
			{
				Name = "MaskTex",
				Category = WellKnownPropertyCategories.Material,
				Edit = new LinkEditingMetadata
				{
					ContentType = new TextureContentType
					{
						Usage = TextureContentType.TextureType.Texture2D
					}
				}
			}),
			new TextureMatPropInfo("NoiseTex", "NoiseTex", PropertyId.Empty, new LinkPropertyMetadata
			{
				Name = "NoiseTex",
				Category = WellKnownPropertyCategories.Material,
				Edit = new LinkEditingMetadata
				{
					ContentType = new TextureContentType
					{
						Usage = TextureContentType.TextureType.Texture2D
					}
				}
			}),
			new TextureMatPropInfo("DissolveTex", "DissolveTex", PropertyId.Empty, new LinkPropertyMetadata
			{
				Name = "DissolveTex",
				Category = WellKnownPropertyCategories.Material,
				Edit = new LinkEditingMetadata
				{
					ContentType = new TextureContentType
					{
						Usage = TextureContentType.TextureType.Texture2D
					}
				}
			}),
			new TextureMatPropInfo("unity_Lightmaps", "unity_Lightmaps", PropertyId.Empty, new LinkPropertyMetadata
			{
				Name = "unity_Lightmaps",
				Category = WellKnownPropertyCategories.Material,
				Edit = new LinkEditingMetadata
				{
					ContentType = new TextureContentType
					{
						Usage = TextureContentType.TextureType.Texture2D
					}
				}
			}),
			new TextureMatPropInfo("unity_LightmapsInd", "unity_LightmapsInd", PropertyId.Empty, new LinkPropertyMetadata
			{
				Name = "unity_LightmapsInd",
				Category = WellKnownPropertyCategories.Material,
				Edit = new LinkEditingMetadata
				{
					ContentType = new TextureContentType
					{
						Usage = TextureContentType.TextureType.Texture2D
					}
				}
			}),
			new TextureMatPropInfo("unity_ShadowMasks", "unity_ShadowMasks", PropertyId.Empty, new LinkPropertyMetadata
			{
				Name = "unity_ShadowMasks",
				Category = WellKnownPropertyCategories.Material,
				Edit = new LinkEditingMetadata
				{
					ContentType = new TextureContentType
					{
						Usage = TextureContentType.TextureType.Texture2D
					}
				}
			}),
		};
		// Initialised empty rather than left null, so code that enumerates UV descriptors sees
		// zero entries instead of hitting a null reference.
		UvPropAndShaderKeys = new List<VectorMatPropInfo>() {

		};
		// Twenty scalars, all using Raw interpretation with UiIncrement left null. Every default
		// is zero except Opacity, which starts at 1. Only five entries set a UI range: the four
		// rotation scalars use 0 to 360, and DissolveInt uses 0 to 1. Every other scalar leaves
		// both bounds null.
		ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>() {
			new ScalarMatPropInfo("MainTexRotate", "MainTexRotate", 0L, new ScalarPropertyMetadata
			{
				Name = "MainTexRotate",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
					UiRangeMin = 0,
					UiRangeMax = 360,
					UiIncrement = null
				}
			}),
			new ScalarMatPropInfo("U Speed", "U_Speed", 0L, new ScalarPropertyMetadata
			{
				Name = "U Speed",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null
				}
			}),
			new ScalarMatPropInfo("V Speed", "V_Speed", 0L, new ScalarPropertyMetadata
			{
				Name = "V Speed",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null
				}
			}),
			new ScalarMatPropInfo("MaskTexRotate", "MaskTexRotate", 0L, new ScalarPropertyMetadata
			{
				Name = "MaskTexRotate",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
					UiRangeMin = 0,
					UiRangeMax = 360,
					UiIncrement = null
				}
			}),
			new ScalarMatPropInfo("Mask U Speed", "Mask_U_Speed", 0L, new ScalarPropertyMetadata
			{
				Name = "Mask U Speed",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null
				}
			}),
			new ScalarMatPropInfo("Mask V Speed", "Mask_V_Speed", 0L, new ScalarPropertyMetadata
			{
				Name = "Mask V Speed",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null
				}
			}),
			new ScalarMatPropInfo("Noise Int", "Noise_Int", 0L, new ScalarPropertyMetadata
			{
				Name = "Noise Int",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null
				}
			}),
			new ScalarMatPropInfo("Noise TexRotate", "Noise_TexRotate", 0L, new ScalarPropertyMetadata
			{
				Name = "Noise TexRotate",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
					UiRangeMin = 0,
					UiRangeMax = 360,
					UiIncrement = null
				}
			}),
			new ScalarMatPropInfo("Noise U Speed", "Noise_U_Speed", 0L, new ScalarPropertyMetadata
			{
				Name = "Noise U Speed",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null
				}
			}),
			new ScalarMatPropInfo("Noise V Speed", "Noise_V_Speed", 0L, new ScalarPropertyMetadata
			{
				Name = "Noise V Speed",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null
				}
			}),
			new ScalarMatPropInfo("Dissolve TexRotate", "Dissolve_TexRotate", 0L, new ScalarPropertyMetadata
			{
				Name = "Dissolve TexRotate",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
					UiRangeMin = 0,
					UiRangeMax = 360,
					UiIncrement = null
				}
			}),
			new ScalarMatPropInfo("Dissolve U Speed", "Dissolve_U_Speed", 0L, new ScalarPropertyMetadata
			{
				Name = "Dissolve U Speed",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null
				}
			}),
			new ScalarMatPropInfo("Dissolve V Speed", "Dissolve_V_Speed", 0L, new ScalarPropertyMetadata
			{
				Name = "Dissolve V Speed",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null
				}
			}),
			new ScalarMatPropInfo("DissolveInt", "DissolveInt", 0L, new ScalarPropertyMetadata
			{
				Name = "DissolveInt",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
					UiRangeMin = 0,
					UiRangeMax = 1,
					UiIncrement = null
				}
			}),
			new ScalarMatPropInfo("FresnelPower", "FresnelPower", 0L, new ScalarPropertyMetadata
			{
				Name = "FresnelPower",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null
				}
			}),
			new ScalarMatPropInfo("FresnelInt", "FresnelInt", 0L, new ScalarPropertyMetadata
			{
				Name = "FresnelInt",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null
				}
			}),
			new ScalarMatPropInfo("OffsetSpeed", "OffsetSpeed", 0L, new ScalarPropertyMetadata
			{
				Name = "OffsetSpeed",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null
				}
			}),
			new ScalarMatPropInfo("OffsetInt", "OffsetInt", 0L, new ScalarPropertyMetadata
			{
				Name = "OffsetInt",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null
				}
			}),
			new ScalarMatPropInfo("OffsetTiling", "OffsetTiling", 0L, new ScalarPropertyMetadata
			{
				Name = "OffsetTiling",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null
				}
			}),
			new ScalarMatPropInfo("Opacity", "Opacity", 1, new ScalarPropertyMetadata
			{
				Name = "Opacity",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Raw,
					UiRangeMin = null,
					UiRangeMax = null,
					UiIncrement = null,
				}
			}),
		};
		// Fifteen booleans with empty editing metadata. Only three default to true: MainTexAlpha,
		// Mask U Clamp and Mask V Clamp. The other twelve start false, so a fresh material begins
		// with only those three toggles on.
		BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>() {
			new BooleanMatPropInfo("MainTexAlpha", "MainTexAlpha", true, new BooleanPropertyMetadata
			{
				Name = "MainTexAlpha",
				Category = WellKnownPropertyCategories.Material,
				Edit = new BooleanEditingMetadata { }
			}),
			new BooleanMatPropInfo("Use R Channel", "Use_R_Channel", false, new BooleanPropertyMetadata
			{
				Name = "Use R Channel",
				Category = WellKnownPropertyCategories.Material,
				Edit = new BooleanEditingMetadata { }
			}),
			new BooleanMatPropInfo("U Clamp", "U_Clamp", false, new BooleanPropertyMetadata
			{
				Name = "U Clamp",
				Category = WellKnownPropertyCategories.Material,
				Edit = new BooleanEditingMetadata { }
			}),
			new BooleanMatPropInfo("V Clamp", "V_Clamp", false, new BooleanPropertyMetadata
			{
				Name = "V Clamp",
				Category = WellKnownPropertyCategories.Material,
				Edit = new BooleanEditingMetadata { }
			}),
			new BooleanMatPropInfo("Custom UV-XY", "Custom_UV_XY", false, new BooleanPropertyMetadata
			{
				Name = "Custom UV-XY",
				Category = WellKnownPropertyCategories.Material,
				Edit = new BooleanEditingMetadata { }
			}),
			new BooleanMatPropInfo("Mask Use R Channel", "Mask_Use_R_Channel", false, new BooleanPropertyMetadata
			{
				Name = "Mask Use R Channel",
				Category = WellKnownPropertyCategories.Material,
				Edit = new BooleanEditingMetadata { }
			}),
			new BooleanMatPropInfo("Mask U Clamp", "Mask_U_Clamp", true, new BooleanPropertyMetadata
			{
				Name = "Mask U Clamp",
				Category = WellKnownPropertyCategories.Material,
				Edit = new BooleanEditingMetadata { }
			}),
			new BooleanMatPropInfo("Mask V Clamp", "Mask_V_Clamp", true, new BooleanPropertyMetadata
			{
				Name = "Mask V Clamp",
				Category = WellKnownPropertyCategories.Material,
				Edit = new BooleanEditingMetadata { }
			}),
			new BooleanMatPropInfo("Custom Mask UV-ZW", "Custom_Mask_UV_ZW", false, new BooleanPropertyMetadata
			{
				Name = "Custom Mask UV-ZW",
				Category = WellKnownPropertyCategories.Material,
				Edit = new BooleanEditingMetadata { }
			}),
			new BooleanMatPropInfo("Custom Noise Int - X", "Custom_Noise_Int_X", false, new BooleanPropertyMetadata
			{
				Name = "Custom Noise Int - X",
				Category = WellKnownPropertyCategories.Material,
				Edit = new BooleanEditingMetadata { }
			}),
			new BooleanMatPropInfo("Noise affect MainTex", "Noise_affect_MainTex", false, new BooleanPropertyMetadata
			{
				Name = "Noise affect MainTex",
				Category = WellKnownPropertyCategories.Material,
				Edit = new BooleanEditingMetadata { }
			}),
			new BooleanMatPropInfo("Noise affect Mask", "Noise_affect_Mask", false, new BooleanPropertyMetadata
			{
				Name = "Noise affect Mask",
				Category = WellKnownPropertyCategories.Material,
				Edit = new BooleanEditingMetadata { }
			}),
			new BooleanMatPropInfo("Noise affect Dis", "Noise_affect_Dis", false, new BooleanPropertyMetadata
			{
				Name = "Noise affect Dis",
				Category = WellKnownPropertyCategories.Material,
				Edit = new BooleanEditingMetadata { }
			}),
			new BooleanMatPropInfo("SoftDissolve", "SoftDissolve", false, new BooleanPropertyMetadata
			{
				Name = "SoftDissolve",
				Category = WellKnownPropertyCategories.Material,
				Edit = new BooleanEditingMetadata { }
			}),
			new BooleanMatPropInfo("CustomDissolve Int - Y", "CustomDissolve_Int_Y", false, new BooleanPropertyMetadata
			{
				Name = "CustomDissolve Int - Y",
				Category = WellKnownPropertyCategories.Material,
				Edit = new BooleanEditingMetadata { }
			}),
		};
		// Empty list, so this description declares no keyword-driven properties. This fits the
		// render-order method never consulting keywords.
		KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>() {

		};
		// Empty list, so no custom property kinds are declared. Enumerating it yields nothing and
		// does not throw.
		CustomPropAndShaderKeys = new List<CustomMatPropInfo>() {

		};
    }
}
