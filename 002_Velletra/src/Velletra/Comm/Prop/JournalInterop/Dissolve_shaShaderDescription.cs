/*
 * Describes one shader graph to the property system. The constructor fills eight get-only lists,
 * one per property kind, with entries that pair a label, a shader property key, a default value
 * and editing metadata. Four of those lists stay empty. Key ties an instance to the shader by
 * returning the same string as the static ShaderGraph_Name. The render order is a fixed value that
 * does not depend on the keywords passed in.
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

                          
namespace Velletra.Comm.Prop.JournalInterop
{
    using Comm = global::Velletra.Comm;
	public class Dissolve_shaShaderDescription : IShaderDescription
    {
        #region ShaderPropertyNames
		/// <summary>
		/// Static, so the shader path can be read without an instance. Key forwards to it, so
		/// changing this string also changes every instance's Key.
		/// </summary>
		public static string ShaderGraph_Name { get { return "Shader Graphs/Dissolve_sha"; } }
        #endregion


        public string Key { get { return ShaderGraph_Name; } }

        /// <summary>
        /// Get-only auto-properties can only be assigned in the constructor. Each list is assigned
        /// there and then filled through a local alias, which works because the alias and the
        /// property refer to the same List object.
        /// </summary>
        public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
		public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
		public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
		public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
		public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
		public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
		public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
		public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }


        /// <summary>
        /// The body never reads currKeywords, so any array, including null or an empty one, yields
        /// 3000.
        /// </summary>
        public int CalculateRenderOrder(string[] currKeywords)
		{
			return 3000;
		}

        public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma){}

        

        public Dissolve_shaShaderDescription()
        {
            // The list is stored in the property before the Add calls, and later additions land in
            // that same list. Add appends, so entries keep the order written here.
            var colorProps = new List<ColorMatPropInfo>();
			ColorPropAndShaderKeys = colorProps;
			
			// In every entry in this file the first string equals the metadata Name, while the
			// second string is a separate key. When renaming a property, keep the first string and
			// Name in step, and change the key only if the shader's key changes too.
			colorProps.Add(new ColorMatPropInfo("Albedo Color", "_Albedo_Color", new Color4F(1, 0.240566f, 0.931502f, 0), new Velletra.Comm.Prop.ColorProp.ColorPropertyMetadata()
			{
                Name = ("Albedo Color"),
				Category = WellKnownPropertyCategories.Material,
				Edit = new ColorEditingMetadata() { AllowHdr = true, UsesAlpha = true }
            }));
            
            colorProps.Add(new ColorMatPropInfo("Edge Color", "_Edge_Color", new Color4F(0, 0, 0, 0), new Velletra.Comm.Prop.ColorProp.ColorPropertyMetadata()
			{
                Name = ("Edge Color"),
				Category = WellKnownPropertyCategories.Material,
				Edit = new ColorEditingMetadata() { AllowHdr = true, UsesAlpha = true }
            }));
            

            var vectorProps = new List<VectorMatPropInfo>();
			VectorPropAndShaderKeys = vectorProps;
			
			// Both vector entries use Generic interpretation. Only their names, keys and defaults
			// differ: this one is all zeros, and Dissolve Tiling below starts at 4, 4, 0, 0.
			vectorProps.Add(new VectorMatPropInfo("Thichkness Map Offset", "_Thichkness_Map_Offset", new Float4(0, 0, 0, 0), new Velletra.Comm.Prop.VectorProp.VectorPropertyMetadata()
			{
                Name = ("Thichkness Map Offset"),
				Category = WellKnownPropertyCategories.Material,
				Edit = new VectorEditingMetadata() { Usage = Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Generic }
            }));
            
            vectorProps.Add(new VectorMatPropInfo("Dissolve Tiling", "Dissolve_Tiling", new Float4(4, 4, 0, 0), new Velletra.Comm.Prop.VectorProp.VectorPropertyMetadata()
			{
                Name = ("Dissolve Tiling"),
				Category = WellKnownPropertyCategories.Material,
				Edit = new VectorEditingMetadata() { Usage = Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Generic }
            }));
            

            var textureProps = new List<TextureMatPropInfo>();
			TexturePropAndShaderKeys = textureProps;
			
			// All four texture entries share the same Map2d content type and the same
			// PropertyId.Empty default. Only their labels and keys differ.
			textureProps.Add(new TextureMatPropInfo("Dissolve Map 2", "_Dissolve_Map_2", PropertyId.Empty, new Velletra.Comm.Prop.LinkProp.LinkPropertyMetadata()
			{
                Name = ("Dissolve Map 2"),
				Category = WellKnownPropertyCategories.Material,
				Edit = new LinkEditingMetadata() { ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Map2d } }
            }));
            
            textureProps.Add(new TextureMatPropInfo("Dissolve Map", "_Dissolve_Map", PropertyId.Empty, new Velletra.Comm.Prop.LinkProp.LinkPropertyMetadata()
			{
                Name = ("Dissolve Map"),
				Category = WellKnownPropertyCategories.Material,
				Edit = new LinkEditingMetadata() { ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Map2d } }
            }));
            
            textureProps.Add(new TextureMatPropInfo("Albedo", "_Albedo", PropertyId.Empty, new Velletra.Comm.Prop.LinkProp.LinkPropertyMetadata()
			{
                Name = ("Albedo"),
				Category = WellKnownPropertyCategories.Material,
				Edit = new LinkEditingMetadata() { ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Map2d } }
            }));
            
            textureProps.Add(new TextureMatPropInfo("Thickness Map", "_Thickness_Map", PropertyId.Empty, new Velletra.Comm.Prop.LinkProp.LinkPropertyMetadata()
			{
                Name = ("Thickness Map"),
				Category = WellKnownPropertyCategories.Material,
				Edit = new LinkEditingMetadata() { ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Map2d } }
            }));
            

            // Set to an empty list so the property is never null, even though no UV entries are
            // defined.
            UvPropAndShaderKeys = new List<VectorMatPropInfo>();
			

            var scalarProps = new List<ScalarMatPropInfo>();
			ScalarPropAndShaderKeys = scalarProps;
			
			// Scalar defaults are doubles written out from float values. For example, 0.1f widened
			// to double is 0.100000001490116, so this default equals the float 0.1 rather than the
			// double 0.1.
			scalarProps.Add(new ScalarMatPropInfo("Edge Thickness", "_Edge_Thickness", 0.100000001490116, new Velletra.Comm.Prop.ScalarProp.ScalarPropertyMetadata()
			{
                Name = ("Edge Thickness"),
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Unknown, UiRangeMin = null, UiRangeMax = null, UiIncrement = null }
            }));
            
            // The UI range is about -0.01 to 1.01, which are float values widened the same way.
            // This makes it slightly wider than 0 to 1 on both ends, and the default of roughly
            // 0.202 falls inside it.
            scalarProps.Add(new ScalarMatPropInfo("Alpha Clip Threshold", "_Alpha_Clip_Threshold", 0.202000007033348, new Velletra.Comm.Prop.ScalarProp.ScalarPropertyMetadata()
			{
                Name = ("Alpha Clip Threshold"),
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Unknown, UiRangeMin = -0.00999999977648258, UiRangeMax = 1.00999999046326, UiIncrement = null }
            }));
            
            // Speed 2 and Speed 1 both default to zero and have no UI range, unlike Alpha Clip
            // Threshold and Shape Thickness.
            scalarProps.Add(new ScalarMatPropInfo("Speed 2", "_Speed_2", 0, new Velletra.Comm.Prop.ScalarProp.ScalarPropertyMetadata()
			{
                Name = ("Speed 2"),
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Unknown, UiRangeMin = null, UiRangeMax = null, UiIncrement = null }
            }));
            
            scalarProps.Add(new ScalarMatPropInfo("Speed 1", "_Speed_1", 0, new Velletra.Comm.Prop.ScalarProp.ScalarPropertyMetadata()
			{
                Name = ("Speed 1"),
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Unknown, UiRangeMin = null, UiRangeMax = null, UiIncrement = null }
            }));
            
            // Defaults to 0.66f widened to double, within a UI range of 0 to 10.
            scalarProps.Add(new ScalarMatPropInfo("Shape Thickness", "_Shape_Thickness", 0.660000026226044, new Velletra.Comm.Prop.ScalarProp.ScalarPropertyMetadata()
			{
                Name = ("Shape Thickness"),
				Category = WellKnownPropertyCategories.Material,
				Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Unknown, UiRangeMin = 0, UiRangeMax = 10, UiIncrement = null }
            }));
            

            // Like the UV list, these start empty and receive no entries in this class, so callers
            // still get non-null lists.
            BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>();
			KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>();
			
			
            CustomPropAndShaderKeys = new List<CustomMatPropInfo>();
			
        }
    }
}
