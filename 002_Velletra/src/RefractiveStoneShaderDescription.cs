/*
 * Describes one shader graph to the material system. It gives a lookup key, a fixed render order
 * and a no-op keyword upgrade, plus one list per property kind. Each list entry pairs a display
 * name with a shader-side key, a default value and editing metadata such as category and UI range.
 * Only the color, texture and scalar lists have entries; the vector, UV, boolean, keyword and
 * custom lists start empty. All lists are instance auto-properties, so each description object
 * gets its own fresh list instances.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.Vector2Prop;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;
using static Velletra.Comm.Prop.ScalarProp.ScalarEditingMetadata;
using static Velletra.Comm.Prop.VectorProp.VectorEditingMetadata;
using static Velletra.Comm.Prop.Vector2Prop.Vector2EditingMetadata;
using static Velletra.Comm.Prop.VectorProp.VectorPropertyMetadata;
using static Velletra.Comm.Prop.Vector2Prop.Vector2PropertyMetadata;
using static Velletra.Comm.Prop.WellKnownPropertyCategories;
using static Velletra.Comm.Content.TextureContentType;
using ColorProp = Velletra.Comm.Prop.ColorProp;
using LinkProp = Velletra.Comm.Prop.LinkProp;

/// <summary>
/// Implements IShaderDescription as pure data plus two trivial methods, so callers can treat this
/// shader the same way as any other description.
/// </summary>
public class RefractiveStoneShaderDescription : IShaderDescription
{
 /// <summary>
 /// The keyword array is never read, so every material on this shader gets 3000 whatever its
 /// keywords are, including when the array is empty or null.
 /// </summary>
 public int CalculateRenderOrder(string[] currKeywords)
 {
  return 3000 ;
 }
 /// <summary>
 /// The body is empty, so a material passed in is left exactly as it was, with no keywords added,
 /// removed or renamed.
 /// </summary>
 public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
 {
 }
 /// <summary>
 /// Static so the name can be read without an instance; Key returns this same string, which keeps
 /// the lookup key and the graph name identical.
 /// </summary>
 public static string ShaderGraph_Name => "Shader Graphs/RefractiveStone";
 public string Key => ShaderGraph_Name;
 /// <summary>
 /// The single color entry defaults to all-zero components including alpha; the metadata marks
 /// alpha as used and HDR as not allowed.
 /// </summary>
 public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>()
 {
  new ColorMatPropInfo("TintColor","Color_B3D7E53D",new Color4F(0f,0f,0f,0f),new ColorProp.ColorPropertyMetadata(){ Name="TintColor", Category=WellKnownPropertyCategories.Material, Edit = new ColorProp.ColorEditingMetadata {  AllowHdr =  false, UsesAlpha = true, } }),
 };
 /// <summary>
 /// Left empty: this shader exposes no vector properties.
 /// </summary>
 public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>()
 {
 };
 /// <summary>
 /// Five textures, each starting from PropertyId.Empty. For Albedo, Smoothness and NormalMap the
 /// shader key differs from the display name, while AO and Emissive use their name as the key.
 /// Albedo, AO and Emissive share the same Usage value; Smoothness and NormalMap each use a
 /// different one.
 /// </summary>
 public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>()
 {
  new TextureMatPropInfo("Albedo","Texture2D_A9BEA33E",PropertyId.Empty,new LinkProp.LinkPropertyMetadata(){ Name="Albedo", Category=WellKnownPropertyCategories.Material, Edit = new LinkProp.LinkEditingMetadata{ ContentType= new TextureContentType{ Usage=(TextureType)1} } }),
  new TextureMatPropInfo("Smoothness","Texture2D_4044ABF9",PropertyId.Empty,new LinkProp.LinkPropertyMetadata(){ Name="Smoothness", Category=WellKnownPropertyCategories.Material, Edit = new LinkProp.LinkEditingMetadata{ ContentType= new TextureContentType{ Usage=(TextureType)6} } }),
  new TextureMatPropInfo("AO","AO",PropertyId.Empty,new LinkProp.LinkPropertyMetadata(){ Name="AO", Category=WellKnownPropertyCategories.Material, Edit = new LinkProp.LinkEditingMetadata{ ContentType= new TextureContentType{ Usage=(TextureType)1} } }),
  new TextureMatPropInfo("Emissive","Emissive",PropertyId.Empty,new LinkProp.LinkPropertyMetadata(){ Name="Emissive", Category=WellKnownPropertyCategories.Material, Edit = new LinkProp.LinkEditingMetadata{ ContentType= new TextureContentType{ Usage=(TextureType)1} } }),
  new TextureMatPropInfo("NormalMap","Texture2D_1CDF41B3",PropertyId.Empty,new LinkProp.LinkPropertyMetadata(){ Name="NormalMap", Category=WellKnownPropertyCategories.Material, Edit = new LinkProp.LinkEditingMetadata{ ContentType= new TextureContentType{ Usage=(TextureType)2} } }),
 };
 /// <summary>
 /// Empty; UV entries would use the same VectorMatPropInfo type as the vector list.
 /// </summary>
 public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>()
 {
 };
 /// <summary>
 /// Each default is written as a float literal and then widened to double. Every default lies
 /// inside its UI range. For example, ReflectionStrength starts at 5 within 0 to 20, and Fresnel
 /// starts at 10 within 0 to 100. DistortionStrength's default equals its maximum exactly, because
 /// both are the float 0.1 widened to the same double, 0.100000001490116. RefractionStrength is the
 /// only scalar whose range goes below zero, from about -0.02 to 0.03, with its default of 0 inside
 /// it.
 /// </summary>
 public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>()
 {
  new ScalarMatPropInfo("Saturation","Saturation",(double)1.0f,new ScalarPropertyMetadata(){ Name="Saturation", Category=WellKnownPropertyCategories.Material, Edit =new ScalarEditingMetadata(){ ScalarType=ScalarInterpretationEnum.Linear, UiRangeMin = (double?)0, UiRangeMax = (double?)3, UiIncrement = (double?)null, } }),
  new ScalarMatPropInfo("GlobalAlpha","Vector1_7EB21A19",(double)0f,new ScalarPropertyMetadata(){ Name="GlobalAlpha", Category=WellKnownPropertyCategories.Material, Edit =new ScalarEditingMetadata(){ ScalarType=ScalarInterpretationEnum.Linear, UiRangeMin = (double?)0, UiRangeMax = (double?)1, UiIncrement = (double?)null, } }),
  new ScalarMatPropInfo("Metallic","Vector1_8A829844",(double)0f,new ScalarPropertyMetadata(){ Name="Metallic", Category=WellKnownPropertyCategories.Material, Edit =new ScalarEditingMetadata(){ ScalarType=ScalarInterpretationEnum.Linear, UiRangeMin = (double?)0, UiRangeMax = (double?)1, UiIncrement = (double?)null, } }),
  new ScalarMatPropInfo("SmoothnessMultiplier","Vector1_E38EDAA1",(double)0f,new ScalarPropertyMetadata(){ Name="SmoothnessMultiplier", Category=WellKnownPropertyCategories.Material, Edit =new ScalarEditingMetadata(){ ScalarType=ScalarInterpretationEnum.Linear, UiRangeMin = (double?)0, UiRangeMax = (double?)1, UiIncrement = (double?)null, } }),
  new ScalarMatPropInfo("EmissionStrength","EmissionStrength",(double)1.0f,new ScalarPropertyMetadata(){ Name="EmissionStrength", Category=WellKnownPropertyCategories.Material, Edit =new ScalarEditingMetadata(){ ScalarType=ScalarInterpretationEnum.Linear, UiRangeMin = (double?)0, UiRangeMax = (double?)3, UiIncrement = (double?)null, } }),
  new ScalarMatPropInfo("ReflectionStrength","Vector1_789BDF50",(double)5f,new ScalarPropertyMetadata(){ Name="ReflectionStrength", Category=WellKnownPropertyCategories.Material, Edit =new ScalarEditingMetadata(){ ScalarType=ScalarInterpretationEnum.Linear, UiRangeMin = (double?)0, UiRangeMax = (double?)20, UiIncrement = (double?)null, } }),
  new ScalarMatPropInfo("NormalStrength","Vector1_468804F4",(double)0f,new ScalarPropertyMetadata(){ Name="NormalStrength", Category=WellKnownPropertyCategories.Material, Edit =new ScalarEditingMetadata(){ ScalarType=ScalarInterpretationEnum.Linear, UiRangeMin = (double?)0, UiRangeMax = (double?)12, UiIncrement = (double?)null, } }),
  new ScalarMatPropInfo("FakeRefractionBendFrequency","Vector1_CADFB8DE",(double)1.0f,new ScalarPropertyMetadata(){ Name="FakeRefractionBendFrequency", Category=WellKnownPropertyCategories.Material, Edit =new ScalarEditingMetadata(){ ScalarType=ScalarInterpretationEnum.Linear, UiRangeMin = (double?)0, UiRangeMax = (double?)100, UiIncrement = (double?)null, } }),
  new ScalarMatPropInfo("DistortionStrength","Vector1_28CE5767",(double)0.100000001490116f,new ScalarPropertyMetadata(){ Name="DistortionStrength", Category=WellKnownPropertyCategories.Material, Edit =new ScalarEditingMetadata(){ ScalarType=ScalarInterpretationEnum.Linear, UiRangeMin = (double?)0, UiRangeMax = (double?)0.100000001490116, UiIncrement = (double?)null, } }),
  new ScalarMatPropInfo("RefractionStrength","Vector1_460234BE",(double)0f,new ScalarPropertyMetadata(){ Name="RefractionStrength", Category=WellKnownPropertyCategories.Material, Edit =new ScalarEditingMetadata(){ ScalarType=ScalarInterpretationEnum.Linear, UiRangeMin = (double?)-0.0199999995529652, UiRangeMax = (double?)0.0299999993294477, UiIncrement = (double?)null, } }),
  new ScalarMatPropInfo("RefractionBendScale","Vector1_DDEBD32E",(double)0f,new ScalarPropertyMetadata(){ Name="RefractionBendScale", Category=WellKnownPropertyCategories.Material, Edit =new ScalarEditingMetadata(){ ScalarType=ScalarInterpretationEnum.Linear, UiRangeMin = (double?)0, UiRangeMax = (double?)2, UiIncrement = (double?)null, } }),
  new ScalarMatPropInfo("Fresnel","Vector1_7EDF9409",(double)10f,new ScalarPropertyMetadata(){ Name="Fresnel", Category=WellKnownPropertyCategories.Material, Edit =new ScalarEditingMetadata(){ ScalarType=ScalarInterpretationEnum.Linear, UiRangeMin = (double?)0, UiRangeMax = (double?)100, UiIncrement = (double?)null, } }),
 };
 /// <summary>
 /// Empty: no boolean properties are exposed.
 /// </summary>
 public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo>()
 {
 };
 /// <summary>
 /// Empty: no keyword properties, consistent with CalculateRenderOrder and UpgradeOldShaderKeywords
 /// never using keywords.
 /// </summary>
 public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo>()
 {
 };
 /// <summary>
 /// Empty: no custom properties.
 /// </summary>
 public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo>()
 {
 };
}
