/*
 * Describes a matcap shader graph's editable material properties: each entry pairs a display name
 * with a shader property name, a default value and editor metadata, grouped by kind into lists
 * built once in the constructor. Key returns the same string as ShaderGraph_Name.
 * CalculateRenderOrder gives a fixed value, and UpgradeOldShaderKeywords does nothing.
 */
using Velletra.Base;
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.StringProp;
using Velletra.Comm.Prop.TransformProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;
using System.Collections.Generic;
using UnityEngine;

public class GALREVIK_Matcap_ShaderGraphShaderDescription : IShaderDescription
{
      /// <summary>
      /// The keyword array is never read, so this returns 2000 for any input, including null or an
      /// empty array.
      /// </summary>
      public int CalculateRenderOrder(string[] currKeywords)
      {
 return 2000;
      }
      
      /// <summary>
      /// The body is empty, so the component passed in is left exactly as it was.
      /// </summary>
      public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
      {
      }
      
      /// <summary>
      /// Static, so the name can be read without an instance; Key forwards to it, which keeps the
      /// two values identical.
      /// </summary>
      public static string ShaderGraph_Name
      {
          get
          {
              return "Shader Graphs/GALREVIK_Matcap_ShaderGraph";
          }
      }
      
      public string Key
      {
          get
          {
              return ShaderGraph_Name;
          }
      }
        
        /// <summary>
        /// Get-only auto-properties can be assigned only in the constructor. Each read hands back
        /// the same List object, so anything a caller adds or removes is seen by every later reader
        /// of that instance.
        /// </summary>
        public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
        public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
        public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
        public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
        public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
        public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
        public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
        public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }

public GALREVIK_Matcap_ShaderGraphShaderDescription()
{
// Each entry passes the display name, then the shader property name, then the default value, then
// metadata whose Name repeats the display name. The tint defaults to all-zero channels and allows
// HDR and alpha editing.
ColorPropAndShaderKeys = new List<ColorMatPropInfo>()
{
new ColorMatPropInfo("Matcap Tint", "_MatcapAddTint", new Color4F(0.0f, 0.0f, 0.0f, 0.0f),new ColorPropertyMetadata()
{
 Name = "Matcap Tint",
Category = WellKnownPropertyCategories.Material,
Edit = new ColorEditingMetadata()
 {
AllowHdr = true, UsesAlpha = true ,}
}
)
}
;
// Kinds with no properties get empty lists rather than null, so callers can iterate every list
// without a null check.
VectorPropAndShaderKeys = new List<VectorMatPropInfo>()
{
}
;
// All four textures default to PropertyId.Empty. Only the normal map is marked with Normal usage;
// the other three use Standard.
TexturePropAndShaderKeys = new List<TextureMatPropInfo>()
{
new TextureMatPropInfo("Color Map", "_BaseColor", PropertyId.Empty,new LinkPropertyMetadata()
{
 Name = "Color Map",
Category = WellKnownPropertyCategories.Material,
Edit = new LinkEditingMetadata()
 {
ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Standard },}
}
),
new TextureMatPropInfo("Normal Map", "_NormalMap", PropertyId.Empty,new LinkPropertyMetadata()
{
 Name = "Normal Map",
Category = WellKnownPropertyCategories.Material,
Edit = new LinkEditingMetadata()
 {
ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Normal },}
}
),
new TextureMatPropInfo("Masks", "_MaskMap", PropertyId.Empty,new LinkPropertyMetadata()
{
 Name = "Masks",
Category = WellKnownPropertyCategories.Material,
Edit = new LinkEditingMetadata()
 {
ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Standard },}
}
),
new TextureMatPropInfo("Matcap Texture", "_Matcap", PropertyId.Empty,new LinkPropertyMetadata()
{
 Name = "Matcap Texture",
Category = WellKnownPropertyCategories.Material,
Edit = new LinkEditingMetadata()
 {
ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Standard },}
}
)
}
;
UvPropAndShaderKeys = new List<VectorMatPropInfo>()
{
}
;
// The first three scalars default to 1.0 with a UI range of 0 to 1. Reflections and Highlights
// default to 0.0, set no UI range, and use uppercase shader names.
ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>()
{
new ScalarMatPropInfo("Normal Strength", "_NormalStrength", 1.0, new ScalarPropertyMetadata()
{
 Name = "Normal Strength",
Category = WellKnownPropertyCategories.Material,
Edit = new ScalarEditingMetadata()
 {
ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.General, UiRangeMin = 0, UiRangeMax = 1.0, UiIncrement = null}
}
),
new ScalarMatPropInfo("Metallic", "_Metallic", 1.0, new ScalarPropertyMetadata()
{
 Name = "Metallic",
Category = WellKnownPropertyCategories.Material,
Edit = new ScalarEditingMetadata()
 {
ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.General, UiRangeMin = 0, UiRangeMax = 1.0, UiIncrement = null}
}
),
new ScalarMatPropInfo("Smoothness", "_Smoothness", 1.0, new ScalarPropertyMetadata()
{
 Name = "Smoothness",
Category = WellKnownPropertyCategories.Material,
Edit = new ScalarEditingMetadata()
 {
ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.General, UiRangeMin = 0, UiRangeMax = 1.0, UiIncrement = null}
}
),
new ScalarMatPropInfo("Reflections", "_ENVIRONMENTREFLECTIONS", 0.0, new ScalarPropertyMetadata()
{
 Name = "Reflections",
Category = WellKnownPropertyCategories.Material,
Edit = new ScalarEditingMetadata()
 {
ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.General}
}
),
new ScalarMatPropInfo("Highlights", "_SPECULARHIGHLIGHTS", 0.0, new ScalarPropertyMetadata()
{
 Name = "Highlights",
Category = WellKnownPropertyCategories.Material,
Edit = new ScalarEditingMetadata()
 {
ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.General}
}
)
}
;
// The boolean, keyword and custom lists are empty but still created, for the same reason as the
// empty vector and UV lists.
BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>()
{
}
;
KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>()
{
}
;
CustomPropAndShaderKeys = new List<CustomMatPropInfo>()
{
}
;
}
}
