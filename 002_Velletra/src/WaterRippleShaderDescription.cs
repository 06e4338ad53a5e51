/*
 * Describes one shader graph as a set of typed material properties. The static name doubles as the
 * instance Key, the render order is fixed, and keyword upgrading does nothing. Each list entry
 * pairs an editor name with a second string, a default value and editing metadata, and the lists
 * are built once per instance as auto-property initializers. Boolean, keyword, custom and UV lists
 * stay empty.
 */
using System.Collections.Generic;
using Velletra.Base;
using Velletra.Base.Math;
using Velletra.Comm;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;

public class WaterRippleShaderDescription : IShaderDescription
{
    /// <summary>
    /// Static so the name can be read without an instance; Key returns the same string, so both
    /// always agree.
    /// </summary>
    public static string ShaderGraph_Name => "Shader Graphs/WaterRipple";
    public string Key => ShaderGraph_Name;
    /// <summary>
    /// Ignores currKeywords entirely and returns 2000 for every keyword set, so enabling or
    /// disabling keywords never moves this shader's render order.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 2000;
    }

    /// <summary>
    /// Empty body: gma is left unchanged, since this description defines no keywords to migrate.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }
    /// <summary>
    /// The single color starts with all four components zero and is edited without HDR but with its
    /// alpha channel exposed.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>
    {
        new ColorMatPropInfo("GradientColor", "GradientColor", new Color4F(0, 0, 0, 0), new ColorPropertyMetadata { Name = "GradientColor", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata { AllowHdr = false, UsesAlpha = true } })
    };
    /// <summary>
    /// Usage marks RippleOrigin for editing as a position rather than a direction or plain vector.
    /// </summary>
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
    {
        new VectorMatPropInfo("RippleOrigin", "RippleOrigin", new Float4(0, 0, 0, 0), new VectorPropertyMetadata { Name = "RippleOrigin", Category = WellKnownPropertyCategories.Material, Edit = new VectorEditingMetadata() { Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Position } })
    };
    /// <summary>
    /// MainTex starts unlinked (PropertyId.Empty), and its link is restricted to texture content
    /// used as a 2D sampler.
    /// </summary>
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>
    {
        new TextureMatPropInfo("MainTex", "MainTex", PropertyId.Empty, new LinkPropertyMetadata { Name = "MainTex", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Sampler2D } } })
    };
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
    {
    };
    /// <summary>
    /// A null UiRangeMin or UiRangeMax means no UI range is set, as for GradientEdge and Amplitude.
    /// Each ranged default lies inside its range, e.g. Frequency 3.5 within 0 to 10. The second
    /// string gains a leading underscore for Amplitude, RippleDensity, EffectRadius and EdgeBlend
    /// but not for GradientEdge or Frequency.
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>
    {
        new ScalarMatPropInfo("GradientEdge", "GradientEdge", 1.0, new ScalarPropertyMetadata { Name = "GradientEdge", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Flat, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
        new ScalarMatPropInfo("Amplitude", "_Amplitude", 0.1000000014901161, new ScalarPropertyMetadata { Name = "Amplitude", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Flat, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
        new ScalarMatPropInfo("Frequency", "Frequency", 3.5, new ScalarPropertyMetadata { Name = "Frequency", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Flat, UiRangeMin = 0, UiRangeMax = 10, UiIncrement = null } }),
        new ScalarMatPropInfo("RippleDensity", "_RippleDensity", 1.0, new ScalarPropertyMetadata { Name = "RippleDensity", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Flat, UiRangeMin = 0, UiRangeMax = 10, UiIncrement = null } }),
        new ScalarMatPropInfo("EffectRadius", "_EffectRadius", 1.0, new ScalarPropertyMetadata { Name = "EffectRadius", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Flat, UiRangeMin = 0.1000000014901161, UiRangeMax = 20.0, UiIncrement = null } }),
        new ScalarMatPropInfo("EdgeBlend", "_EdgeBlend", 0.5, new ScalarPropertyMetadata { Name = "EdgeBlend", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Flat, UiRangeMin = 0.009999999776482582, UiRangeMax = 0.8999999761581421, UiIncrement = null } }),
    };
    /// <summary>
    /// Left empty like the UV list above and the keyword and custom lists below, so these property
    /// kinds contribute nothing for this shader.
    /// </summary>
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo>
    {
    };
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo>
    {
    };
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo>
    {
    };
    
}
