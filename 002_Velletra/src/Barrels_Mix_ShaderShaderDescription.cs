/*
 * Describes one shader graph to the material system: the shader's name as its key, a fixed render
 * order, and typed lists of the material properties it exposes. Each property entry carries its
 * shader key, a default value and editor metadata. The lists are built once per instance by their
 * initializers, and no method here changes them. The vector, UV, boolean, keyword and custom lists
 * are left empty. Keyword upgrading does nothing, so a material keeps the keywords it already has.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;

// ReSharper disable InconsistentNaming
// ReSharper disable RedundantLinqExpression
// ReSharper disable FunctionNeverReturns
// Native Shader Name: Shader Graphs/Barrels_Mix_Shader

public class Barrels_Mix_ShaderShaderDescription : IShaderDescription {
    /// <summary>
    /// The keyword array is never read, so every keyword set, whether null or empty, gets the same
    /// constant.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords){
        return 2000;
    }

    /// <summary>
    /// The body is empty and gma is never touched, so this call has no effect whatever component is
    /// passed.
    /// </summary>
    public void UpgradeOldShaderKeywords(Velletra.Holo.HoloComponents.GenericMaterialAssetHoloStreamComponent gma){
        // No upgrades
    }

    /// <summary>
    /// Static so the name can be read without an instance; the verbatim string keeps the
    /// slash-separated graph path as written.
    /// </summary>
    public static string ShaderGraph_Name => @"Shader Graphs/Barrels_Mix_Shader";

    /// <summary>
    /// Forwards to the static name, so the instance key and ShaderGraph_Name always agree.
    /// </summary>
    public string Key => ShaderGraph_Name;

    /// <summary>
    /// Each entry repeats one string as both of its leading arguments and as the metadata Name. The
    /// four floats are the default; Dirt2_Color starts at about 0.104 in its first three components
    /// and 0 in the fourth. Both entries set AllowHdr to false and UsesAlpha to true.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new() { 
        new("Dirt_Color", "Dirt_Color", new(0f,0f,0f,0f), new(){ Name = "Dirt_Color", Category = WellKnownPropertyCategories.Material, Edit = new(){AllowHdr = false, UsesAlpha = true } }),
        new("Dirt2_Color", "Dirt2_Color", new(0.103773594f,0.103773594f,0.103773594f,0f), new(){ Name = "Dirt2_Color", Category = WellKnownPropertyCategories.Material, Edit = new(){AllowHdr = false, UsesAlpha = true } })
    };
    /// <summary>
    /// Initialized to an empty list, so readers get a list with no items instead of null.
    /// </summary>
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new() {

    };
    /// <summary>
    /// All fourteen texture entries default to PropertyId.Empty. Only the three NormalMap entries
    /// are tagged with the Normal usage; the rest, including the MS maps, Color_Tint and the three
    /// unity_ lightmap and shadow-mask slots, are tagged Albedo.
    /// </summary>
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new() { 
        new("Mask", "Mask", PropertyId.Empty, new(){ Name = "Mask", Category = WellKnownPropertyCategories.Material, Edit = new(){ContentType = new TextureContentType{Usage = TextureContentType.TextureType.Albedo}} }),
        new("Base_Color1", "Base_Color1", PropertyId.Empty, new(){ Name = "Base_Color1", Category = WellKnownPropertyCategories.Material, Edit = new(){ContentType = new TextureContentType{Usage = TextureContentType.TextureType.Albedo}} }),
        new("Base_Color2", "Base_Color2", PropertyId.Empty, new(){ Name = "Base_Color2", Category = WellKnownPropertyCategories.Material, Edit = new(){ContentType = new TextureContentType{Usage = TextureContentType.TextureType.Albedo}} }),
        new("Base_Color3", "Base_Color3", PropertyId.Empty, new(){ Name = "Base_Color3", Category = WellKnownPropertyCategories.Material, Edit = new(){ContentType = new TextureContentType{Usage = TextureContentType.TextureType.Albedo}} }),
        new("NormalMap1", "NormalMap1", PropertyId.Empty, new(){ Name = "NormalMap1", Category = WellKnownPropertyCategories.Material, Edit = new(){ContentType = new TextureContentType{Usage = TextureContentType.TextureType.Normal}} }),
        new("NormalMap2", "NormalMap2", PropertyId.Empty, new(){ Name = "NormalMap2", Category = WellKnownPropertyCategories.Material, Edit = new(){ContentType = new TextureContentType{Usage = TextureContentType.TextureType.Normal}} }),
        new("NormalMap3", "NormalMap3", PropertyId.Empty, new(){ Name = "NormalMap3", Category = WellKnownPropertyCategories.Material, Edit = new(){ContentType = new TextureContentType{Usage = TextureContentType.TextureType.Normal}} }),
        new("MS_Map1", "MS_Map1", PropertyId.Empty, new(){ Name = "MS_Map1", Category = WellKnownPropertyCategories.Material, Edit = new(){ContentType = new TextureContentType{Usage = TextureContentType.TextureType.Albedo}} }),
        new("MS_Map2", "MS_Map2", PropertyId.Empty, new(){ Name = "MS_Map2", Category = WellKnownPropertyCategories.Material, Edit = new(){ContentType = new TextureContentType{Usage = TextureContentType.TextureType.Albedo}} }),
        new("MS_Map3", "MS_Map3", PropertyId.Empty, new(){ Name = "MS_Map3", Category = WellKnownPropertyCategories.Material, Edit = new(){ContentType = new TextureContentType{Usage = TextureContentType.TextureType.Albedo}} }),
        new("Color_Tint", "Color_Tint", PropertyId.Empty, new(){ Name = "Color_Tint", Category = WellKnownPropertyCategories.Material, Edit = new(){ContentType = new TextureContentType{Usage = TextureContentType.TextureType.Albedo}} }),
        new("unity_Lightmaps", "unity_Lightmaps", PropertyId.Empty, new(){ Name = "unity_Lightmaps", Category = WellKnownPropertyCategories.Material, Edit = new(){ContentType = new TextureContentType{Usage = TextureContentType.TextureType.Albedo}} }),
        new("unity_LightmapsInd", "unity_LightmapsInd", PropertyId.Empty, new(){ Name = "unity_LightmapsInd", Category = WellKnownPropertyCategories.Material, Edit = new(){ContentType = new TextureContentType{Usage = TextureContentType.TextureType.Albedo}} }),
        new("unity_ShadowMasks", "unity_ShadowMasks", PropertyId.Empty, new(){ Name = "unity_ShadowMasks", Category = WellKnownPropertyCategories.Material, Edit = new(){ContentType = new TextureContentType{Usage = TextureContentType.TextureType.Albedo}} })
    };
    /// <summary>
    /// Uses the same VectorMatPropInfo type as the vector list but is kept as a separate, empty
    /// list.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new() { 

    };
    /// <summary>
    /// All eight scalars are edited as Float. Tiling defaults to 1 and is the only entry with no
    /// UiRangeMin or UiRangeMax. The other seven use a 0 to 1 range. Dirt_Metalness and
    /// Color_Tint_Mix default to 0, and all the rest default to 1.
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new() { 
        new("Tiling", "Tiling", 1, new(){ Name = "Tiling", Category = WellKnownPropertyCategories.Material, Edit = new(){ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float} }),
        new("Dirt1_Amount", "Dirt1_Amount", 1, new(){ Name = "Dirt1_Amount", Category = WellKnownPropertyCategories.Material, Edit = new(){ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = 0, UiRangeMax = 1} }),
        new("Dirt_Smoothness", "Dirt_Smoothness", 1, new(){ Name = "Dirt_Smoothness", Category = WellKnownPropertyCategories.Material, Edit = new(){ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = 0, UiRangeMax = 1} }),
        new("Dirt_Metalness", "Dirt_Metalness", 0, new(){ Name = "Dirt_Metalness", Category = WellKnownPropertyCategories.Material, Edit = new(){ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = 0, UiRangeMax = 1} }),
        new("Dirt2_Amount", "Dirt2_Amount", 1, new(){ Name = "Dirt2_Amount", Category = WellKnownPropertyCategories.Material, Edit = new(){ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = 0, UiRangeMax = 1} }),
        new("Color_Tint_Mix", "Color_Tint_Mix", 0, new(){ Name = "Color_Tint_Mix", Category = WellKnownPropertyCategories.Material, Edit = new(){ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = 0, UiRangeMax = 1} }),
        new("Emission_Strength", "Emission_Strength", 1, new(){ Name = "Emission_Strength", Category = WellKnownPropertyCategories.Material, Edit = new(){ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = 0, UiRangeMax = 1} }),
        new("Smoothness", "Smoothness", 1, new(){ Name = "Smoothness", Category = WellKnownPropertyCategories.Material, Edit = new(){ ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = 0, UiRangeMax = 1} })
    };
    /// <summary>
    /// Empty, so this shader exposes no boolean properties through this description.
    /// </summary>
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new() { 

    };
    /// <summary>
    /// Empty; together with the no-op upgrade method, no keyword is exposed or rewritten here.
    /// </summary>
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new() { 

    };
    /// <summary>
    /// Get-only, so the property cannot be pointed at another list, though the list itself can
    /// still be added to.
    /// </summary>
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new() { 

    };
}
