/*
 * Describes one shader graph's material inputs through IShaderDescription. The description
 * consists of a fixed key string, a render order that ignores keywords, and one get-only list per
 * property kind. Each entry pairs a display name with the same text using underscores for spaces,
 * then gives a default value and editor metadata. Every entry is in the Material category. A kind
 * whose list is empty declares no properties of that kind.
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

public class URP_Frasnel2ShaderDescription : IShaderDescription
{
    /// <summary>
    /// The order does not depend on currKeywords: it is always 2000. The other two descriptions in
    /// this set return 3000.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 2000;
    }
    /// <summary>
    /// The body is empty, so the gma component passed in is left untouched.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }

    public static string ShaderGraph_Name => "Shader Graphs/URP_Frasnel2";
    /// <summary>
    /// Key forwards to the static name, so the instance key and ShaderGraph_Name are always the
    /// same string.
    /// </summary>
    public string Key => ShaderGraph_Name;
    /// <summary>
    /// Fresnel Color defaults to opaque white (1, 1, 1, 1) and allows HDR values. Scroll Color
    /// defaults to all zeros, alpha included, and disallows HDR. Both expose alpha for editing.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo> { new ColorMatPropInfo("Fresnel Color", "Fresnel_Color", new Velletra.Base.Math.Color4F(1f, 1f, 1f, 1f), new Velletra.Comm.Prop.ColorProp.ColorPropertyMetadata { Name = "Fresnel Color", Category = Velletra.Comm.Prop.WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata { AllowHdr = true, UsesAlpha = true } }), new ColorMatPropInfo("Scroll Color", "Scroll_Color", new Velletra.Base.Math.Color4F(0f, 0f, 0f, 0f), new Velletra.Comm.Prop.ColorProp.ColorPropertyMetadata { Name = "Scroll Color", Category = Velletra.Comm.Prop.WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata { AllowHdr = false, UsesAlpha = true } }) };
    /// <summary>
    /// The single vector, Sctoll Tiling, defaults to (0, 0, 0, 0) and is flagged to be edited as a
    /// coordinate.
    /// </summary>
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo> { new VectorMatPropInfo("Sctoll Tiling", "Sctoll_Tiling", new Velletra.Base.Math.Float4(0f, 0f, 0f, 0f), new Velletra.Comm.Prop.VectorProp.VectorPropertyMetadata { Name = "Sctoll Tiling", Category = Velletra.Comm.Prop.WellKnownPropertyCategories.Material, Edit = new VectorEditingMetadata { Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Coordinate } }) };
    /// <summary>
    /// This is the only texture slot, and its link metadata tags it with BaseColor usage.
    /// </summary>
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo> { new TextureMatPropInfo("Texture", "Texture", Velletra.Comm.Prop.PropertyId.Empty, new Velletra.Comm.Prop.LinkProp.LinkPropertyMetadata { Name = "Texture", Category = Velletra.Comm.Prop.WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.BaseColor } } }) };
    /// <summary>
    /// UV, boolean, keyword and custom lists start empty here. Each list is built once per instance
    /// by its initializer.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>();
    /// <summary>
    /// Frasnel Power defaults to 1.0 and leaves UI minimum, maximum and increment null. Scroll
    /// Speed defaults to 0.0 with a UI range of 0 to 2 and no increment.
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo> { new ScalarMatPropInfo("Frasnel Power", "Frasnel_Power", 1.0, new Velletra.Comm.Prop.ScalarProp.ScalarPropertyMetadata { Name = "Frasnel Power", Category = Velletra.Comm.Prop.WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }), new ScalarMatPropInfo("Scroll Speed", "Scroll_Speed", 0.0, new Velletra.Comm.Prop.ScalarProp.ScalarPropertyMetadata { Name = "Scroll Speed", Category = Velletra.Comm.Prop.WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = 0.0, UiRangeMax = 2.0, UiIncrement = null } }) };
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo>();
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo>();
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo>();
}
