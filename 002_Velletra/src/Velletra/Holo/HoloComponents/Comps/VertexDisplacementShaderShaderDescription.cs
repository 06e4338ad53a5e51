/*
 * Describes one shader graph's editable material surface as fixed data: a constant render order, a
 * lookup key, and eight typed lists. Each list entry pairs a shader property key with a material
 * property name, a default value and editor metadata. The constructor is the only place data
 * enters. It fills the vector, texture and scalar lists and leaves the colour, UV, boolean,
 * keyword and custom lists empty but non-null. Nothing in the class changes its own state after
 * construction, and both methods ignore their arguments, so every instance gives the same answers
 * whenever it is asked.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;

namespace Velletra.Holo.HoloComponents.Comps
{
    /// <summary>
    /// Implements IShaderDescription for the shader named by ShaderGraph_Name. Every member is
    /// either constant or set once in the constructor, so the class holds no per-material values,
    /// only the defaults and metadata that describe them.
    /// </summary>
    public class VertexDisplacementShaderShaderDescription : IShaderDescription
    {
        /// <summary>
        /// Returns a fixed render order no matter which keywords are passed. currKeywords is never
        /// read, so a null array, an empty array and any other array all give the same result.
        /// </summary>
        public int CalculateRenderOrder(string[] currKeywords)
        {
            // No keyword can change this constant, so editing it changes the order for every
            // material that uses this description.
            return 3000;
        }

        /// <summary>
        /// The body is empty, so the passed component is left untouched. Because gma is never
        /// dereferenced, passing null raises nothing either.
        /// </summary>
        public void UpgradeOldShaderKeywords(Velletra.Holo.HoloComponents.GenericMaterialAssetHoloStreamComponent gma)
        {
        }

        /// <summary>
        /// Static so the name can be read without an instance. Key forwards to this property, so
        /// editing this literal changes both values at once.
        /// </summary>
        public static string ShaderGraph_Name => "Shader Graphs/VertexDisplacementShader";

        /// <summary>
        /// Exposes ShaderGraph_Name through the instance. Each read evaluates the static getter and
        /// yields the same literal.
        /// </summary>
        public string Key => ShaderGraph_Name;

		/// <summary>
		/// Get-only lists assigned once in the constructor. The list references cannot be replaced
		/// afterwards, but a caller holding one can still add or remove entries, and every other
		/// reader of this instance will see that change.
		/// </summary>
		public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
		public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
		/// <summary>
		/// Texture entries carry a default texture id rather than a default value, and their
		/// metadata is a LinkPropertyMetadata, not the scalar or vector kind used by the other
		/// filled lists.
		/// </summary>
		public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
		/// <summary>
		/// Shares the VectorMatPropInfo type with VectorPropAndShaderKeys. An entry placed in the
		/// wrong one of these two lists still compiles, so the list chosen is the only thing that
		/// tells them apart.
		/// </summary>
		public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
		/// <summary>
		/// The wave scalars come in per-axis sets. The Y and Z sets each default to speed 1,
		/// strength 0.2 and frequency 2, while all three X values default to 0. Only the two
		/// strength defaults are written as float literals (0.2f); every other scalar default is an
		/// integer literal.
		/// </summary>
		public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
		public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
		public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
		public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }

        /// <summary>
        /// Builds every list afresh, so two instances never share list objects. In every entry the
        /// shader key, the material property name and the metadata Name are the same string, and
        /// the category is Material; keep that pattern when adding entries.
        /// </summary>
        public VertexDisplacementShaderShaderDescription()
        {
            // Colours for this shader are declared as vectors below, so this list is empty rather
            // than null, and iterating it yields nothing.
            ColorPropAndShaderKeys = new List<ColorMatPropInfo>();

			// Two four-component vectors, both with General usage. TintColor defaults to 0.5 in
			// its first three components and 0 in the fourth. EmissionColor defaults to (1, 0, 0,
			// 0), which sets only the first component.
			VectorPropAndShaderKeys = new List<VectorMatPropInfo>()
			{
				new VectorMatPropInfo(
					shaderKey:                   "TintColor",
					matPropName:                 "TintColor",
					defaultVector:               new Float4(0.5f, 0.5f, 0.5f, 0f),
					matMetadata: new VectorPropertyMetadata {
						Name = "TintColor",
						Category = WellKnownPropertyCategories.Material,
						Edit = new Velletra.Comm.Prop.VectorProp.VectorEditingMetadata {

								Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.General ,} ,}
				),
				new VectorMatPropInfo(
					shaderKey:                   "EmissionColor",
					matPropName:                 "EmissionColor",
					defaultVector:               new Float4(1f, 0f, 0f, 0f),
					matMetadata: new VectorPropertyMetadata {
						Name = "EmissionColor",
						Category = WellKnownPropertyCategories.Material,
						Edit = new Velletra.Comm.Prop.VectorProp.VectorEditingMetadata {

								Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.General ,} ,}
				),
			};

			// Ten texture slots, each with PropertyId.Empty as its default id. The usage tag on
			// the content type differs between entries: Metallic for MetalicTexture, Normal for
			// NormalTexture, and Color for seven others, including the three unity_ entries.
			// OpacityMask is the only entry whose usage is written as an integer cast to
			// TextureType rather than as a named member.
			TexturePropAndShaderKeys = new List<TextureMatPropInfo>()
			{
				new TextureMatPropInfo(
					shaderKey:                   "BaseTexture",
					matPropName:                 "BaseTexture",
					defaultTextureId:            PropertyId.Empty,
					matMetadata: new LinkPropertyMetadata {
						Name = "BaseTexture",
						Category = WellKnownPropertyCategories.Material,
						Edit = new LinkEditingMetadata {
							ContentType = new TextureContentType {Usage = TextureContentType.TextureType.Color} ,} ,}
				),
				new TextureMatPropInfo(
					shaderKey:                   "MetalicTexture",
					matPropName:                 "MetalicTexture",
					defaultTextureId:            PropertyId.Empty,
					matMetadata: new LinkPropertyMetadata {
						Name = "MetalicTexture",
						Category = WellKnownPropertyCategories.Material,
						Edit = new LinkEditingMetadata {
							ContentType = new TextureContentType {Usage = TextureContentType.TextureType.Metallic} ,} ,}
				),
				new TextureMatPropInfo(
					shaderKey:                   "NormalTexture",
					matPropName:                 "NormalTexture",
					defaultTextureId:            PropertyId.Empty,
					matMetadata: new LinkPropertyMetadata {
						Name = "NormalTexture",
						Category = WellKnownPropertyCategories.Material,
						Edit = new LinkEditingMetadata {
							ContentType = new TextureContentType {Usage = TextureContentType.TextureType.Normal} ,} ,}
				),
				new TextureMatPropInfo(
					shaderKey:                   "AOTexture",
					matPropName:                 "AOTexture",
					defaultTextureId:            PropertyId.Empty,
					matMetadata: new LinkPropertyMetadata {
						Name = "AOTexture",
						Category = WellKnownPropertyCategories.Material,
						Edit = new LinkEditingMetadata {
							ContentType = new TextureContentType {Usage = TextureContentType.TextureType.Color} ,} ,}
				),
				new TextureMatPropInfo(
					shaderKey:                   "DistortionTexture",
					matPropName:                 "DistortionTexture",
					defaultTextureId:            PropertyId.Empty,
					matMetadata: new LinkPropertyMetadata {
						Name = "DistortionTexture",
						Category = WellKnownPropertyCategories.Material,
						Edit = new LinkEditingMetadata {
							ContentType = new TextureContentType {Usage = TextureContentType.TextureType.Color} ,} ,}
				),
				new TextureMatPropInfo(
					shaderKey:                   "ErosionTexture",
					matPropName:                 "ErosionTexture",
					defaultTextureId:            PropertyId.Empty,
					matMetadata: new LinkPropertyMetadata {
						Name = "ErosionTexture",
						Category = WellKnownPropertyCategories.Material,
						Edit = new LinkEditingMetadata {
							ContentType = new TextureContentType {Usage = TextureContentType.TextureType.Color} ,} ,}
				),
				new TextureMatPropInfo(
					shaderKey:                   "OpacityMask",
					matPropName:                 "OpacityMask",
					defaultTextureId:            PropertyId.Empty,
					matMetadata: new LinkPropertyMetadata {
						Name = "OpacityMask",
						Category = WellKnownPropertyCategories.Material,
						Edit = new LinkEditingMetadata {
							ContentType = new TextureContentType {Usage = (TextureContentType.TextureType)13} ,} ,}
				),
				new TextureMatPropInfo(
					shaderKey:                   "unity_Lightmaps",
					matPropName:                 "unity_Lightmaps",
					defaultTextureId:            PropertyId.Empty,
					matMetadata: new LinkPropertyMetadata {
						Name = "unity_Lightmaps",
						Category = WellKnownPropertyCategories.Material,
						Edit = new LinkEditingMetadata {
							ContentType = new TextureContentType {Usage = TextureContentType.TextureType.Color} ,} ,}
				),
				new TextureMatPropInfo(
					shaderKey:                   "unity_LightmapsInd",
					matPropName:                 "unity_LightmapsInd",
					defaultTextureId:            PropertyId.Empty,
					matMetadata: new LinkPropertyMetadata {
						Name = "unity_LightmapsInd",
						Category = WellKnownPropertyCategories.Material,
						Edit = new LinkEditingMetadata {
							ContentType = new TextureContentType {Usage = TextureContentType.TextureType.Color} ,} ,}
				),
				new TextureMatPropInfo(
					shaderKey:                   "unity_ShadowMasks",
					matPropName:                 "unity_ShadowMasks",
					defaultTextureId:            PropertyId.Empty,
					matMetadata: new LinkPropertyMetadata {
						Name = "unity_ShadowMasks",
						Category = WellKnownPropertyCategories.Material,
						Edit = new LinkEditingMetadata {
							ContentType = new TextureContentType {Usage = TextureContentType.TextureType.Color} ,} ,}
				),
			};

			// No UV properties are declared, so the list is empty but non-null.
			UvPropAndShaderKeys = new List<VectorMatPropInfo>() {};

			// Twenty-nine scalar entries, all with Decimal interpretation. Only TintIntensity,
			// MetalicIntensity, NormalIntensity, AOIntensity and EmissionColorIntensity set a UI
			// range, and each of those ranges runs from 0 to 1. Base texture tiling defaults to 1
			// on both axes, while erosion and opacity-mask tiling default to 0. Every speed for
			// those three textures defaults to 0. Among the ranged scalars, AOIntensity is the
			// only one that defaults to 0.
			ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>()
			{
				new ScalarMatPropInfo(
					shaderKey:                   "TintIntensity",
					matPropName:                 "TintIntensity",
					defaultValue:                1,
					matMetadata: new ScalarPropertyMetadata {
						Name = "TintIntensity",
						Category = WellKnownPropertyCategories.Material,
						Edit = new ScalarEditingMetadata {
								ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Decimal,
								UiRangeMin = 0,
								UiRangeMax = 1 ,} ,}
				),
				new ScalarMatPropInfo(
					shaderKey:                   "BaseTextureTiling_X",
					matPropName:                 "BaseTextureTiling_X",
					defaultValue:                1,
					matMetadata: new ScalarPropertyMetadata {
						Name = "BaseTextureTiling_X",
						Category = WellKnownPropertyCategories.Material,
						Edit = new ScalarEditingMetadata {
								ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Decimal ,} ,}
				),
				new ScalarMatPropInfo(
					shaderKey:                   "BaseTextureTiling_Y",
					matPropName:                 "BaseTextureTiling_Y",
					defaultValue:                1,
					matMetadata: new ScalarPropertyMetadata {
						Name = "BaseTextureTiling_Y",
						Category = WellKnownPropertyCategories.Material,
						Edit = new ScalarEditingMetadata {
								ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Decimal ,} ,}
				),
				new ScalarMatPropInfo(
					shaderKey:                   "BaseTextureSpeed_X",
					matPropName:                 "BaseTextureSpeed_X",
					defaultValue:                0,
					matMetadata: new ScalarPropertyMetadata {
						Name = "BaseTextureSpeed_X",
						Category = WellKnownPropertyCategories.Material,
						Edit = new ScalarEditingMetadata {
								ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Decimal ,} ,}
				),
				new ScalarMatPropInfo(
					shaderKey:                   "BaseTextureSpeed_Y",
					matPropName:                 "BaseTextureSpeed_Y",
					defaultValue:                0,
					matMetadata: new ScalarPropertyMetadata {
						Name = "BaseTextureSpeed_Y",
						Category = WellKnownPropertyCategories.Material,
						Edit = new ScalarEditingMetadata {
								ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Decimal ,} ,}
				),
				new ScalarMatPropInfo(
					shaderKey:                   "MetalicIntensity",
					matPropName:                 "MetalicIntensity",
					defaultValue:                1,
					matMetadata: new ScalarPropertyMetadata {
						Name = "MetalicIntensity",
						Category = WellKnownPropertyCategories.Material,
						Edit = new ScalarEditingMetadata {
								ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Decimal,
								UiRangeMin = 0,
								UiRangeMax = 1 ,} ,}
				),
				new ScalarMatPropInfo(
					shaderKey:                   "NormalIntensity",
					matPropName:                 "NormalIntensity",
					defaultValue:                1,
					matMetadata: new ScalarPropertyMetadata {
						Name = "NormalIntensity",
						Category = WellKnownPropertyCategories.Material,
						Edit = new ScalarEditingMetadata {
								ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Decimal,
								UiRangeMin = 0,
								UiRangeMax = 1 ,} ,}
				),
				new ScalarMatPropInfo(
					shaderKey:                   "AOIntensity",
					matPropName:                 "AOIntensity",
					defaultValue:                0,
					matMetadata: new ScalarPropertyMetadata {
						Name = "AOIntensity",
						Category = WellKnownPropertyCategories.Material,
						Edit = new ScalarEditingMetadata {
								ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Decimal,
								UiRangeMin = 0,
								UiRangeMax = 1 ,} ,}
				),
				new ScalarMatPropInfo(
					shaderKey:                   "EmissionIntensity",
					matPropName:                 "EmissionIntensity",
					defaultValue:                1,
					matMetadata: new ScalarPropertyMetadata {
						Name = "EmissionIntensity",
						Category = WellKnownPropertyCategories.Material,
						Edit = new ScalarEditingMetadata {
								ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Decimal ,} ,}
				),
				new ScalarMatPropInfo(
					shaderKey:                   "EmissionColorIntensity",
					matPropName:                 "EmissionColorIntensity",
					defaultValue:                1,
					matMetadata: new ScalarPropertyMetadata {
						Name = "EmissionColorIntensity",
						Category = WellKnownPropertyCategories.Material,
						Edit = new ScalarEditingMetadata {
								ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Decimal,
								UiRangeMin = 0,
								UiRangeMax = 1 ,} ,}
				),
				new ScalarMatPropInfo(
					shaderKey:                   "FresnelIntensity",
					matPropName:                 "FresnelIntensity",
					defaultValue:                1,
					matMetadata: new ScalarPropertyMetadata {
						Name = "FresnelIntensity",
						Category = WellKnownPropertyCategories.Material,
						Edit = new ScalarEditingMetadata {
								ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Decimal ,} ,}
				),
				new ScalarMatPropInfo(
					shaderKey:                   "FresnelHardness",
					matPropName:                 "FresnelHardness",
					defaultValue:                1,
					matMetadata: new ScalarPropertyMetadata {
						Name = "FresnelHardness",
						Category = WellKnownPropertyCategories.Material,
						Edit = new ScalarEditingMetadata {
								ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Decimal ,} ,}
				),
				new ScalarMatPropInfo(
					shaderKey:                   "ErosionTiling_X",
					matPropName:                 "ErosionTiling_X",
					defaultValue:                0,
					matMetadata: new ScalarPropertyMetadata {
						Name = "ErosionTiling_X",
						Category = WellKnownPropertyCategories.Material,
						Edit = new ScalarEditingMetadata {
								ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Decimal ,} ,}
				),
				new ScalarMatPropInfo(
					shaderKey:                   "ErosionTiling_Y",
					matPropName:                 "ErosionTiling_Y",
					defaultValue:                0,
					matMetadata: new ScalarPropertyMetadata {
						Name = "ErosionTiling_Y",
						Category = WellKnownPropertyCategories.Material,
						Edit = new ScalarEditingMetadata {
								ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Decimal ,} ,}
				),
				new ScalarMatPropInfo(
					shaderKey:                   "ErosionSpeed_X",
					matPropName:                 "ErosionSpeed_X",
					defaultValue:                0,
					matMetadata: new ScalarPropertyMetadata {
						Name = "ErosionSpeed_X",
						Category = WellKnownPropertyCategories.Material,
						Edit = new ScalarEditingMetadata {
								ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Decimal ,} ,}
				),
				new ScalarMatPropInfo(
					shaderKey:                   "ErosionSpeed_Y",
					matPropName:                 "ErosionSpeed_Y",
					defaultValue:                0,
					matMetadata: new ScalarPropertyMetadata {
						Name = "ErosionSpeed_Y",
						Category = WellKnownPropertyCategories.Material,
						Edit = new ScalarEditingMetadata {
								ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Decimal ,} ,}
				),
				new ScalarMatPropInfo(
					shaderKey:                   "OpacityMaskTiling_X",
					matPropName:                 "OpacityMaskTiling_X",
					defaultValue:                0,
					matMetadata: new ScalarPropertyMetadata {
						Name = "OpacityMaskTiling_X",
						Category = WellKnownPropertyCategories.Material,
						Edit = new ScalarEditingMetadata {
								ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Decimal ,} ,}
				),
				new ScalarMatPropInfo(
					shaderKey:                   "OpacityMaskTiling_Y",
					matPropName:                 "OpacityMaskTiling_Y",
					defaultValue:                0,
					matMetadata: new ScalarPropertyMetadata {
						Name = "OpacityMaskTiling_Y",
						Category = WellKnownPropertyCategories.Material,
						Edit = new ScalarEditingMetadata {
								ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Decimal ,} ,}
				),
				new ScalarMatPropInfo(
					shaderKey:                   "OpacityMaskSpeed_X",
					matPropName:                 "OpacityMaskSpeed_X",
					defaultValue:                0,
					matMetadata: new ScalarPropertyMetadata {
						Name = "OpacityMaskSpeed_X",
						Category = WellKnownPropertyCategories.Material,
						Edit = new ScalarEditingMetadata {
								ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Decimal ,} ,}
				),
				new ScalarMatPropInfo(
					shaderKey:                   "OpacityMaskSpeed_Y",
					matPropName:                 "OpacityMaskSpeed_Y",
					defaultValue:                0,
					matMetadata: new ScalarPropertyMetadata {
						Name = "OpacityMaskSpeed_Y",
						Category = WellKnownPropertyCategories.Material,
						Edit = new ScalarEditingMetadata {
								ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Decimal ,} ,}
				),
				new ScalarMatPropInfo(
					shaderKey:                   "WaveSpeed_Z",
					matPropName:                 "WaveSpeed_Z",
					defaultValue:                1,
					matMetadata: new ScalarPropertyMetadata {
						Name = "WaveSpeed_Z",
						Category = WellKnownPropertyCategories.Material,
						Edit = new ScalarEditingMetadata {
								ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Decimal ,} ,}
				),
				new ScalarMatPropInfo(
					shaderKey:                   "WaveStrength_Z",
					matPropName:                 "WaveStrength_Z",
					defaultValue:                0.2f,
					matMetadata: new ScalarPropertyMetadata {
						Name = "WaveStrength_Z",
						Category = WellKnownPropertyCategories.Material,
						Edit = new ScalarEditingMetadata {
								ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Decimal ,} ,}
				),
				new ScalarMatPropInfo(
					shaderKey:                   "WaveFrenquency_Z",
					matPropName:                 "WaveFrenquency_Z",
					defaultValue:                2,
					matMetadata: new ScalarPropertyMetadata {
						Name = "WaveFrenquency_Z",
						Category = WellKnownPropertyCategories.Material,
						Edit = new ScalarEditingMetadata {
								ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Decimal ,} ,}
				),
				new ScalarMatPropInfo(
					shaderKey:                   "WaveSpeed_Y",
					matPropName:                 "WaveSpeed_Y",
					defaultValue:                1,
					matMetadata: new ScalarPropertyMetadata {
						Name = "WaveSpeed_Y",
						Category = WellKnownPropertyCategories.Material,
						Edit = new ScalarEditingMetadata {
								ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Decimal ,} ,}
				),
				new ScalarMatPropInfo(
					shaderKey:                   "WaveStrength_Y",
					matPropName:                 "WaveStrength_Y",
					defaultValue:                0.2f,
					matMetadata: new ScalarPropertyMetadata {
						Name = "WaveStrength_Y",
						Category = WellKnownPropertyCategories.Material,
						Edit = new ScalarEditingMetadata {
								ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Decimal ,} ,}
				),
				new ScalarMatPropInfo(
					shaderKey:                   "WaveFrenquency_Y",
					matPropName:                 "WaveFrenquency_Y",
					defaultValue:                2,
					matMetadata: new ScalarPropertyMetadata {
						Name = "WaveFrenquency_Y",
						Category = WellKnownPropertyCategories.Material,
						Edit = new ScalarEditingMetadata {
								ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Decimal ,} ,}
				),
				new ScalarMatPropInfo(
					shaderKey:                   "WaveFrequency_X",
					matPropName:                 "WaveFrequency_X",
					defaultValue:                0,
					matMetadata: new ScalarPropertyMetadata {
						Name = "WaveFrequency_X",
						Category = WellKnownPropertyCategories.Material,
						Edit = new ScalarEditingMetadata {
								ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Decimal ,} ,}
				),
				new ScalarMatPropInfo(
					shaderKey:                   "WaveSpeed_X",
					matPropName:                 "WaveSpeed_X",
					defaultValue:                0,
					matMetadata: new ScalarPropertyMetadata {
						Name = "WaveSpeed_X",
						Category = WellKnownPropertyCategories.Material,
						Edit = new ScalarEditingMetadata {
								ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Decimal ,} ,}
				),
				new ScalarMatPropInfo(
					shaderKey:                   "WaveStrength_X",
					matPropName:                 "WaveStrength_X",
					defaultValue:                0,
					matMetadata: new ScalarPropertyMetadata {
						Name = "WaveStrength_X",
						Category = WellKnownPropertyCategories.Material,
						Edit = new ScalarEditingMetadata {
								ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Decimal ,} ,}
				),
			};

			// No boolean toggles are declared, so the list is empty but non-null.
			BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>() {};
			// No keyword properties are declared. Since UpgradeOldShaderKeywords has an empty body
			// and CalculateRenderOrder never reads its keywords, nothing in this description reads
			// or sets keywords.
			KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>() {};
			// Assigned last, but no list refers to another, so the order of these assignments
			// carries no dependency. Leaving any list unassigned would leave that property null.
			CustomPropAndShaderKeys = new List<CustomMatPropInfo>() {};
        }
    }
}
