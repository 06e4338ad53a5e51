/*
 * Describes the shader "Particles/Priority Additive" with a tint color, one texture, a UV offset
 * tied to that texture and a soft-particle scalar. The texture entry and the UV entry share the
 * shader key "_MainTex", so the offset belongs to that same texture rather than to a separate
 * shader input. All lists are filled once in the constructor and read through get-only properties.
 * The render order is the constant 3001, and the upgrade hook changes nothing.
 */
using System.Collections.Generic;

using Velletra.Base.Math;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;
using VectorEditingMetadata = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata;

namespace Velletra.Comm.Prop.GeneratedExtensions.ShaderGraph
{
    public class PriorityAdditiveShaderDescription : IShaderDescription
    {
        /// <summary>
        /// The method ignores currKeywords and returns 3001 for any input, including null.
        /// </summary>
        public int CalculateRenderOrder(string[] currKeywords)
        {
            return 3001;
        }

        /// <summary>
        /// The body is empty, so the component is left unchanged.
        /// </summary>
        public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
        {}

        /// <summary>
        /// Key reuses this static name, so both always return the same string.
        /// </summary>
        public static string ShaderGraph_Name => "Particles/Priority Additive";
        public string Key => ShaderGraph_Name;

        public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
        public PriorityAdditiveShaderDescription()
        {
            // The tint defaults to 0.5 in all four channels, alpha included. Alpha is editable and
            // HDR is turned off.
            ColorPropAndShaderKeys = new List<ColorMatPropInfo>()
            {
                new ColorMatPropInfo("Tint Color", "_TintColor", new Color4F(0.5f, 0.5f, 0.5f, 0.5f), new ColorPropertyMetadata()
                {
                    Name = "Tint Color",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ColorEditingMetadata()
                    {
                        AllowHdr = false,
                        UsesAlpha = true,
                    },
                }),
            };

            VectorPropAndShaderKeys = new List<VectorMatPropInfo>();
            // The single texture uses the shader key "_MainTex", declares Albedo usage and passes
            // PropertyId.Empty as its third argument.
            TexturePropAndShaderKeys = new List<TextureMatPropInfo>()
            {
                new TextureMatPropInfo("Particle Texture", "_MainTex", PropertyId.Empty, new LinkPropertyMetadata
                {
                    Name = "Particle Texture",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType
                        {
                            Usage = TextureContentType.TextureType.Albedo,
                        }
                    },
                }),
            };
            // Instead of a literal vector, the default is a VectorGeneratorRef wrapping a
            // PropertyId built from SanitizePropertyPathName("_Uvs"). The metadata Name "Particle
            // Texture UV Offset" differs from the first argument "Particle Texture_Uvs". In this
            // file only this entry sets Advanced to true.
            UvPropAndShaderKeys = new List<VectorMatPropInfo>()
            {
                new VectorMatPropInfo("Particle Texture_Uvs", "_MainTex", new VectorGeneratorRef(new PropertyId(PropertyId.SanitizePropertyPathName("_Uvs"))), new VectorPropertyMetadata
                {
                    Name = "Particle Texture UV Offset",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new VectorEditingMetadata
                    {
                        Usage = VectorEditingMetadata.Types.VectorInterpretationEnum.TextureOffset,
                    },
                    Advanced = true,
                }),
            };
            // Soft Particles Factor maps to "_InvFade" with a default of 1.0. Its UI range runs
            // from just above 0 up to 3, so the editor range stops short of zero.
            ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>()
            {
                new ScalarMatPropInfo("Soft Particles Factor", "_InvFade", 1.0f, new ScalarPropertyMetadata
                {
                    Name = "Soft Particles Factor",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata
                    {
                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                        UiRangeMin = 0.00999999977648258f,
                        UiRangeMax = 3,
                    }
                }),

            };
            // The boolean, keyword and custom lists are empty but never null once the constructor
            // has run.
            BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>()
            {
            };
            KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>();
            CustomPropAndShaderKeys = new List<CustomMatPropInfo>();
        }
        /// <summary>
        /// This list is assigned once in the constructor, and every caller shares that same
        /// instance.
        /// </summary>
        public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }


        public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }



        public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }




        public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }



        public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }



        public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }



        public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }
    }
}
