/*
 * Describes one shader to the material system as a fixed table of editable properties: each entry
 * pairs a display name with a shader key, a default value and editor metadata. Colors, textures,
 * UV offsets and scalars are kept in separate lists, one per property kind, and the kinds with no
 * properties get empty lists. The render order is a constant. The identifying key comes from a
 * static name, so it can be read without an instance. There is no mutable state beyond the lists
 * built when an instance is constructed.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Comm.Prop.ScalarProp;
using static Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types;
using Velletra.Holo.HoloComponents;

/// <summary>
/// Holds no fields besides the auto-property lists, so every instance carries an identical but
/// separate copy of the tables, created by the initializers at construction.
/// </summary>
public class Shader_GlassHelmetShaderDescription : IShaderDescription
{
    /// <summary>
    /// Ignores the keyword array and always answers 3000. Enabling or disabling any keyword
    /// therefore never moves this material in the render order, and a null array is never
    /// dereferenced.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords) => 3000;

    /// <summary>
    /// Leaves the given component untouched; there are no older keyword layouts to migrate for this
    /// shader. Because the parameter is never read, passing null does not throw here.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma) { }

    /// <summary>
    /// Static so the name can be looked up without building an instance; Key below returns this
    /// same string, keeping the two from drifting apart.
    /// </summary>
    public static string ShaderGraph_Name => "Shader_GlassHelmet";
    /// <summary>
    /// Identity of this description, identical to ShaderGraph_Name; it is recomputed on each read
    /// but always yields the same literal.
    /// </summary>
    public string Key => ShaderGraph_Name;

    /// <summary>
    /// Every color entry sets AllowHdr false and UsesAlpha true, so editors offer plain-range
    /// colors with an alpha channel. Defaults differ: "Color" starts fully transparent black
    /// (0,0,0,0), while "Color Fresnel" is white with zero alpha. The third entry's display name is
    /// "Color" with a trailing space, so its string is not equal to the second entry's "Color" even
    /// though both look alike on screen.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>()
    {
        new ColorMatPropInfo(
			"Emission Color",
			"_EmissionColor",
			new Color4F(1f, 1f, 1f, 1f),
			new ColorPropertyMetadata() { Name = "Emission Color", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata() { AllowHdr = false,  UsesAlpha = true } } 
		),
        new ColorMatPropInfo(
			"Color",
			"_Color",
			new Color4F(0f, 0f, 0f, 0f),
			new ColorPropertyMetadata() { Name = "Color", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata() { AllowHdr = false,  UsesAlpha = true } } 
		),
        new ColorMatPropInfo(
			"Color ",
			"_ColorCubemap",
			new Color4F(1f, 1f, 1f, 1f),
			new ColorPropertyMetadata() { Name = "Color ", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata() { AllowHdr = false,  UsesAlpha = true } } 
		),
        new ColorMatPropInfo(
			"Color Fresnel",
			"_ColorFresnel1",
			new Color4F(1f, 1f, 1f, 0f),
			new ColorPropertyMetadata() { Name = "Color Fresnel", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata() { AllowHdr = false,  UsesAlpha = true } } 
		),
    };

    /// <summary>
    /// Initialized empty rather than null, so code that walks this list sees zero items instead of
    /// failing.
    /// </summary>
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>()
    {        
    };

    /// <summary>
    /// Both textures start at PropertyId.Empty, meaning no linked content by default. The
    /// TextureContentType usage (Normal versus Cubemap) is what distinguishes which kind of texture
    /// the link editor should accept for each slot.
    /// </summary>
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>()
    {
        new TextureMatPropInfo(
            "Normal Map",
            "_BumpMap",
            PropertyId.Empty,
            new LinkPropertyMetadata()
            {
                Name = "Normal Map",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata()
                {
                    ContentType =  new TextureContentType() { Usage = TextureContentType.TextureType.Normal }
                }
            }
        ),
        new TextureMatPropInfo(
            "Cube Map",
            "_CubeMap",
            PropertyId.Empty,
            new LinkPropertyMetadata()
            {
                Name = "Cube Map",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata()
                {
                    ContentType =  new TextureContentType() { Usage = TextureContentType.TextureType.Cubemap }
                }
            }
        ),
    };

    /// <summary>
    /// Each UV entry shares its shader key with a texture entry ("_BumpMap", "_CubeMap") and points
    /// at that texture through a VectorGeneratorRef. The ref's PropertyId is built by sanitizing
    /// the same literal used as the texture's display name ("Normal Map", "Cube Map"), so the two
    /// entries are tied only by matching text; changing one literal without the other would leave
    /// the reference pointing at a different id. Both are marked Advanced and interpreted as UV
    /// offsets.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>()
    {
		new VectorMatPropInfo(
			"Normal Map_Uvs",
			"_BumpMap",
			new VectorGeneratorRef(new PropertyId("Normal Map".SanitizePropertyPathName())),
			new VectorPropertyMetadata()
			{
				Name = "Normal Map UV Offset",
				Category = WellKnownPropertyCategories.Material,
				Edit = new VectorEditingMetadata()
				{
					Usage = VectorInterpretationEnum.UvOffset
				},
				Advanced = true
			}
		),
        new VectorMatPropInfo(
			"Cube Map_Uvs",
			"_CubeMap",
			new VectorGeneratorRef(new PropertyId("Cube Map".SanitizePropertyPathName())),
			new VectorPropertyMetadata()
			{
				Name = "Cube Map UV Offset",
				Category = WellKnownPropertyCategories.Material,
				Edit = new VectorEditingMetadata()
				{
					Usage = VectorInterpretationEnum.UvOffset
				},
				Advanced = true
			}
		),
    };

    /// <summary>
    /// All scalars are edited as floats with no increment. A null UiRangeMin or UiRangeMax means no
    /// editor bound is supplied for that side; for example Saturation, Scale and Invert have no
    /// bounds at all. Where bounds exist, the default is inside them: Brightness defaults to 1
    /// within 1..8, Intensity to 1 within 1..10, Blur to 0 within 0..8. Values such as
    /// 0.200000002980232 and 0.300000011920929 are the exact double values of the nearest
    /// single-precision floats to 0.2 and 0.3, so they read back as 0.2 and 0.3 once narrowed to
    /// float. Alpha Cutoff's display name carries a trailing space, as written.
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>()
    {
        new ScalarMatPropInfo(
			"Alpha Cutoff ",
			"_AlphaCutoff",
			0.5,
			new ScalarPropertyMetadata
			{
				Name = "Alpha Cutoff ",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
					UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null
				},
			}
		),
        new ScalarMatPropInfo(
			"Saturation",
			"_Saturation",
			0d,
			new ScalarPropertyMetadata
			{
				Name = "Saturation",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
					UiRangeMin = null, UiRangeMax = null, UiIncrement = null
				},
			}
		),
        new ScalarMatPropInfo(
			"Brightness",
			"_Brightness",
			1d,
			new ScalarPropertyMetadata
			{
				Name = "Brightness",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
					UiRangeMin = 1, UiRangeMax = 8, UiIncrement = null
				},
			}
		),
        new ScalarMatPropInfo(
			"Metallic",
			"_Metallic",
			0.200000002980232d,
			new ScalarPropertyMetadata
			{
				Name = "Metallic",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
					UiRangeMin = 0, UiRangeMax = 2, UiIncrement = null
				},
			}
		),
        new ScalarMatPropInfo(
			"Smoothness",
			"_Glossiness",
			0.5d,
			new ScalarPropertyMetadata
			{
				Name = "Smoothness",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
					UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null
				},
			}
		),
        new ScalarMatPropInfo(
			"Scale",
			"_BumpScale",
			0.300000011920929d,
			new ScalarPropertyMetadata
			{
				Name = "Scale",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
					UiRangeMin = null, UiRangeMax = null, UiIncrement = null
				},
			}
		),
        new ScalarMatPropInfo(
			"Refraction",
			"_Refraction",
			1.10000002384186d,
			new ScalarPropertyMetadata
			{
				Name = "Refraction",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
					UiRangeMin = 0, UiRangeMax = 2, UiIncrement = null
				},
			}
		),
        new ScalarMatPropInfo(
			"Intensity",
			"_Intensity",
			1d,
			new ScalarPropertyMetadata
			{
				Name = "Intensity",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
					UiRangeMin = 1, UiRangeMax = 10, UiIncrement = null
				},
			}
		),
        new ScalarMatPropInfo(
			"Reflection Intensity",
			"_ReflectionIntensity",
			1d,
			new ScalarPropertyMetadata
			{
				Name = "Reflection Intensity",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
					UiRangeMin = null, UiRangeMax = null, UiIncrement = null
				},
			}
		),
        new ScalarMatPropInfo(
			"Blur",
			"_BlurReflection",
			0d,
			new ScalarPropertyMetadata
			{
				Name = "Blur",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
					UiRangeMin = 0, UiRangeMax = 8, UiIncrement = null
				},
			}
		),
        new ScalarMatPropInfo(
			"Use Cubemap",
			"_UseCubemap",
			1d,
			new ScalarPropertyMetadata
			{
				Name = "Use Cubemap",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
					UiRangeMin = null, UiRangeMax = null, UiIncrement = null
				},
			}
		),
        new ScalarMatPropInfo(
			"Fresnel Strength",
			"_FresnelStrength",
			0d,
			new ScalarPropertyMetadata
			{
				Name = "Fresnel Strength",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
					UiRangeMin = 0, UiRangeMax = 8, UiIncrement = null
				},
			}
		),
        new ScalarMatPropInfo(
			"Power",
			"_PowerFresnel",
			0.5d,
			new ScalarPropertyMetadata
			{
				Name = "Power",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
					UiRangeMin = null, UiRangeMax = null, UiIncrement = null
				},
			}
		),
        new ScalarMatPropInfo(
			"Opacity",
			"_Opacity",
			1d,
			new ScalarPropertyMetadata
			{
				Name = "Opacity",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
					UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null
				},
			}
		),
        new ScalarMatPropInfo(
			"Falloff Opacity",
			"_FalloffOpacity",
			0d,
			new ScalarPropertyMetadata
			{
				Name = "Falloff Opacity",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
					UiRangeMin = null, UiRangeMax = null, UiIncrement = null
				},
			}
		),
        new ScalarMatPropInfo(
			"Invert",
			"_Invert",
			0d,
			new ScalarPropertyMetadata
			{
				Name = "Invert",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
					UiRangeMin = null, UiRangeMax = null, UiIncrement = null
				},
			}
		),
        new ScalarMatPropInfo(
			"Falloff Intensity",
			"_FalloffOpacityIntensity",
			1d,
			new ScalarPropertyMetadata
			{
				Name = "Falloff Intensity",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
					UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null
				},
			}
		),
        new ScalarMatPropInfo(
			"PowerFalloffOpacity",
			"_PowerFalloffOpacity",
			1d,
			new ScalarPropertyMetadata
			{
				Name = "PowerFalloffOpacity",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
					UiRangeMin = null, UiRangeMax = null, UiIncrement = null
				},
			}
		),
        new ScalarMatPropInfo(
			"Fade",
			"_Fade",
			0d,
			new ScalarPropertyMetadata
			{
				Name = "Fade",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
					UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null
				},
			}
		),
        new ScalarMatPropInfo(
			"Falloff",
			"_FalloffFade",
			0d,
			new ScalarPropertyMetadata
			{
				Name = "Falloff",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
					UiRangeMin = null, UiRangeMax = null, UiIncrement = null
				},
			}
		),
        new ScalarMatPropInfo(
			"InvertFresnelFade",
			"_InvertFresnelFade",
			0d,
			new ScalarPropertyMetadata
			{
				Name = "InvertFresnelFade",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
					UiRangeMin = null, UiRangeMax = null, UiIncrement = null
				},
			}
		),
        new ScalarMatPropInfo(
			"GradientFade",
			"_GradientFade",
			1d,
			new ScalarPropertyMetadata
			{
				Name = "GradientFade",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
					UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null
				},
			}
		),
        new ScalarMatPropInfo(
			"PowerFalloffFade",
			"_PowerFalloffFade",
			1d,
			new ScalarPropertyMetadata
			{
				Name = "PowerFalloffFade",
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata
				{
					ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
					UiRangeMin = null, UiRangeMax = null, UiIncrement = null
				},
			}
		),
    };

    /// <summary>
    /// Empty: this shader exposes no boolean toggles, so any on/off behaviour such as "Use Cubemap"
    /// or "Invert" is carried as a float scalar in the list above instead.
    /// </summary>
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo>()
    {
    };

    /// <summary>
    /// No keyword-driven properties are declared, which is consistent with CalculateRenderOrder not
    /// looking at keywords at all.
    /// </summary>
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo>()
    {
    };

    /// <summary>
    /// Empty custom list; every property of this shader fits one of the typed lists above.
    /// </summary>
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo>()
    {
    };
}
