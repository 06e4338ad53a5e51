/*
 * Declares, as fixed data, the editable material properties of one shader graph, and exposes them
 * through the IShaderDescription members. Each entry pairs a display name with a shader-side
 * property name, a default value and editing metadata (name, category and per-type edit hints).
 * Entries are grouped by value type into separate lists. Most properties come in four parallel
 * sets labelled Black, R, G and B, with shader names mostly suffixed 0 to 3, alongside a few
 * global and overlay-normal entries that belong to no set. The only state is the lists each
 * instance builds when it is created, and no call order is required.
 */
using System.Collections.Generic;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;

/// <summary>
/// Only two methods carry logic, and neither reads its argument: the render order is a constant and
/// the keyword upgrade changes nothing, so all variation between shader descriptions lives in the
/// property lists below.
/// </summary>
public class PBR_SplatMap_4Set_NormalOverlayShaderDescription : IShaderDescription
{
    /// <summary>
    /// Returns 2000 whatever keywords are passed, including null or an empty array, because the
    /// array is never read; every material using this shader gets the same order.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords) { return 2000; }

    /// <summary>
    /// Leaves the given component unchanged, and gma is never dereferenced, so null is accepted
    /// here; this matches KeywordPropAndShaderKeys being empty below.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma) { }
    
    /// <summary>
    /// Static so the name can be read without an instance; Key returns this same string, so
    /// renaming it changes Key as well.
    /// </summary>
    public static string ShaderGraph_Name => "Shader Graphs/PBR_SplatMap_4Set_NormalOverlay";
    
    
    /// <summary>
    /// Instance-level view of ShaderGraph_Name, as the interface requires; both read the one
    /// literal, so they cannot drift apart.
    /// </summary>
    public string Key => ShaderGraph_Name;

    /// <summary>
    /// Five colour properties: one global tint plus one base colour per set. Each defaults to white
    /// with alpha 0 while UsesAlpha is true, so alpha is editable and starts at zero, and AllowHdr
    /// is false for all of them. Set colours use the digit suffixes 0 to 3 for Black, R, G and B,
    /// while GlobalColor has no underscore prefix, so shader names are written out literally and
    /// cannot be built from the display name.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new()
    {
        new("GlobalColor", "GlobalColor", new(1f, 1f, 1f, 0), new() { Name = "GlobalColor", Category = WellKnownPropertyCategories.Material, Edit = new() { AllowHdr = false, UsesAlpha = true } }),
        new("BaseColor (Black)", "_BaseColor0", new(1f, 1f, 1f, 0), new() { Name = "BaseColor (Black)", Category = WellKnownPropertyCategories.Material, Edit = new() { AllowHdr = false, UsesAlpha = true } }),
        new("BaseColor (R)", "_BaseColor1", new(1f, 1f, 1f, 0), new() { Name = "BaseColor (R)", Category = WellKnownPropertyCategories.Material, Edit = new() { AllowHdr = false, UsesAlpha = true } }),
        new("BaseColor (G)", "_BaseColor2", new(1f, 1f, 1f, 0), new() { Name = "BaseColor (G)", Category = WellKnownPropertyCategories.Material, Edit = new() { AllowHdr = false, UsesAlpha = true } }),
        new("BaseColor (B)", "_BaseColor3", new(1f, 1f, 1f, 0), new() { Name = "BaseColor (B)", Category = WellKnownPropertyCategories.Material, Edit = new() { AllowHdr = false, UsesAlpha = true } }),
    };

    /// <summary>
    /// The single vector property, for overlay normal tiling. It defaults to all zeros, unlike the
    /// per-set scalar tiling values, which default to 1, and it is marked for default ARGB
    /// interpretation when edited.
    /// </summary>
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new()
    {
        new("OverlayNormalTiling", "OverlayNormalTiling", new(0,0,0,0), new() { Name = "OverlayNormalTiling", Category = WellKnownPropertyCategories.Material, Edit = new() { Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Default_ARGB } }),
    };

    /// <summary>
    /// Seventeen texture slots, each starting as PropertyId.Empty. Usage is Normal only for
    /// OverlayNormalMap and the four BumpMap entries; the others, including the splat map and MSAO
    /// maps, are Default. Within each set the order is BaseMap, BumpMap, MSAO, and the MSAO shader
    /// names put an underscore before the digit (_MSAO_0) where BaseMap and BumpMap do not. The
    /// three unity_ entries carry the same Material category as the user textures.
    /// </summary>
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new()
    {
        new("SplatMap", "_SplatMap", PropertyId.Empty, new() { Name = "SplatMap", Category = WellKnownPropertyCategories.Material, Edit = new() { ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Default } } }),
        new("OverlayNormalMap", "OverlayNormalMap", PropertyId.Empty, new() { Name = "OverlayNormalMap", Category = WellKnownPropertyCategories.Material, Edit = new() { ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Normal } } }),
        new("BaseMap (Black)", "_BaseMap0", PropertyId.Empty, new() { Name = "BaseMap (Black)", Category = WellKnownPropertyCategories.Material, Edit = new() { ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Default } } }),
        new("BumpMap (Black)", "_BumpMap0", PropertyId.Empty, new() { Name = "BumpMap (Black)", Category = WellKnownPropertyCategories.Material, Edit = new() { ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Normal } } }),
        new("MSAO (Black)", "_MSAO_0", PropertyId.Empty, new() { Name = "MSAO (Black)", Category = WellKnownPropertyCategories.Material, Edit = new() { ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Default } } }),
        new("BaseMap (R)", "_BaseMap1", PropertyId.Empty, new() { Name = "BaseMap (R)", Category = WellKnownPropertyCategories.Material, Edit = new() { ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Default } } }),
        new("BumpMap (R)", "_BumpMap1", PropertyId.Empty, new() { Name = "BumpMap (R)", Category = WellKnownPropertyCategories.Material, Edit = new() { ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Normal } } }),
        new("MSAO (R)", "_MSAO_1", PropertyId.Empty, new() { Name = "MSAO (R)", Category = WellKnownPropertyCategories.Material, Edit = new() { ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Default } } }),
        new("BaseMap (G)", "_BaseMap2", PropertyId.Empty, new() { Name = "BaseMap (G)", Category = WellKnownPropertyCategories.Material, Edit = new() { ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Default } } }),
        new("BumpMap (G)", "_BumpMap2", PropertyId.Empty, new() { Name = "BumpMap (G)", Category = WellKnownPropertyCategories.Material, Edit = new() { ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Normal } } }),
        new("MSAO (G)", "_MSAO_2", PropertyId.Empty, new() { Name = "MSAO (G)", Category = WellKnownPropertyCategories.Material, Edit = new() { ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Default } } }),
        new("BaseMap (B)", "_BaseMap3", PropertyId.Empty, new() { Name = "BaseMap (B)", Category = WellKnownPropertyCategories.Material, Edit = new() { ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Default } } }),
        new("BumpMap (B)", "_BumpMap3", PropertyId.Empty, new() { Name = "BumpMap (B)", Category = WellKnownPropertyCategories.Material, Edit = new() { ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Normal } } }),
        new("MSAO (B)", "_MSAO_3", PropertyId.Empty, new() { Name = "MSAO (B)", Category = WellKnownPropertyCategories.Material, Edit = new() { ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Default } } }),
        new("unity_Lightmaps", "unity_Lightmaps", PropertyId.Empty, new() { Name = "unity_Lightmaps", Category = WellKnownPropertyCategories.Material, Edit = new() { ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Default } } }),
        new("unity_LightmapsInd", "unity_LightmapsInd", PropertyId.Empty, new() { Name = "unity_LightmapsInd", Category = WellKnownPropertyCategories.Material, Edit = new() { ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Default } } }),
        new("unity_ShadowMasks", "unity_ShadowMasks", PropertyId.Empty, new() { Name = "unity_ShadowMasks", Category = WellKnownPropertyCategories.Material, Edit = new() { ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Default } } }),
    };

    /// <summary>
    /// Empty rather than null, so code that iterates over UV properties finds no entries without
    /// needing a null check; OverlayNormalTiling sits in VectorPropAndShaderKeys instead, although
    /// both lists hold VectorMatPropInfo.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new() { };

    /// <summary>
    /// Twenty-four scalars: two globals, four for Black and six each for R, G and B, which add Edge
    /// and EdgeSmoothness. Edge names take no suffix for R, then _1 for G and _2 for B, one behind
    /// the 1, 2, 3 suffixes of Metallic, Smoothness and Tiling in the same sets; NormalStrength
    /// uses the channel word instead. Ranges are 0 to 1 except for the tiling and overlay-strength
    /// entries, which set no bounds. GlobalTiling defaults to 0, per-set tiling to 1, and
    /// 0.20000000298023224 is single-precision 0.2 widened to double.
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new()
    {
        new("GlobalTiling", "_GlobalTiling", 0, new() { Name = "GlobalTiling", Category = WellKnownPropertyCategories.Material, Edit = new() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Default, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
        new("OverlayNormalStrength", "OverlayNormalStrength", 1, new() { Name = "OverlayNormalStrength", Category = WellKnownPropertyCategories.Material, Edit = new() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Default, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
        new("NormalStrength (Black)", "NormalStrength_Black", 1, new() { Name = "NormalStrength (Black)", Category = WellKnownPropertyCategories.Material, Edit = new() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Default, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null } }),
        new("Metallic (Black)", "_Metallic0", 0, new() { Name = "Metallic (Black)", Category = WellKnownPropertyCategories.Material, Edit = new() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Default, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null } }),
        new("Smoothness (Black)", "_Smoothness0", 0.5, new() { Name = "Smoothness (Black)", Category = WellKnownPropertyCategories.Material, Edit = new() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Default, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null } }),
        new("Tiling (Black)", "_Tiling0", 1, new() { Name = "Tiling (Black)", Category = WellKnownPropertyCategories.Material, Edit = new() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Default, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
        new("Edge (R)", "_Edge", 0.20000000298023224, new() { Name = "Edge (R)", Category = WellKnownPropertyCategories.Material, Edit = new() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Default, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null } }),
        new("EdgeSmoothness (R)", "_EdgeSmoothness", 0.20000000298023224, new() { Name = "EdgeSmoothness (R)", Category = WellKnownPropertyCategories.Material, Edit = new() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Default, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null } }),
        new("NormalStrength (R)", "NormalStrength_R", 1, new() { Name = "NormalStrength (R)", Category = WellKnownPropertyCategories.Material, Edit = new() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Default, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null } }),
        new("Metallic (R)", "_Metallic1", 0, new() { Name = "Metallic (R)", Category = WellKnownPropertyCategories.Material, Edit = new() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Default, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null } }),
        new("Smoothness (R)", "_Smoothness1", 0.5, new() { Name = "Smoothness (R)", Category = WellKnownPropertyCategories.Material, Edit = new() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Default, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null } }),
        new("Tiling (R)", "_Tiling1", 1, new() { Name = "Tiling (R)", Category = WellKnownPropertyCategories.Material, Edit = new() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Default, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
        new("Edge (G)", "_Edge_1", 0.20000000298023224, new() { Name = "Edge (G)", Category = WellKnownPropertyCategories.Material, Edit = new() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Default, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null } }),
        new("EdgeSmoothness (G)", "_EdgeSmoothness_1", 0.20000000298023224, new() { Name = "EdgeSmoothness (G)", Category = WellKnownPropertyCategories.Material, Edit = new() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Default, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null } }),
        new("NormalStrength (G)", "NormalStrength_G", 1, new() { Name = "NormalStrength (G)", Category = WellKnownPropertyCategories.Material, Edit = new() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Default, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null } }),
        new("Metallic (G)", "_Metallic2", 0, new() { Name = "Metallic (G)", Category = WellKnownPropertyCategories.Material, Edit = new() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Default, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null } }),
        new("Smoothness (G)", "_Smoothness2", 0.5, new() { Name = "Smoothness (G)", Category = WellKnownPropertyCategories.Material, Edit = new() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Default, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null } }),
        new("Tiling (G)", "_Tiling2", 1, new() { Name = "Tiling (G)", Category = WellKnownPropertyCategories.Material, Edit = new() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Default, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
        new("Edge (B)", "_Edge_2", 0.20000000298023224, new() { Name = "Edge (B)", Category = WellKnownPropertyCategories.Material, Edit = new() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Default, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null } }),
        new("EdgeSmoothness (B)", "_EdgeSmoothness_2", 0.20000000298023224, new() { Name = "EdgeSmoothness (B)", Category = WellKnownPropertyCategories.Material, Edit = new() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Default, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null } }),
        new("NormalStrength (B)", "NormalStrength_B", 1, new() { Name = "NormalStrength (B)", Category = WellKnownPropertyCategories.Material, Edit = new() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Default, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null } }),
        new("Metallic (B)", "_Metallic3", 0, new() { Name = "Metallic (B)", Category = WellKnownPropertyCategories.Material, Edit = new() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Default, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null } }),
        new("Smoothness (B)", "_Smoothness3", 0.5, new() { Name = "Smoothness (B)", Category = WellKnownPropertyCategories.Material, Edit = new() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Default, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null } }),
        new("Tiling (B)", "_Tiling3", 1, new() { Name = "Tiling (B)", Category = WellKnownPropertyCategories.Material, Edit = new() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Default, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
    };

    /// <summary>
    /// One boolean, off by default, with empty edit metadata; its shader name keeps the leading
    /// underscore, which the display name drops.
    /// </summary>
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new()
    {
        new("IsShowSplat", "_IsShowSplat", false, new() { Name = "IsShowSplat", Category = WellKnownPropertyCategories.Material, Edit = new() { } }),
    };

    /// <summary>
    /// Empty, so nothing in this description is switched by shader keywords; CalculateRenderOrder
    /// likewise ignores the keyword array it receives.
    /// </summary>
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new() { };

    /// <summary>
    /// Empty, like the UV and keyword lists. Every list here is a get-only auto-property with an
    /// initializer, so each instance builds its own lists, though callers can still add or remove
    /// entries through the returned reference.
    /// </summary>
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new() { };
}
