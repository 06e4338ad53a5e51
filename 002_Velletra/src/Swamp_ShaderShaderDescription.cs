/*
 * Describes the material interface of the shader graph named "Shader Graphs/Swamp_Shader" to the
 * Velletra material system. Its Key returns that graph name. The constructor fills one list per
 * property kind: five texture slots and four scalar parameters, with every other list left empty.
 * Each entry pairs an editor-facing name with the shader property it drives, plus metadata for the
 * editing UI. The render order is fixed, and old keyword upgrade has no effect.
 */
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop;
using Velletra.Holo.HoloComponents;
using System.Collections.Generic;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Content;

public class Swamp_ShaderShaderDescription : IShaderDescription
{
    /// <summary>
    /// The keyword array is never read, so every call returns 3000. An empty array, a null array or
    /// any set of keywords all give the same order.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords) { return 3000; }
    /// <summary>
    /// Does nothing, so gma's keywords and properties pass through unchanged.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma) { }
    public static string ShaderGraph_Name => "Shader Graphs/Swamp_Shader";
    /// <summary>
    /// Key reads the static name, so the instance key and the graph name cannot differ. A lookup by
    /// Key therefore matches the shader graph path.
    /// </summary>
    public string Key => ShaderGraph_Name;
    /// <summary>
    /// These lists are get-only and are assigned once in the constructor. Callers cannot replace a
    /// list, but they can still change its contents.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }
    public Swamp_ShaderShaderDescription()
    {
        // Kinds without properties get empty lists rather than null. Code that iterates them sees
        // zero items.
        ColorPropAndShaderKeys = new List<ColorMatPropInfo>(){};
        VectorPropAndShaderKeys = new List<VectorMatPropInfo>(){};
        // Each texture entry gives a display name, the underscore-prefixed shader property,
        // PropertyId.Empty, and link metadata. That metadata places the slot in the Material
        // category and sets the texture usage the editor expects.
        TexturePropAndShaderKeys = new List<TextureMatPropInfo>(){
            new TextureMatPropInfo("Albedo", "_Albedo", PropertyId.Empty, new LinkPropertyMetadata(){ Name = "Albedo", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata(){ ContentType = new TextureContentType(){ Usage = TextureContentType.TextureType.Albedo } } }),
            new TextureMatPropInfo("Metal", "_Metal", PropertyId.Empty, new LinkPropertyMetadata(){ Name = "Metal", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata(){ ContentType = new TextureContentType(){ Usage = TextureContentType.TextureType.Metallic } } }),
            new TextureMatPropInfo("Normal", "_Normal", PropertyId.Empty, new LinkPropertyMetadata(){ Name = "Normal", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata(){ ContentType = new TextureContentType(){ Usage = TextureContentType.TextureType.Normal } } }),
            new TextureMatPropInfo("Ao", "_Ao", PropertyId.Empty, new LinkPropertyMetadata(){ Name = "Ao", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata(){ ContentType = new TextureContentType(){ Usage = TextureContentType.TextureType.Albedo } } }),
            new TextureMatPropInfo("DisAlpha", "_DisAlpha", PropertyId.Empty, new LinkPropertyMetadata(){ Name = "DisAlpha", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata(){ ContentType = new TextureContentType(){ Usage = TextureContentType.TextureType.Opacity } } }),
        };
        UvPropAndShaderKeys = new List<VectorMatPropInfo>(){};
        // Each scalar entry gives a display name, the shader property, a default value and
        // metadata. The metadata marks it as a simple number with null range and increment, so
        // this description sets no UI bounds or step.
        ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>(){
            new ScalarMatPropInfo("disStrength", "_disStrength", 0.109999999403954, new ScalarPropertyMetadata(){ Name = "disStrength", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata(){ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Simple_Number, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
            new ScalarMatPropInfo("scale", "_scale", 11.4700002670288, new ScalarPropertyMetadata(){ Name = "scale", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata(){ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Simple_Number, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
            new ScalarMatPropInfo("speed", "_speed", 0.0599999986588955, new ScalarPropertyMetadata(){ Name = "speed", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata(){ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Simple_Number, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
            new ScalarMatPropInfo("Smoothness", "_Smoothness", 0.5, new ScalarPropertyMetadata(){ Name = "Smoothness", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata(){ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Simple_Number, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
        };
        // The boolean, keyword and custom lists are empty. This shader exposes no toggles, keyword
        // switches or custom properties here.
        BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>(){};
        KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>(){};
        CustomPropAndShaderKeys = new List<CustomMatPropInfo>(){};
    }
}
