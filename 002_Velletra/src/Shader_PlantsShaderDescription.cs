/*
 * Describes the material properties of the "Shader_Plants" shader graph for the IShaderDescription
 * contract: a fixed key, a constant render order, and typed lists that pair each editor-facing
 * property name with a shader property key, a default value and editing metadata. All state is
 * built once per instance in property initializers and never changes afterwards inside the class.
 * The four texture entries and the four UV entries are linked by shader key, and three of the UV
 * entries point to the fourth by its name. The vector, boolean, keyword and custom lists are
 * empty, and keyword upgrading does nothing.
 */
using System.Collections.Generic;

using GmaHoloComponent = Velletra.Holo.HoloComponents.GenericMaterialAssetHoloStreamComponent;
using VectorInterpretationEnum = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum;

using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;



/// <summary>
/// Holds no state other than the initialized lists, so callers can read any list at any time
/// without calling anything else first; each instance builds its own list objects.
/// </summary>
public class Shader_PlantsShaderDescription : IShaderDescription
{
    /// <summary>
    /// Ignores the keyword array entirely, so the result is 2000 for null, empty or any set of
    /// keywords.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords) => 2000;
    /// <summary>
    /// An empty body, so the GenericMaterialAssetHoloStreamComponent passed in is left unchanged
    /// whatever keywords it carries.
    /// </summary>
    public void UpgradeOldShaderKeywords(GmaHoloComponent gma) { }


    /// <summary>
    /// Static so the name can be read without an instance; Key returns the same string, so every
    /// instance of this description reports one identical key.
    /// </summary>
    public static string ShaderGraph_Name => "Shader_Plants";

    /// <summary>
    /// Forwards to ShaderGraph_Name rather than keeping its own copy, so changing that one string
    /// changes the key everywhere.
    /// </summary>
    public string Key => ShaderGraph_Name;

    /// <summary>
    /// Both colors are marked with AllowHdr false and UsesAlpha true, so the editor offers an alpha
    /// channel but no HDR range. "Emission Color" defaults to opaque white (1,1,1,1). "Color_Set"
    /// defaults to white with alpha 0, so anything read from its alpha starts at zero.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>()
    {
        new ColorMatPropInfo("Emission Color", "_EmissionColor", new Color4F(1f, 1f, 1f, 1f),
        new ColorPropertyMetadata() { Name = "Emission Color", Category = WellKnownPropertyCategories.Material,
            Edit = new ColorEditingMetadata() { AllowHdr = false, UsesAlpha = true }
        }),

        new ColorMatPropInfo("Color_Set", "_Color_Set", new Color4F(1f, 1f, 1f, 0f),
        new ColorPropertyMetadata() { Name = "Color_Set", Category = WellKnownPropertyCategories.Material,
            Edit = new ColorEditingMetadata() { AllowHdr = false, UsesAlpha = true }
        }),

    };

    /// <summary>
    /// Left empty; the only vector entries this shader exposes live in UvPropAndShaderKeys instead.
    /// </summary>
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>()
    {
    };

    /// <summary>
    /// Every texture starts with no link (PropertyId.Empty). The Usage value marks BaseColor as a
    /// color texture, Normal as a normal map and Roughness as a mask. The "_texcoord" entry has an
    /// empty display name and color usage; its shader key is the one the shared "_Uvs" UV entry
    /// below targets, and the other three keys match the per-texture UV entries one for one.
    /// </summary>
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>()
    {
        new TextureMatPropInfo(null, "BaseColor", "_BaseColor", PropertyId.Empty,
        new LinkPropertyMetadata() { Name = "BaseColor", Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata() {  ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Color } }
        }),
        new TextureMatPropInfo(null, "Normal", "_Normal", PropertyId.Empty,
        new LinkPropertyMetadata() { Name = "Normal", Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata() {  ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Normal } }
        }),
        new TextureMatPropInfo(null, "Roughness", "_Roughness", PropertyId.Empty,
        new LinkPropertyMetadata() { Name = "Roughness", Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata() {  ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Mask } }
        }),

        new TextureMatPropInfo(null, "", "_texcoord", PropertyId.Empty,
        new LinkPropertyMetadata() { Name = "", Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata() {  ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Color } }
        }),
    };

    /// <summary>
    /// Each entry's third argument equals the shader key of one texture above, which ties the UV
    /// offset to that texture. The first three entries do not hold a rectangle of their own; their
    /// default is a VectorGeneratorRef to the property id built from the sanitized name "_Uvs".
    /// That id names the fourth entry, so the three follow it unless edited, and renaming "_Uvs" in
    /// one place without the others leaves the references pointing at a name no entry has. These
    /// three are flagged Advanced, while the shared entry is not. The fourth entry holds the only
    /// concrete default, Float4.BasicRect. Its display name " UV Offset" follows the same
    /// "&lt;texture name&gt; UV Offset" pattern as the other entries, with the empty name of the
    /// "_texcoord" texture.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>()
    {
        new VectorMatPropInfo(null, "BaseColor_Uvs", "_BaseColor", new VectorGeneratorRef(new PropertyId(PropertyId.SanitizePropertyPathName("_Uvs"))),
            new VectorPropertyMetadata() { Name = "BaseColor UV Offset", Category = WellKnownPropertyCategories.Material,
                Edit = new VectorEditingMetadata() { Usage = VectorInterpretationEnum.TilloffsetRect },
                Advanced = true }),
        new VectorMatPropInfo(null, "Normal_Uvs", "_Normal", new VectorGeneratorRef(new PropertyId(PropertyId.SanitizePropertyPathName("_Uvs"))),
            new VectorPropertyMetadata() { Name = "Normal UV Offset", Category = WellKnownPropertyCategories.Material,
                Edit = new VectorEditingMetadata() { Usage = VectorInterpretationEnum.TilloffsetRect },
                Advanced = true }),

        new VectorMatPropInfo(null, "Roughness_Uvs", "_Roughness", new VectorGeneratorRef(new PropertyId(PropertyId.SanitizePropertyPathName("_Uvs"))),
            new VectorPropertyMetadata() { Name = "Roughness UV Offset", Category = WellKnownPropertyCategories.Material,
                Edit = new VectorEditingMetadata() { Usage = VectorInterpretationEnum.TilloffsetRect },
                Advanced = true }),

        new VectorMatPropInfo(null, "_Uvs", "_texcoord", Float4.BasicRect,
            new VectorPropertyMetadata() { Name = " UV Offset", Category = WellKnownPropertyCategories.Material,
                Edit = new VectorEditingMetadata() { Usage = VectorInterpretationEnum.TilloffsetRect },
                Advanced = false }),

    };

    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>()
    {
        new ScalarMatPropInfo(null, "Alpha Cutoff ", "_AlphaCutoff", 0.5d,
            new ScalarPropertyMetadata() { Name = "Alpha Cutoff ", Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = default }
        }),


            new ScalarMatPropInfo(null, "UV_Tilling_ColorNoise", "_UV_Tilling_ColorNoise", 1.0d,
            new ScalarPropertyMetadata() { Name = "UV_Tilling_ColorNoise", Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = default, UiRangeMax = default, UiIncrement = default }
        }),


            new ScalarMatPropInfo(null, "ColorNoise_Scale", "_ColorNoise_Scale", 800.0d,
            new ScalarPropertyMetadata() { Name = "ColorNoise_Scale", Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = default, UiRangeMax = default, UiIncrement = default }
        }),


            new ScalarMatPropInfo(null, "ColorNoise_Intensity", "_ColorNoise_Intensity", 1.0d,
            new ScalarPropertyMetadata() { Name = "ColorNoise_Intensity", Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = default, UiRangeMax = default, UiIncrement = default }
        }),


            new ScalarMatPropInfo(null, "ColorNoise_HardEdge", "_ColorNoise_HardEdge", 1.0d,
            new ScalarPropertyMetadata() { Name = "ColorNoise_HardEdge", Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = default, UiRangeMax = default, UiIncrement = default }
        }),

        new ScalarMatPropInfo(null, "Color_Var", "_Color_Var", 0.800000011920929d,
            new ScalarPropertyMetadata() { Name = "Color_Var", Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = default, UiRangeMax = default, UiIncrement = default }
        }),


            new ScalarMatPropInfo(null, "Roughness_Intensity", "_Roughness_Intensity", 1.0d,
            new ScalarPropertyMetadata() { Name = "Roughness_Intensity", Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = default }
        }),


            new ScalarMatPropInfo(null, "Fresnel_Scale", "_Fresnel_Scale", 1.0d,
            new ScalarPropertyMetadata() { Name = "Fresnel_Scale", Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = default, UiRangeMax = default, UiIncrement = default }
        }),


            new ScalarMatPropInfo(null, "Fresnel_HardEdge", "_Fresnel_HardEdge", 1.0d,
            new ScalarPropertyMetadata() { Name = "Fresnel_HardEdge", Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = default, UiRangeMax = default, UiIncrement = default }
        }),


            new ScalarMatPropInfo(null, "Fresnel_ColorIntensity", "_Fresnel_ColorIntensity", 1.0d,
            new ScalarPropertyMetadata() { Name = "Fresnel_ColorIntensity", Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = default, UiRangeMax = default, UiIncrement = default }
        }),

        new ScalarMatPropInfo(null, "Mask_Intensity", "_Mask_Intensity", 2.0d,
            new ScalarPropertyMetadata() { Name = "Mask_Intensity", Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = default, UiRangeMax = default, UiIncrement = default }
        }),


            new ScalarMatPropInfo(null, "Mask_HardEdge", "_Mask_HardEdge", 5.0d,
            new ScalarPropertyMetadata() { Name = "Mask_HardEdge", Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = default, UiRangeMax = default, UiIncrement = default }
        }),


            new ScalarMatPropInfo(null, "Mask_Offset", "_Mask_Offset", 0.0d,
            new ScalarPropertyMetadata() { Name = "Mask_Offset", Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = default, UiRangeMax = default, UiIncrement = default }
        }),


            new ScalarMatPropInfo(null, "Bottom_ColorIntensity", "_Bottom_ColorIntensity", 1.0d,
            new ScalarPropertyMetadata() { Name = "Bottom_ColorIntensity", Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = default, UiRangeMax = default, UiIncrement = default }
        }),


            new ScalarMatPropInfo(null, "Preview_Mask", "_Preview_Mask", 0.0d,
            new ScalarPropertyMetadata() { Name = "Preview_Mask", Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = default, UiRangeMax = default, UiIncrement = default }
        }),


            new ScalarMatPropInfo(null, "Preview_Mask_Fresnel-Mask", "_Preview_Mask_FresnelMask", 0.0d,
            new ScalarPropertyMetadata() { Name = "Preview_Mask_Fresnel-Mask", Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = default, UiRangeMax = default, UiIncrement = default }
        }),

        new ScalarMatPropInfo(null, "Transmission Shadow", "_TransmissionShadow", 0.5d,
            new ScalarPropertyMetadata() { Name = "Transmission Shadow", Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = default }
        }),


            new ScalarMatPropInfo(null, "Strength", "_TransStrength", 1.0d,
            new ScalarPropertyMetadata() { Name = "Strength", Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = 0, UiRangeMax = 50, UiIncrement = default }
        }),


            new ScalarMatPropInfo(null, "Normal Distortion", "_TransNormal", 0.5d,
            new ScalarPropertyMetadata() { Name = "Normal Distortion", Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = default }
        }),


            new ScalarMatPropInfo(null, "Scattering", "_TransScattering", 2.0d,
            new ScalarPropertyMetadata() { Name = "Scattering", Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = 1, UiRangeMax = 50, UiIncrement = default }
        }),


            new ScalarMatPropInfo(null, "Direct", "_TransDirect", 0.899999976158142d,
            new ScalarPropertyMetadata() { Name = "Direct", Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = default }
        }),


            new ScalarMatPropInfo(null, "Ambient", "_TransAmbient", 0.100000001490116d,
            new ScalarPropertyMetadata() { Name = "Ambient", Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = default }
        }),


            new ScalarMatPropInfo(null, "Shadow", "_TransShadow", 0.5d,
            new ScalarPropertyMetadata() { Name = "Shadow", Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = default }
        }),


            new ScalarMatPropInfo(null, "Specular Highlights", "_SpecularHighlights", 1.0d,
            new ScalarPropertyMetadata() { Name = "Specular Highlights", Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = default, UiRangeMax = default, UiIncrement = default }
        }),


            new ScalarMatPropInfo(null, "Environment Reflections", "_EnvironmentReflections", 1.0d,
            new ScalarPropertyMetadata() { Name = "Environment Reflections", Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = default, UiRangeMax = default, UiIncrement = default }
        }),


            new ScalarMatPropInfo(null, "Receive Shadows", "_ReceiveShadows", 1.0d,
            new ScalarPropertyMetadata() { Name = "Receive Shadows", Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = default, UiRangeMax = default, UiIncrement = default }
        }),

    };

    /// <summary>
    /// Empty, so no boolean properties are offered for this shader.
    /// </summary>
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo>()
    {
    };

    /// <summary>
    /// Empty, so no keyword toggles are offered. This agrees with CalculateRenderOrder and
    /// UpgradeOldShaderKeywords, which never look at keywords.
    /// </summary>
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo>()
    {
    };

    /// <summary>
    /// Empty, so every property of this shader is covered by the typed color, texture, UV and
    /// scalar lists above.
    /// </summary>
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo>()
    {
    };
}
