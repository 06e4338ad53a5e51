/*
 * Describes one shader graph's material properties as fixed lists grouped by property kind. Each
 * entry pairs a display name with a shader property key, a default value and editor metadata. Key
 * returns the graph's name, so this description is identified by that string. The render order is
 * a constant that ignores keywords, and the keyword upgrade hook does nothing. Each list is
 * created once per instance and exposed through a getter with no setter, though callers can still
 * add to or remove from the list itself.
 */
using System.Collections.Generic;

using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Holo.HoloComponents;
using Velletra.Comm.Prop.VectorProp;

/// <summary>
/// Shader description defines all properties that this shader graph contains on its materials, and how we should interact with it.
/// </summary>
public class LiquidScalableShaderDescription: IShaderDescription
{
    /// <summary>
    /// Returns the same constant for any keyword array, including null or empty, because the
    /// argument is never read. A change in keywords therefore never moves this material in the draw
    /// order.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 2450;
    }

    /// <summary>
    /// The body is empty, so materials of this graph get no keyword migration and the component
    /// passed in is left unchanged.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma) { }

    /// <summary>
    /// Static, so the name can be read without an instance. The verbatim string is the graph's
    /// path-style name, and Key repeats it.
    /// </summary>
    public static string ShaderGraph_Name => @"Shader Graphs/LiquidScalable";

    /// <summary>
    /// Mirrors ShaderGraph_Name, so a lookup by Key and one by the static name always agree.
    /// </summary>
    public string Key => ShaderGraph_Name;

    /// <summary>
    /// Each entry gives a display name, the shader property key, a default RGBA color and editor
    /// metadata. All four entries disallow HDR and allow alpha editing. FresnelColor defaults to
    /// zero in every component, alpha included.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new()
    {
        new ColorMatPropInfo("Top Color", @"Color_E9C3FC1D", new Color4F(0f, 0.6946828f, 0.764151f, 1f), new ColorPropertyMetadata { Name = "Top Color", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata(){ AllowHdr = false, UsesAlpha = true } }),
        new ColorMatPropInfo("Bottom Color", @"Color_1B2A4228", new Color4F(0f, 0.8207547f, 0.2961154f, 1f), new ColorPropertyMetadata { Name = "Bottom Color", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata(){ AllowHdr = false, UsesAlpha = true } }),
        new ColorMatPropInfo("Foam Color", @"Color_12DEDFED", new Color4F(0.2850213f, 0.990566f, 0.7492778f, 1f), new ColorPropertyMetadata { Name = "Foam Color", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata(){ AllowHdr = false, UsesAlpha = true } }),
        new ColorMatPropInfo("FresnelColor", @"FresnelColor", new Color4F(0f, 0f, 0f, 0f), new ColorPropertyMetadata { Name = "FresnelColor", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata(){ AllowHdr = false, UsesAlpha = true } })
    };

    /// <summary>
    /// This list is empty but still created, as are the UV, keyword and custom lists, so callers
    /// can enumerate every list without a null check.
    /// </summary>
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new()
    {
    };

    /// <summary>
    /// Each texture link defaults to PropertyId.Empty, so no texture is linked at first. In all
    /// three entries the display name and the key are the same string, and each entry is typed as a
    /// standard texture.
    /// </summary>
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new()
    {
        new TextureMatPropInfo("unity_Lightmaps", @"unity_Lightmaps", PropertyId.Empty, new LinkPropertyMetadata { Name = "unity_Lightmaps", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata(){ ContentType = new TextureContentType(){ Usage = TextureContentType.TextureType.Standard } } }),
        new TextureMatPropInfo("unity_LightmapsInd", @"unity_LightmapsInd", PropertyId.Empty, new LinkPropertyMetadata { Name = "unity_LightmapsInd", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata(){ ContentType = new TextureContentType(){ Usage = TextureContentType.TextureType.Standard } } }),
        new TextureMatPropInfo("unity_ShadowMasks", @"unity_ShadowMasks", PropertyId.Empty, new LinkPropertyMetadata { Name = "unity_ShadowMasks", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata(){ ContentType = new TextureContentType(){ Usage = TextureContentType.TextureType.Standard } } })
    };

    /// <summary>
    /// UV entries use the same VectorMatPropInfo type as the vector entries but are kept in a
    /// separate list, which is empty here.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new()
    {
    };

    /// <summary>
    /// Defaults are stored as double, and some are float values widened to double; for example,
    /// 0.25999999046325684 is the float nearest to 0.26. Only FillPercent sets a UI range (0 to 1).
    /// Every other entry leaves its range and increment null. Reflections Off, keyed to
    /// _ENVIRONMENTREFLECTIONS_OFF, is exposed as a scalar with a default of 0.
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new()
    {
        new ScalarMatPropInfo("Fill Amount", @"Vector1_86B367DE", (double)0.5, new ScalarPropertyMetadata { Name = "Fill Amount", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata(){ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FLOAT, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
        new ScalarMatPropInfo("Offset", @"Vector1_1AEEBAF1", (double)0.25999999046325684, new ScalarPropertyMetadata { Name = "Offset", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata(){ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FLOAT, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
        new ScalarMatPropInfo("FresnelPower", @"FresnelPower", (double)3, new ScalarPropertyMetadata { Name = "FresnelPower", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata(){ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FLOAT, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
        new ScalarMatPropInfo("InitialScale", @"_InitialScale", (double)1, new ScalarPropertyMetadata { Name = "InitialScale", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata(){ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FLOAT, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
        new ScalarMatPropInfo("Empty", @"_Empty", (double)0.44999998807907104, new ScalarPropertyMetadata { Name = "Empty", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata(){ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FLOAT, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
        new ScalarMatPropInfo("Full", @"_Full", (double)-16, new ScalarPropertyMetadata { Name = "Full", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata(){ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FLOAT, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
        new ScalarMatPropInfo("FillPercent", @"_FillPercent", (double)0, new ScalarPropertyMetadata { Name = "FillPercent", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata(){ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FLOAT, UiRangeMin = 0.0d, UiRangeMax = 1.0d, UiIncrement = null } }),
        new ScalarMatPropInfo("Glow", @"Glow", (double)0, new ScalarPropertyMetadata { Name = "Glow", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata(){ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FLOAT, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
        new ScalarMatPropInfo("Reflections Off", @"_ENVIRONMENTREFLECTIONS_OFF", (double)0, new ScalarPropertyMetadata { Name = "Reflections Off", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata(){ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FLOAT, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } })
    };

    /// <summary>
    /// There is a single boolean, UsePercent, which defaults to false. Its editing metadata sets no
    /// options.
    /// </summary>
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new()
    {
        new BooleanMatPropInfo("UsePercent", @"_UsePercent", (bool)false, new BooleanPropertyMetadata { Name = "UsePercent", Category = WellKnownPropertyCategories.Material, Edit = new BooleanEditingMetadata(){ } })
    };

    /// <summary>
    /// There are no keyword properties, which fits CalculateRenderOrder never looking at keywords.
    /// </summary>
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new()
    {
    };

    /// <summary>
    /// There are no custom properties, so every exposed value comes from the typed lists above.
    /// </summary>
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new()
    {
    };
}
