/*
 * Declares a single shader graph's editable material properties. It maps each editor-facing id to
 * a shader property name, a default value and editing metadata, and sorts these into eight typed
 * lists. The constructor builds every list once per instance. The getters then return those same
 * list objects, so no later call is needed before reading them. The render-order and
 * keyword-upgrade members ignore their inputs, so the fixed property tables are the only
 * per-shader data this type supplies.
 */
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
using System.Collections.Generic;
using UnityEngine;
using VectorInterpretationEnum = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum;

/// <summary>
/// Describes one shader. It stores no material values of its own; it only supplies the fixed tables
/// and constants that the IShaderDescription contract asks for.
/// </summary>
public class SSSSkinSpecularsetupOpaqueShaderDescription : IShaderDescription
{
    /// <summary>
    /// The keyword array is never read, so the result does not depend on which keywords are
    /// enabled. An empty array, a null array or any set of keywords all return the same value.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        // Every call returns this single value and nothing is added to it. A keyword-based
        // adjustment would have to be applied to this variable before the return.
        int baseRenderDepth = 2000;

        return baseRenderDepth;
    }

    /// <summary>
    /// The body is empty, so calling this leaves the passed component exactly as it was, including
    /// when it is null. A caller can invoke it for any material without a null or state check.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {

    }

    /// <summary>
    /// Static so the shader graph name can be read without constructing an instance. Building an
    /// instance runs the constructor and allocates all eight lists, so the static form avoids that
    /// cost when only the name is needed.
    /// </summary>
    public static string ShaderGraph_Name => "Ciconia Studio/CS_Skin/URP/SSS Skin (Specular setup) Opaque";
    /// <summary>
    /// Returns the static name, so the instance Key always equals ShaderGraph_Name. A lookup keyed
    /// by either form finds the same description.
    /// </summary>
    public string Key => ShaderGraph_Name;

    /// <summary>
    /// Has five entries: base, specular, emission, translucency and skin-tone colours. Each one
    /// sets UsesAlpha to true. Only the emission entry allows HDR values.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
    /// <summary>
    /// Holds one Untyped four-component entry. Its label splits it into XY tiling and ZW offset,
    /// and its default of (1, 1, 0, 0) therefore means tiling 1 by 1 with zero offset.
    /// </summary>
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
    /// <summary>
    /// Has seven texture slots, each starting at PropertyId.Empty. They differ in content usage:
    /// the normal map is tagged Normals, the specular map is tagged Smoothness, and the other five
    /// are tagged Color.
    /// </summary>
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
    /// <summary>
    /// Has one entry per texture slot, seven in total, in the same order as the texture list. Each
    /// entry reuses its texture's shader key rather than a key of its own, and takes its value from
    /// a generator reference to "_Uvs" instead of a literal. Each is also marked Advanced, and its
    /// display name ends in "UV Offset" while its id ends in "_Uvs".
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
    /// <summary>
    /// Has thirty-five Float scalars. Values that read as switches, such as _EnableSkinTone or
    /// _VisualizeTranslucency, are stored here with defaults of 0 or 1, because the boolean and
    /// keyword lists are empty.
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
    /// <summary>
    /// Empty for this shader, but never null, so callers can iterate it without a check.
    /// </summary>
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
    /// <summary>
    /// Empty as well. Since no keyword entries exist, no property here is tied to a shader keyword.
    /// </summary>
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
    /// <summary>
    /// Empty and non-null, like the boolean and keyword lists.
    /// </summary>
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }


    /// <summary>
    /// Builds each list in a local variable and then assigns it to the matching get-only property,
    /// so the properties are set only here. The getters return the same List objects, which stay
    /// mutable, so a caller that adds to or removes from one changes it for every later reader of
    /// that instance. Each new instance gets fresh lists.
    /// </summary>
    public SSSSkinSpecularsetupOpaqueShaderDescription()
    {
        // Each entry passes the same text as its id and as its metadata Name. The second argument
        // is the shader property name. For example, the specular colour defaults to white RGB with
        // alpha 0, while emission and skin tone default to all zeros. The labels "Intensity(A)"
        // and "Desaturate(A)" mark the alpha channel as carrying a separate value. Changing the id
        // without also changing the metadata Name makes the two strings disagree.
        var colorProps = new List<ColorMatPropInfo>()
        {
            new ColorMatPropInfo("Color -->BaseColor Intensity(A)", "_BaseColor", new Color4F(1, 1, 1, 1), new ColorPropertyMetadata() { Name = "Color -->BaseColor Intensity(A)", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata() {AllowHdr = false, UsesAlpha = true}}),
new ColorMatPropInfo("Specular Color -->Desaturate(A)", "_SpecularColor", new Color4F(1, 1, 1, 0), new ColorPropertyMetadata() { Name = "Specular Color -->Desaturate(A)", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata() {AllowHdr = false, UsesAlpha = true}}),
new ColorMatPropInfo("Emission Color", "_EmissionColor", new Color4F(0, 0, 0, 0), new ColorPropertyMetadata() { Name = "Emission Color", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata() {AllowHdr = true, UsesAlpha = true}}),
new ColorMatPropInfo("Translucency Color", "_TranslucencyColor", new Color4F(1, 1, 1, 1), new ColorPropertyMetadata() { Name = "Translucency Color", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata() {AllowHdr = false, UsesAlpha = true}}),
new ColorMatPropInfo("Color", "_SkinTone", new Color4F(0, 0, 0, 0), new ColorPropertyMetadata() { Name = "Color", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata() {AllowHdr = false, UsesAlpha = true}}),
}; ColorPropAndShaderKeys = colorProps;

        // In the scalar list, every default that has a UI range lies inside it. For example,
        // Brightness is 1 within 1–8, Scattering is 1 within 1–10, and Spread is 0.5 within 0–1.
        // Null bounds leave the value unbounded, and no entry sets an increment. Values such as
        // 0.300000011920929 and -0.100000001490116 are the floats 0.3f and 0.1f widened to double.
        // Some ids differ only slightly: "Invert " has a trailing space that "Invert" lacks, and
        // "Power" differs from "Power-758". The three final lists are created empty, but their
        // properties are still assigned.
        var vecProps = new List<VectorMatPropInfo>()
        {
new VectorMatPropInfo("Global --> XY(TilingXY) - ZW(OffsetXY)", "_GlobalXYTilingXYZWOffsetXY", new Float4(1, 1, 0, 0), new VectorPropertyMetadata() { Name = "Global --> XY(TilingXY) - ZW(OffsetXY)", Category = WellKnownPropertyCategories.Material, Edit = new VectorEditingMetadata() {Usage = VectorInterpretationEnum.Untyped}}),
}; VectorPropAndShaderKeys = vecProps; var texProps = new List<TextureMatPropInfo>()
        {
new TextureMatPropInfo("Base Color", "_BaseMap", PropertyId.Empty, new LinkPropertyMetadata() { Name = "Base Color", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata() {ContentType = new TextureContentType() {Usage = TextureContentType.TextureType.Color}}}),
new TextureMatPropInfo("Normal Map", "_BumpMap", PropertyId.Empty, new LinkPropertyMetadata() { Name = "Normal Map", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata() {ContentType = new TextureContentType() {Usage = TextureContentType.TextureType.Normals}}}),
new TextureMatPropInfo("Specular Map -->Smoothness(A)", "_SpecGlossMap", PropertyId.Empty, new LinkPropertyMetadata() { Name = "Specular Map -->Smoothness(A)", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata() {ContentType = new TextureContentType() {Usage = TextureContentType.TextureType.Smoothness}}}),
new TextureMatPropInfo("Height Map", "_ParallaxMap", PropertyId.Empty, new LinkPropertyMetadata() { Name = "Height Map", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata() {ContentType = new TextureContentType() {Usage = TextureContentType.TextureType.Color}}}),
new TextureMatPropInfo("Ambient Occlusion Map", "_OcclusionMap", PropertyId.Empty, new LinkPropertyMetadata() { Name = "Ambient Occlusion Map", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata() {ContentType = new TextureContentType() {Usage = TextureContentType.TextureType.Color}}}),
new TextureMatPropInfo("Emission Map", "_EmissionMap", PropertyId.Empty, new LinkPropertyMetadata() { Name = "Emission Map", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata() {ContentType = new TextureContentType() {Usage = TextureContentType.TextureType.Color}}}),
new TextureMatPropInfo("Translucency Map (R) -->Mask(A)", "_TranslucencyMapRMaskA", PropertyId.Empty, new LinkPropertyMetadata() { Name = "Translucency Map (R) -->Mask(A)", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata() {ContentType = new TextureContentType() {Usage = TextureContentType.TextureType.Color}}}),
}; TexturePropAndShaderKeys = texProps; var uvProps = new List<VectorMatPropInfo>()
        {
new VectorMatPropInfo("Base Color_Uvs", "_BaseMap", new VectorGeneratorRef(new PropertyId("_Uvs")), new VectorPropertyMetadata() { Name = "Base Color UV Offset", Category = WellKnownPropertyCategories.Material, Edit = new VectorEditingMetadata() {Usage = VectorInterpretationEnum.UvChannel0}, Advanced = true}),
new VectorMatPropInfo("Normal Map_Uvs", "_BumpMap", new VectorGeneratorRef(new PropertyId("_Uvs")), new VectorPropertyMetadata() { Name = "Normal Map UV Offset", Category = WellKnownPropertyCategories.Material, Edit = new VectorEditingMetadata() {Usage = VectorInterpretationEnum.UvChannel0}, Advanced = true}),
new VectorMatPropInfo("Specular Map -->Smoothness(A)_Uvs", "_SpecGlossMap", new VectorGeneratorRef(new PropertyId("_Uvs")), new VectorPropertyMetadata() { Name = "Specular Map -->Smoothness(A) UV Offset", Category = WellKnownPropertyCategories.Material, Edit = new VectorEditingMetadata() {Usage = VectorInterpretationEnum.UvChannel0}, Advanced = true}),
new VectorMatPropInfo("Height Map_Uvs", "_ParallaxMap", new VectorGeneratorRef(new PropertyId("_Uvs")), new VectorPropertyMetadata() { Name = "Height Map UV Offset", Category = WellKnownPropertyCategories.Material, Edit = new VectorEditingMetadata() {Usage = VectorInterpretationEnum.UvChannel0}, Advanced = true}),
new VectorMatPropInfo("Ambient Occlusion Map_Uvs", "_OcclusionMap", new VectorGeneratorRef(new PropertyId("_Uvs")), new VectorPropertyMetadata() { Name = "Ambient Occlusion Map UV Offset", Category = WellKnownPropertyCategories.Material, Edit = new VectorEditingMetadata() {Usage = VectorInterpretationEnum.UvChannel0}, Advanced = true}),
new VectorMatPropInfo("Emission Map_Uvs", "_EmissionMap", new VectorGeneratorRef(new PropertyId("_Uvs")), new VectorPropertyMetadata() { Name = "Emission Map UV Offset", Category = WellKnownPropertyCategories.Material, Edit = new VectorEditingMetadata() {Usage = VectorInterpretationEnum.UvChannel0}, Advanced = true}),
new VectorMatPropInfo("Translucency Map (R) -->Mask(A)_Uvs", "_TranslucencyMapRMaskA", new VectorGeneratorRef(new PropertyId("_Uvs")), new VectorPropertyMetadata() { Name = "Translucency Map (R) -->Mask(A) UV Offset", Category = WellKnownPropertyCategories.Material, Edit = new VectorEditingMetadata() {Usage = VectorInterpretationEnum.UvChannel0}, Advanced = true}),
}; UvPropAndShaderKeys = uvProps; var scalarProps = new List<ScalarMatPropInfo>()
        {
new ScalarMatPropInfo("Invert Alpha", "_InvertABaseColor1", 0, new ScalarPropertyMetadata() { Name = "Invert Alpha", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() {ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = null, UiRangeMax = null, UiIncrement = null}}),
new ScalarMatPropInfo("Saturation", "_Saturation", 0, new ScalarPropertyMetadata() { Name = "Saturation", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() {ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = null, UiRangeMax = null, UiIncrement = null}}),
new ScalarMatPropInfo("Brightness", "_Brightness", 1, new ScalarPropertyMetadata() { Name = "Brightness", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() {ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = 1, UiRangeMax = 8, UiIncrement = null}}),
new ScalarMatPropInfo("Normal Intensity", "_BumpScale", 0.300000011920929, new ScalarPropertyMetadata() { Name = "Normal Intensity", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() {ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = null, UiRangeMax = null, UiIncrement = null}}),
new ScalarMatPropInfo("Specular Intensity", "_SpecularIntensity", 0.200000002980232, new ScalarPropertyMetadata() { Name = "Specular Intensity", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() {ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = 0, UiRangeMax = 2, UiIncrement = null}}),
new ScalarMatPropInfo("Smoothness", "_Glossiness", 0.5, new ScalarPropertyMetadata() { Name = "Smoothness", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() {ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = 0, UiRangeMax = 2, UiIncrement = null}}),
new ScalarMatPropInfo("Source", "_Source", 0, new ScalarPropertyMetadata() { Name = "Source", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() {ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = null, UiRangeMax = null, UiIncrement = null}}),
new ScalarMatPropInfo("Intensity", "_FresnelIntensity", 0, new ScalarPropertyMetadata() { Name = "Intensity", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() {ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = null, UiRangeMax = null, UiIncrement = null}}),
new ScalarMatPropInfo("Ambient", "_FresnelBias", 0, new ScalarPropertyMetadata() { Name = "Ambient", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() {ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null}}),
new ScalarMatPropInfo("Power", "_Fresnelpower", 3, new ScalarPropertyMetadata() { Name = "Power", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() {ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = null, UiRangeMax = null, UiIncrement = null}}),
new ScalarMatPropInfo("Height Scale", "_Parallax", 0, new ScalarPropertyMetadata() { Name = "Height Scale", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() {ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = -0.100000001490116, UiRangeMax = 0.100000001490116, UiIncrement = null}}),
new ScalarMatPropInfo("Ao Intensity", "_OcclusionStrength", 1, new ScalarPropertyMetadata() { Name = "Ao Intensity", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() {ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = 0, UiRangeMax = 2, UiIncrement = null}}),
new ScalarMatPropInfo("EmissionIntensity", "_EmissionIntensity", 1, new ScalarPropertyMetadata() { Name = "EmissionIntensity", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() {ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = 0, UiRangeMax = 2, UiIncrement = null}}),
new ScalarMatPropInfo("Visualize Translucency", "_VisualizeTranslucency", 0, new ScalarPropertyMetadata() { Name = "Visualize Translucency", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() {ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = null, UiRangeMax = null, UiIncrement = null}}),
new ScalarMatPropInfo("Light Intensity", "_LightIntensityToggle", 1, new ScalarPropertyMetadata() { Name = "Light Intensity", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() {ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = null, UiRangeMax = null, UiIncrement = null}}),
new ScalarMatPropInfo("Light Attenuation", "_LightAttenuationTranslucency", 0, new ScalarPropertyMetadata() { Name = "Light Attenuation", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() {ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null}}),
new ScalarMatPropInfo("SaturateTraslucency", "_SaturateTraslucency", 1, new ScalarPropertyMetadata() { Name = "SaturateTraslucency", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() {ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = 0, UiRangeMax = 2, UiIncrement = null}}),
new ScalarMatPropInfo("Invert ", "_InvertTranslucencyMap", 0, new ScalarPropertyMetadata() { Name = "Invert ", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() {ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = null, UiRangeMax = null, UiIncrement = null}}),
new ScalarMatPropInfo("StrengthTranslucency", "_StrengthTranslucency", 1, new ScalarPropertyMetadata() { Name = "StrengthTranslucency", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() {ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null}}),
new ScalarMatPropInfo("Contrast", "_ContrastTranslucency", 0, new ScalarPropertyMetadata() { Name = "Contrast", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() {ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = null, UiRangeMax = null, UiIncrement = null}}),
new ScalarMatPropInfo("Spread", "_SpreadTranslucency", 0.5, new ScalarPropertyMetadata() { Name = "Spread", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() {ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null}}),
new ScalarMatPropInfo("Power-758", "_Power", 1, new ScalarPropertyMetadata() { Name = "Power-758", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() {ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = 0, UiRangeMax = 10, UiIncrement = null}}),
new ScalarMatPropInfo("Normal Contribution", "_NormalTranslucency", 0, new ScalarPropertyMetadata() { Name = "Normal Contribution", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() {ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = 0, UiRangeMax = 2, UiIncrement = null}}),
new ScalarMatPropInfo("Scattering", "_Scattering", 1, new ScalarPropertyMetadata() { Name = "Scattering", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() {ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = 1, UiRangeMax = 10, UiIncrement = null}}),
new ScalarMatPropInfo("Exclude - Use Translucency Alpha", "_MaskTranslucency", 0, new ScalarPropertyMetadata() { Name = "Exclude - Use Translucency Alpha", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() {ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = null, UiRangeMax = null, UiIncrement = null}}),
new ScalarMatPropInfo("Invert", "_InvertTranslucencyAlpha", 0, new ScalarPropertyMetadata() { Name = "Invert", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() {ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = null, UiRangeMax = null, UiIncrement = null}}),
new ScalarMatPropInfo("Ambient Power", "_AmbientTranslucency1", 0, new ScalarPropertyMetadata() { Name = "Ambient Power", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() {ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = null, UiRangeMax = null, UiIncrement = null}}),
new ScalarMatPropInfo("Thickness", "_ThicknessTranslucency", 0, new ScalarPropertyMetadata() { Name = "Thickness", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() {ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null}}),
new ScalarMatPropInfo("Desaturate", "_DesaturateAmbientTranslucency", 0.5, new ScalarPropertyMetadata() { Name = "Desaturate", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() {ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null}}),
new ScalarMatPropInfo("Enable", "_EnableSkinTone", 0, new ScalarPropertyMetadata() { Name = "Enable", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() {ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = null, UiRangeMax = null, UiIncrement = null}}),
new ScalarMatPropInfo("Skin Blend", "_SkinBlend", 1, new ScalarPropertyMetadata() { Name = "Skin Blend", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() {ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null}}),
new ScalarMatPropInfo("Blend Mode", "_SkinBlendMode", 0, new ScalarPropertyMetadata() { Name = "Blend Mode", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() {ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = null, UiRangeMax = null, UiIncrement = null}}),
new ScalarMatPropInfo("ExcludeUseTranslucencyAlpha", "_ExcludeUseTranslucencyAlpha", 0, new ScalarPropertyMetadata() { Name = "ExcludeUseTranslucencyAlpha", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() {ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = null, UiRangeMax = null, UiIncrement = null}}),
new ScalarMatPropInfo("Skin Contrast", "_ContrastSkin", 1, new ScalarPropertyMetadata() { Name = "Skin Contrast", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() {ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = null, UiRangeMax = null, UiIncrement = null}}),
new ScalarMatPropInfo("Fill", "_SkinFill", 0, new ScalarPropertyMetadata() { Name = "Fill", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata() {ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = null, UiRangeMax = null, UiIncrement = null}}),
}; ScalarPropAndShaderKeys = scalarProps; var boolProps = new List<BooleanMatPropInfo>()
        {
}; BooleanPropAndShaderKeys = boolProps; var keywordProps = new List<KeywordMatPropInfo>()
        {
}; KeywordPropAndShaderKeys = keywordProps; var customProps = new List<CustomMatPropInfo>()
        {
}; CustomPropAndShaderKeys = customProps; }
}
