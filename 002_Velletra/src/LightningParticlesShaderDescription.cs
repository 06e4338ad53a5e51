/// <summary>
/// GENERATED CODE
/// Describe a shader as loaded by Unity
/// </summary>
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
/// Implements IShaderDescription as a fixed table for the "Shader Graphs/LightningParticles" graph.
/// Every property list is built once in the constructor, and the methods take no decisions from
/// material state.
/// </summary>
public class LightningParticlesShaderDescription : IShaderDescription {
	/// <summary>
	/// Returns 3000 whatever keywords are passed, because currKeywords is never read. A null or
	/// empty array gives the same result.
	/// </summary>
	public int CalculateRenderOrder (string [ ] currKeywords) {
		return 3000;
	}

	/// <summary>
	/// The body is empty, so no keyword migration happens and gma is left unchanged.
	/// </summary>
	public void UpgradeOldShaderKeywords (GenericMaterialAssetHoloStreamComponent gma) {
	}

	/// <summary>
	/// Being static, it can be read without an instance. Key returns the same string, so lookups by
	/// Key match on this graph name.
	/// </summary>
	public static string ShaderGraph_Name => "Shader Graphs/LightningParticles";
	public string Key => ShaderGraph_Name;

	/// <summary>
	/// These are get-only properties, so each list reference is fixed once the constructor assigns
	/// it. Callers holding a list can still add to or remove from it.
	/// </summary>
	public List<ColorMatPropInfo>    ColorPropAndShaderKeys    { get; }
	public List<VectorMatPropInfo>   VectorPropAndShaderKeys   { get; }
	public List<TextureMatPropInfo>  TexturePropAndShaderKeys  { get; }
	public List<VectorMatPropInfo>   UvPropAndShaderKeys       { get; }
	public List<ScalarMatPropInfo>   ScalarPropAndShaderKeys   { get; }
	public List<BooleanMatPropInfo>  BooleanPropAndShaderKeys  { get; }
	public List<KeywordMatPropInfo>  KeywordPropAndShaderKeys  { get; }
	public List<CustomMatPropInfo>   CustomPropAndShaderKeys   { get; }

	public LightningParticlesShaderDescription() {
		// Each entry pairs an editor display name ("Tint") with the shader property name
		// ("_Tint"). The default value is Color4F(1, 0, 0, 0), and the editor allows both HDR
		// values and alpha.
		ColorPropAndShaderKeys = new List<ColorMatPropInfo> {
			new ColorMatPropInfo ("Tint", "_Tint", new Color4F (1, 0, 0, 0),
				new ColorPropertyMetadata {
					Name     = "Tint",
					Category = WellKnownPropertyCategories.Material,
					Edit     = new ColorEditingMetadata {
						AllowHdr = true,
						UsesAlpha = true,
					}
				}
			),
		};

		// The unused categories get empty lists rather than null, so iterating them simply yields
		// nothing.
		VectorPropAndShaderKeys = new List<VectorMatPropInfo> {
		};

		// Both textures start with PropertyId.Empty as their link and are tagged with Albedo usage
		// in the editor metadata.
		TexturePropAndShaderKeys = new List<TextureMatPropInfo> {
			new TextureMatPropInfo ("Main Tex", "_Main_Tex", PropertyId.Empty,
				new LinkPropertyMetadata {
					Name     = "Main Tex",
					Category = WellKnownPropertyCategories.Material,
					Edit     = new LinkEditingMetadata {
						ContentType = new TextureContentType {
							Usage = TextureContentType.TextureType.Albedo
						}
					}
				}
			),
			new TextureMatPropInfo ("Gradient", "_Gradient", PropertyId.Empty,
				new LinkPropertyMetadata {
					Name     = "Gradient",
					Category = WellKnownPropertyCategories.Material,
					Edit     = new LinkEditingMetadata {
						ContentType = new TextureContentType {
							Usage = TextureContentType.TextureType.Albedo
						}
					}
				}
			),
		};

		UvPropAndShaderKeys = new List<VectorMatPropInfo> {
		};

		// The defaults are Speed 1, Stretch 1 and Offset 0, all inside the shared UI range of -2
		// to 2. UiIncrement is null for each of them.
		ScalarPropAndShaderKeys = new List<ScalarMatPropInfo> {
			new ScalarMatPropInfo ("Speed", "_Speed", 1,
				new ScalarPropertyMetadata {
					Name     = "Speed",
					Category = WellKnownPropertyCategories.Material,
					Edit     = new ScalarEditingMetadata {
						ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
						UiRangeMin = -2,
						UiRangeMax = 2,
						UiIncrement = null
					}
				}
			),
			new ScalarMatPropInfo ("Stretch", "_Stretch", 1,
				new ScalarPropertyMetadata {
					Name     = "Stretch",
					Category = WellKnownPropertyCategories.Material,
					Edit     = new ScalarEditingMetadata {
						ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
						UiRangeMin = -2,
						UiRangeMax = 2,
						UiIncrement = null
					}
				}
			),
			new ScalarMatPropInfo ("Offset", "_Offset", 0,
				new ScalarPropertyMetadata {
					Name     = "Offset",
					Category = WellKnownPropertyCategories.Material,
					Edit     = new ScalarEditingMetadata {
						ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
						UiRangeMin = -2,
						UiRangeMax = 2,
						UiIncrement = null
					}
				}
			),
		};

		BooleanPropAndShaderKeys = new List<BooleanMatPropInfo> {
		};


		KeywordPropAndShaderKeys = new List<KeywordMatPropInfo> {
		};

		CustomPropAndShaderKeys = new List<CustomMatPropInfo> {
		};
	}
}
