/*
 * Describes the Velletra/Lit shader as lists that pair a property name with its shader key, a
 * default value and its editing metadata. Each list holds one kind of property: colour, vector,
 * texture, UV, scalar, boolean, keyword or custom. An empty list means the shader exposes nothing
 * of that kind. The render order comes from the material's keyword set alone.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Holo.HoloComponents;

/// <summary>
/// The app's own lit shader (InternalShaderAccess.LitShader), which blank and cloned materials are
/// made with: its colour, main texture and transparency (the _FADE keyword moves it to the
/// transparent queue, as AvatarTransparencyController does).
/// </summary>
public class VelletraLitShaderDescription : IShaderDescription
{
    /// <summary>
    /// This is static, so callers can name the shader without an instance; Key returns the same
    /// string.
    /// </summary>
    public static string ShaderGraph_Name => "Velletra/Lit";

    public string Key => ShaderGraph_Name;

    /// <summary>
    /// The default is opaque white (1,1,1,1). UsesAlpha exposes the alpha channel for editing, and
    /// AllowHdr false keeps the colour to non-HDR values.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new()
    {
        new ColorMatPropInfo("Color", "_Color", new Color4F(1f, 1f, 1f, 1f), new ColorPropertyMetadata
        {
            Name = "Color",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ColorEditingMetadata { AllowHdr = false, UsesAlpha = true },
        }),
    };

    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new();

    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new()
    {
        new TextureMatPropInfo("Texture", "_MainTex", PropertyId.Empty, new LinkPropertyMetadata
        {
            Name = "Texture",
            Category = WellKnownPropertyCategories.Material,
            Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.SRGB } },
        }),
    };

    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new();

    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new()
    {
        new ScalarMatPropInfo("Transparency", "_Transparency", 0.0, new ScalarPropertyMetadata
        {
            Name = "Transparency",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.UnboundNumber, UiRangeMin = 0, UiRangeMax = 1 },
        }),
    };

    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new();
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new();
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new();

    /// <summary>
    /// Returns 3000 when the keyword array contains _FADE and 2000 otherwise; for example, {
    /// "_FADE" } gives 3000 and an empty array gives 2000. These are Unity's Transparent and
    /// Geometry queue values. A null array makes Array.IndexOf throw ArgumentNullException.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords) => System.Array.IndexOf(currKeywords, "_FADE") >= 0 ? 3000 : 2000;

    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }
}
