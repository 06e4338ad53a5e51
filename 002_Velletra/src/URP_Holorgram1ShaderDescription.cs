/*
 * Declares the material inputs of a hologram shader graph for IShaderDescription. It provides two
 * HDR colours, a tiling vector, one texture and one scroll speed, and all other property kinds are
 * empty. Render order is the constant 3000 regardless of keywords. Keys are display names with
 * underscores in place of spaces.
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

public class URP_Holorgram1ShaderDescription : IShaderDescription
{
    /// <summary>
    /// Any keyword array, even an empty one, gives 3000.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 3000;
    }
    /// <summary>
    /// Performs no upgrade, leaving the component unchanged.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }

    public static string ShaderGraph_Name => "Shader Graphs/URP_Holorgram1";
    public string Key => ShaderGraph_Name;
    /// <summary>
    /// Base Color and Color Frasnel both default to white with alpha 0, (1, 1, 1, 0). Both allow
    /// HDR and expose alpha.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo> { new ColorMatPropInfo("Base Color", "Base_Color", new Velletra.Base.Math.Color4F(1f, 1f, 1f, 0f), new Velletra.Comm.Prop.ColorProp.ColorPropertyMetadata { Name = "Base Color", Category = Velletra.Comm.Prop.WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata { AllowHdr = true, UsesAlpha = true } }), new ColorMatPropInfo("Color Frasnel", "Color_Frasnel", new Velletra.Base.Math.Color4F(1f, 1f, 1f, 0f), new Velletra.Comm.Prop.ColorProp.ColorPropertyMetadata { Name = "Color Frasnel", Category = Velletra.Comm.Prop.WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata { AllowHdr = true, UsesAlpha = true } }) };
    /// <summary>
    /// Hologram Tilling defaults to (1, 3, 0, 0) and is edited as a coordinate.
    /// </summary>
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo> { new VectorMatPropInfo("Hologram Tilling", "Hologram_Tilling", new Velletra.Base.Math.Float4(1f, 3f, 0f, 0f), new Velletra.Comm.Prop.VectorProp.VectorPropertyMetadata { Name = "Hologram Tilling", Category = Velletra.Comm.Prop.WellKnownPropertyCategories.Material, Edit = new VectorEditingMetadata { Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Coordinate } }) };
    /// <summary>
    /// The one texture slot is tagged with BaseColor usage in its link metadata.
    /// </summary>
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo> {new TextureMatPropInfo("Hologram Texture", "Hologram_Texture", Velletra.Comm.Prop.PropertyId.Empty, new Velletra.Comm.Prop.LinkProp.LinkPropertyMetadata { Name = "Hologram Texture", Category = Velletra.Comm.Prop.WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.BaseColor } } }) };
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>();
    /// <summary>
    /// The default 0.100000001490116 is 0.1 rounded to single precision and widened to double.
    /// Minimum, maximum and increment are all left null.
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo> { new ScalarMatPropInfo("Scroll Speed", "Scroll_Speed", 0.100000001490116, new Velletra.Comm.Prop.ScalarProp.ScalarPropertyMetadata { Name = "Scroll Speed", Category = Velletra.Comm.Prop.WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }) };
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo>();
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo>();
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo>();
}
