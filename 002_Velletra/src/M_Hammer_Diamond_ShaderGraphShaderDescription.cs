/*
 * Declares the editable material properties of one shader graph, exposed through
 * IShaderDescription under a fixed key. The constructor builds one list per property kind: colors,
 * textures and scalars get entries, while the vector, UV, boolean, keyword and custom kinds get
 * empty lists. Each entry pairs a display name with a shader-side key, a default value, and
 * editing metadata in the Material category. The render order and the keyword upgrade do not
 * depend on these lists or on any input.
 */
using System.Collections.Generic;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;

using Velletra.Comm.Prop.JournalInterop;
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Holo.HoloComponents;

/// <summary>
/// The lists set in the constructor are the only state. Each instance builds its own lists, so
/// editing one instance's list leaves other instances untouched.
/// </summary>
public class M_Hammer_Diamond_ShaderGraphShaderDescription : IShaderDescription
    {
        /// <summary>
        /// Static, so the name can be read without an instance. The value includes the "Shader
        /// Graphs/" prefix, so any comparison against it needs the full string, not just the graph
        /// name.
        /// </summary>
        public static string ShaderGraph_Name => "Shader Graphs/M_Hammer_Diamond_ShaderGraph";
        /// <summary>
        /// Returns the static name, so every instance reports the same key.
        /// </summary>
        public string Key => ShaderGraph_Name;

        /// <summary>
        /// Returns 2450 for any keyword array, including null or empty, because the argument is
        /// never read.
        /// </summary>
        public int CalculateRenderOrder(string[] currKeywords)
        {
            return 2450;
        }

        /// <summary>
        /// The body is empty, so gma is left unchanged for any input, null included.
        /// </summary>
        public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
        {
        }

        
        /// <summary>
        /// The eight lists are get-only and set only in the constructor. Their references stay
        /// fixed, but any holder can still add or remove entries.
        /// </summary>
        public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
        public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
        public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
        public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
        public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
        public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
        public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
        public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }

        public M_Hammer_Diamond_ShaderGraphShaderDescription()
        {
            // In each entry the first string matches its metadata Name, and the second is the
            // shader-side key; the two differ only for Color, which maps to "_Color".
            // EmissionColor is the only color that allows HDR, and it defaults to a dark grey of
            // about 0.085 per channel with zero alpha. The other three default to all zeros, and
            // all four use alpha.
            ColorPropAndShaderKeys = new List<ColorMatPropInfo>
            {
                new ColorMatPropInfo("EmissionColor", "EmissionColor", new Color4F(0.08490568f, 0.08490568f, 0.08490568f, 0.000000f), new ColorPropertyMetadata() { Name = "EmissionColor", Category = WellKnownPropertyCategories.Material, 
                    Edit = new ColorEditingMetadata() { AllowHdr = true, UsesAlpha = true } }),
                new ColorMatPropInfo("DiamondColor", "DiamondColor", new Color4F(0.000000f, 0.000000f, 0.000000f, 0.000000f), new ColorPropertyMetadata() { Name = "DiamondColor", Category = WellKnownPropertyCategories.Material, 
                    Edit = new ColorEditingMetadata() { AllowHdr = false, UsesAlpha = true } }),
                new ColorMatPropInfo("Color", "_Color", new Color4F(0.000000f, 0.000000f, 0.000000f, 0.000000f), new ColorPropertyMetadata() { Name = "Color", Category = WellKnownPropertyCategories.Material, 
                    Edit = new ColorEditingMetadata() { AllowHdr = false, UsesAlpha = true } }),
                new ColorMatPropInfo("Logo_Color", "Logo_Color", new Color4F(0.000000f, 0.000000f, 0.000000f, 0.000000f), new ColorPropertyMetadata() { Name = "Logo_Color", Category = WellKnownPropertyCategories.Material, 
                    Edit = new ColorEditingMetadata() { AllowHdr = false, UsesAlpha = true } }),
            };

            // The list is empty rather than null, so enumerating it yields nothing instead of
            // failing.
            VectorPropAndShaderKeys = new List<VectorMatPropInfo>();

            // All six textures use PropertyId.Empty as their default and the Normal usage. Display
            // names and keys are edited separately: "Texture2D" maps to a longer generated key,
            // and the last three display names are their keys without the leading underscore.
            TexturePropAndShaderKeys = new List<TextureMatPropInfo>
            {
                new TextureMatPropInfo("DiamondTexture", "DiamondTexture", PropertyId.Empty, new LinkPropertyMetadata() { Name = "DiamondTexture", Category = WellKnownPropertyCategories.Material, 
                    Edit = new LinkEditingMetadata() { ContentType = new TextureContentType() {Usage = TextureContentType.TextureType.Normal} } }),
                new TextureMatPropInfo("Noise", "Noise", PropertyId.Empty, new LinkPropertyMetadata() { Name = "Noise", Category = WellKnownPropertyCategories.Material, 
                    Edit = new LinkEditingMetadata() { ContentType = new TextureContentType() {Usage = TextureContentType.TextureType.Normal} } }),
                new TextureMatPropInfo("Texture2D", "_SampleTexture2D_f6abb894e7684433b6ad3c7304bd035c_Texture_1", PropertyId.Empty, new LinkPropertyMetadata() { Name = "Texture2D", Category = WellKnownPropertyCategories.Material, 
                    Edit = new LinkEditingMetadata() { ContentType = new TextureContentType() {Usage = TextureContentType.TextureType.Normal} } }),
                new TextureMatPropInfo("SampleTexture2D_f65c1a0325b243c2bb175ba6bd63bdda_Texture_1", "_SampleTexture2D_f65c1a0325b243c2bb175ba6bd63bdda_Texture_1", PropertyId.Empty, new LinkPropertyMetadata() { Name = "SampleTexture2D_f65c1a0325b243c2bb175ba6bd63bdda_Texture_1", Category = WellKnownPropertyCategories.Material, 
                    Edit = new LinkEditingMetadata() { ContentType = new TextureContentType() {Usage = TextureContentType.TextureType.Normal} } }),
                new TextureMatPropInfo("ParallaxOcclusionMapping_fcd8dfbb23074bc69c10120a13da188d_Heightmap_2", "_ParallaxOcclusionMapping_fcd8dfbb23074bc69c10120a13da188d_Heightmap_2", PropertyId.Empty, new LinkPropertyMetadata() { Name = "ParallaxOcclusionMapping_fcd8dfbb23074bc69c10120a13da188d_Heightmap_2", Category = WellKnownPropertyCategories.Material, 
                    Edit = new LinkEditingMetadata() { ContentType = new TextureContentType() {Usage = TextureContentType.TextureType.Normal} } }),
                new TextureMatPropInfo("SampleTexture2D_68466291e6d2485f83ef9f476bc5ffec_Texture_1", "_SampleTexture2D_68466291e6d2485f83ef9f476bc5ffec_Texture_1", PropertyId.Empty, new LinkPropertyMetadata() { Name = "SampleTexture2D_68466291e6d2485f83ef9f476bc5ffec_Texture_1", Category = WellKnownPropertyCategories.Material, 
                    Edit = new LinkEditingMetadata() { ContentType = new TextureContentType() {Usage = TextureContentType.TextureType.Normal} } }),
            };

            // A separate empty list of the same element type as the vector list, not a shared
            // instance.
            UvPropAndShaderKeys = new List<VectorMatPropInfo>();

            // Defaults are doubles. 0.6000000238418579 and 0.800000011920929 are the exact double
            // values of the single-precision constants 0.6 and 0.8. Only Transparency, Metallic
            // and Smoothness set a UI range of 0 to 1; the others leave range and increment null.
            // "Parallax Amplitude" has a space in its display name, while its key uses an
            // underscore.
            ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>
            {
                new ScalarMatPropInfo("Transparency", "Transparency", 0.6000000238418579, new ScalarPropertyMetadata() { Name = "Transparency", Category = WellKnownPropertyCategories.Material, 
                     Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null} }),
                new ScalarMatPropInfo("Parallax Amplitude", "Parallax_Amplitude", 20, new ScalarPropertyMetadata() { Name = "Parallax Amplitude", Category = WellKnownPropertyCategories.Material, 
                    Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
                new ScalarMatPropInfo("Steps", "Steps", 5, new ScalarPropertyMetadata() { Name = "Steps", Category = WellKnownPropertyCategories.Material, 
                    Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
                new ScalarMatPropInfo("Metallic", "Metallic", 0.800000011920929, new ScalarPropertyMetadata() { Name = "Metallic", Category = WellKnownPropertyCategories.Material, 
                     Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null} }),
                new ScalarMatPropInfo("Smoothness", "Smoothness", 0.6000000238418579, new ScalarPropertyMetadata() { Name = "Smoothness", Category = WellKnownPropertyCategories.Material, 
                     Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null} }),
                new ScalarMatPropInfo("Normal_Intensity", "Normal_Intensity", 0, new ScalarPropertyMetadata() { Name = "Normal_Intensity", Category = WellKnownPropertyCategories.Material, 
                    Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
                new ScalarMatPropInfo("Normal", "Normal", 0, new ScalarPropertyMetadata() { Name = "Normal", Category = WellKnownPropertyCategories.Material, 
                    Edit = new ScalarEditingMetadata() { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Normal, UiRangeMin = null, UiRangeMax = null, UiIncrement = null } }),
            };

            // The boolean, keyword and custom lists below stay empty, so this description maps no
            // shader keywords at all.
            BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>();

            KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>();

            CustomPropAndShaderKeys = new List<CustomMatPropInfo>();
        }
    }
