/*
 * Declares the material inputs of a gradient shader graph for IShaderDescription. It provides a
 * fixed name key, a render order that ignores keywords, two colours and four scalars. No vectors,
 * textures, UV, boolean, keyword or custom entries are declared. Each entry's display name and
 * metadata Name match, and its key replaces spaces with underscores.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Holo.HoloComponents;

public class URP_Gradient_colorShaderDescription : IShaderDescription
{
    /// <summary>
    /// Returns 3000 for every keyword array, the same order as the hologram description.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 3000;
    }
    /// <summary>
    /// A no-op, so nothing on the component changes.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }

    public static string ShaderGraph_Name => "Shader Graphs/URP_Gradient_color";
    /// <summary>
    /// The key is the static shader graph name itself, read through the expression-bodied property.
    /// </summary>
    public string Key => ShaderGraph_Name;
    /// <summary>
    /// Both colours default to (0, 0, 0, 0), so even alpha starts at zero. Neither allows HDR, and
    /// both expose alpha.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo> { new ColorMatPropInfo("Bottom Color", "Bottom_Color", new Velletra.Base.Math.Color4F(0f, 0f, 0f, 0f), new Velletra.Comm.Prop.ColorProp.ColorPropertyMetadata { Name = "Bottom Color", Category = Velletra.Comm.Prop.WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata { AllowHdr = false, UsesAlpha = true } }), new ColorMatPropInfo("Top Color", "Top_Color", new Velletra.Base.Math.Color4F(0f, 0f, 0f, 0f), new Velletra.Comm.Prop.ColorProp.ColorPropertyMetadata { Name = "Top Color", Category = Velletra.Comm.Prop.WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata { AllowHdr = false, UsesAlpha = true } }) };
    /// <summary>
    /// The empty collection initializers still yield a non-null list with zero entries. The texture
    /// list below works the same way.
    /// </summary>
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo> { };
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo> { };
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>();
    /// <summary>
    /// Four scalars, each with a UI minimum of 0 and no increment. Power Emission defaults to 0
    /// within 0 to 1. Power Alpha defaults to 4.80000019073486, which is 4.8 rounded to single
    /// precision and widened to double, within 0 to 7. Power Alpha1 defaults to 1 within 0 to 1.
    /// Metalic defaults to 0 within 0 to 1.
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo> { new ScalarMatPropInfo("Power Emission", "Power_Emission", 0.0, new Velletra.Comm.Prop.ScalarProp.ScalarPropertyMetadata { Name = "Power Emission", Category = Velletra.Comm.Prop.WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = 0.0, UiRangeMax = 1.0, UiIncrement = null } }), new ScalarMatPropInfo("Power Alpha", "Power_Alpha", 4.80000019073486, new Velletra.Comm.Prop.ScalarProp.ScalarPropertyMetadata { Name = "Power Alpha", Category = Velletra.Comm.Prop.WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = 0.0, UiRangeMax = 7.0, UiIncrement = null } }), new ScalarMatPropInfo("Power Alpha1", "Power_Alpha1", 1.0, new Velletra.Comm.Prop.ScalarProp.ScalarPropertyMetadata { Name = "Power Alpha1", Category = Velletra.Comm.Prop.WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = 0.0, UiRangeMax = 1.0, UiIncrement = null } }), new ScalarMatPropInfo("Metalic", "Metalic", 0.0, new Velletra.Comm.Prop.ScalarProp.ScalarPropertyMetadata { Name = "Metalic", Category = Velletra.Comm.Prop.WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = 0.0, UiRangeMax = 1.0, UiIncrement = null } })};
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo>();
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo>();
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo>();
}
