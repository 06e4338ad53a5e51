/*
 * Describes one transparent depth-fade shader to the material system, so that a material using it
 * can be edited and kept in sync as named properties. The shader is identified by a fixed
 * shader-graph name, and it always draws in the transparent render queue. Its editable values are
 * split into typed lists of entries. Each entry pairs a display name and a shader property name
 * with a default value and editor metadata. Four texture entries also get a UV offset entry, which
 * is listed separately under the same shader property name.
 */
using System;
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;
using UnityEngine;
using UnityEngine.Rendering;
using Object = UnityEngine.Object;

/// <summary>
/// This class describes, for the Velletra material system, every property of the depth-fade
/// transparent shader that can be edited and synchronised.
/// </summary>
public class PBR_DepthFade_TransparentShaderDescription : IShaderDescription
{
    /// <summary>
    /// Ignores the keywords and returns 3000, which is Unity's RenderQueue.Transparent value, so
    /// every keyword combination of this shader sorts with transparent geometry.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
        => 3000;

    /// <summary>
    /// Has no body, so a component passed here is left unchanged and materials of this shader keep
    /// whatever keywords they already hold.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {

    }

    /// <summary>
    /// Static so the name can be read without an instance of the description.
    /// </summary>
    public static string ShaderGraph_Name => "Custom/PBR_DepthFade_Transparent";
    /// <summary>
    /// The lookup key is the same string as the shader-graph name, so the key and the shader name
    /// cannot drift apart.
    /// </summary>
    public string Key => ShaderGraph_Name;

    /// <summary>
    /// Holds one colour, whose default is opaque white (all four channels 1). Its metadata turns
    /// off HDR editing and exposes the alpha channel.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>
    {
        new ColorMatPropInfo("Emission Color", "_EmissionColor", new Color4F(1.000f, 1.000f, 1.000f, 1.000f), new ColorPropertyMetadata
        { Name = "Emission Color", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata { AllowHdr = false, UsesAlpha = true } }),
    };

    /// <summary>
    /// Empty because the only vector values this shader exposes are the UV offsets, which live in
    /// the UV list.
    /// </summary>
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
    {

    };

    /// <summary>
    /// Five textures, each with PropertyId.Empty as its default link. The usage hint differs per
    /// map: NonColor for metallic, NormalMap for normal, and Default for the base, occlusion and
    /// "_texcoord" entries. The "_texcoord" entry has an empty display name, and that name is used
    /// as it stands.
    /// </summary>
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>
    {
        new TextureMatPropInfo("Base Map", "_BaseMap", PropertyId.Empty, new LinkPropertyMetadata { Name = "Base Map", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new TextureContentType{ Usage = TextureContentType.TextureType.Default } } }),
new TextureMatPropInfo("Metallic Map", "_MetallicMap", PropertyId.Empty, new LinkPropertyMetadata { Name = "Metallic Map", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new TextureContentType{ Usage = TextureContentType.TextureType.NonColor } } }),
new TextureMatPropInfo("Normal Map", "_NormalMap", PropertyId.Empty, new LinkPropertyMetadata { Name = "Normal Map", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new TextureContentType{ Usage = TextureContentType.TextureType.NormalMap } } }),
new TextureMatPropInfo("Occlusion Map", "_OcclusionMap", PropertyId.Empty, new LinkPropertyMetadata { Name = "Occlusion Map", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new TextureContentType{ Usage = TextureContentType.TextureType.Default } } }),
new TextureMatPropInfo("", "_texcoord", PropertyId.Empty, new LinkPropertyMetadata { Name = "", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata{ ContentType = new TextureContentType{ Usage = TextureContentType.TextureType.Default } } }),
    };

    /// <summary>
    /// Each of the first four entries uses the shader property name of a texture and takes its
    /// value from a generator reference. That reference is a PropertyId built from the sanitised
    /// string "_Uvs", which is the same string that names the last entry. The last entry defaults
    /// to Float4.BasicRect and is the only one not marked Advanced. All five are edited as a Rect.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
    {
new VectorMatPropInfo("Base Map_Uvs", "_BaseMap", new VectorGeneratorRef(new PropertyId(PropertyId.SanitizePropertyPathName("_Uvs"))), new VectorPropertyMetadata { Name = "Base Map UV Offset", Category = WellKnownPropertyCategories.Material, Edit = new VectorEditingMetadata{Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Rect}, Advanced = true }),
new VectorMatPropInfo("Metallic Map_Uvs", "_MetallicMap", new VectorGeneratorRef(new PropertyId(PropertyId.SanitizePropertyPathName("_Uvs"))), new VectorPropertyMetadata { Name = "Metallic Map UV Offset", Category = WellKnownPropertyCategories.Material, Edit = new VectorEditingMetadata{Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Rect}, Advanced = true }),
new VectorMatPropInfo("Normal Map_Uvs", "_NormalMap", new VectorGeneratorRef(new PropertyId(PropertyId.SanitizePropertyPathName("_Uvs"))), new VectorPropertyMetadata { Name = "Normal Map UV Offset", Category = WellKnownPropertyCategories.Material, Edit = new VectorEditingMetadata{Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Rect}, Advanced = true }),
new VectorMatPropInfo("Occlusion Map_Uvs", "_OcclusionMap", new VectorGeneratorRef(new PropertyId(PropertyId.SanitizePropertyPathName("_Uvs"))), new VectorPropertyMetadata { Name = "Occlusion Map UV Offset", Category = WellKnownPropertyCategories.Material, Edit = new VectorEditingMetadata{Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Rect}, Advanced = true }),
new VectorMatPropInfo("_Uvs", "_texcoord", Float4.BasicRect, new VectorPropertyMetadata { Name = " UV Offset", Category = WellKnownPropertyCategories.Material, Edit = new VectorEditingMetadata{Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Rect}, Advanced = false }),

    };

    /// <summary>
    /// Seven scalars. Alpha cutoff, smoothness and transparent show a 0 to 1 slider range in the
    /// editor. The other four have no UI range or increment set. DepthFade defaults to 0.1 and is
    /// written as a float literal, while the rest are double literals.
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>
    {
        new ScalarMatPropInfo("Alpha Cutoff ", "_AlphaCutoff", 0.500, new ScalarPropertyMetadata { Name = "Alpha Cutoff ", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.None, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null } }),
new ScalarMatPropInfo("Smoothness", "_Smoothness", 1.000, new ScalarPropertyMetadata { Name = "Smoothness", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.None, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null } }),
new ScalarMatPropInfo("Transparent", "_Transparent", 1.000, new ScalarPropertyMetadata { Name = "Transparent", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.None, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null } }),
new ScalarMatPropInfo("DepthFade", "_DepthFade", 0.100f, new ScalarPropertyMetadata { Name = "DepthFade", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.None, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
new ScalarMatPropInfo("Specular Highlights", "_SpecularHighlights", 1.000, new ScalarPropertyMetadata { Name = "Specular Highlights", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.None, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
new ScalarMatPropInfo("Environment Reflections", "_EnvironmentReflections", 1.000, new ScalarPropertyMetadata { Name = "Environment Reflections", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.None, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
new ScalarMatPropInfo("Receive Shadows", "_ReceiveShadows", 1.000, new ScalarPropertyMetadata { Name = "Receive Shadows", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.None, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),

    };

    /// <summary>
    /// No boolean properties are exposed; the list is empty rather than null, so enumerating it
    /// yields no entries.
    /// </summary>
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo>
    {

    };

    /// <summary>
    /// No shader keywords are mapped to properties, which matches CalculateRenderOrder not reading
    /// keywords.
    /// </summary>
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo>
    {

    };

    /// <summary>
    /// No custom properties are described for this shader.
    /// </summary>
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo>
    {

    };
}
