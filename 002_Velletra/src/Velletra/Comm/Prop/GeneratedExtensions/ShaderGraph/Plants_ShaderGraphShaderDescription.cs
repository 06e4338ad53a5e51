/*
 * Describes one shader, keyed by "Shader Graphs/Plants_ShaderGraph", as a fixed set of editable
 * material properties grouped by kind. It has one vector, four textures and two scalars, and
 * leaves the color, UV, boolean, keyword and custom lists empty. The constructor fills every list
 * once, and callers then read those lists through get-only properties. Each entry pairs a display
 * name with a shader property key, a default value and editor metadata. The render order is a
 * constant and the keyword upgrade hook changes nothing, so the lists are the only state the
 * object holds.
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
    public class Plants_ShaderGraphShaderDescription : IShaderDescription
    {
        /// <summary>
        /// The method never reads currKeywords, so it returns 2450 for any array, including an
        /// empty or null one.
        /// </summary>
        public int CalculateRenderOrder(string[] currKeywords)
        {
            return 2450;
        }

        /// <summary>
        /// The body is empty, so the given component is left as it is, and a null argument causes
        /// no error here.
        /// </summary>
        public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
        {}

        /// <summary>
        /// Because this property is static, the shader name can be read without an instance; Key
        /// forwards to it, so both always give the same string.
        /// </summary>
        public static string ShaderGraph_Name => "Shader Graphs/Plants_ShaderGraph";
        public string Key => ShaderGraph_Name;

        /// <summary>
        /// Like the other list properties this one is get-only, so it can only be assigned in the
        /// constructor. Its getter returns the same List instance on every call, so changes made
        /// through it last for the lifetime of this description object.
        /// </summary>
        public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
        public Plants_ShaderGraphShaderDescription()
        {
            // The list is empty because this shader exposes no color properties.
            ColorPropAndShaderKeys = new List<ColorMatPropInfo>();

            // A vector entry takes a display name, a shader key, a default Float4 and metadata.
            // Here the default is (2, 0, 0, 0), and Usage is the enum's default value rather than
            // a named member.
            VectorPropAndShaderKeys = new List<VectorMatPropInfo>()
            {
                new VectorMatPropInfo("Wind Direction", "_Wind_Direction", new Float4(2, 0, 0, 0), new VectorPropertyMetadata
                {
                    Name = "Wind Direction",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new VectorEditingMetadata
                    {
                        Usage = default(VectorEditingMetadata.Types.VectorInterpretationEnum),
                    },
                }),

            };

            // All four texture entries pass PropertyId.Empty as their third argument and differ in
            // the TextureType Usage they declare: Albedo, Metallic_v1_0, NormalMap_v1_0 and
            // FilterParams_v1_0. Each shader key follows its display name with a leading
            // underscore and spaces turned into underscores, for example "Normal Map" becomes
            // "_Normal_Map".
            TexturePropAndShaderKeys = new List<TextureMatPropInfo>()
            {
                new TextureMatPropInfo("BaseColor", "_BaseColor", PropertyId.Empty, new LinkPropertyMetadata
                {
                    Name = "BaseColor",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType
                        {
                            Usage = TextureContentType.TextureType.Albedo,
                        }
                    },
                }),
                new TextureMatPropInfo("Metallic", "_Metallic", PropertyId.Empty, new LinkPropertyMetadata
                {
                    Name = "Metallic",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType
                        {
                            Usage = TextureContentType.TextureType.Metallic_v1_0,
                        }
                    },
                }),
                new TextureMatPropInfo("Normal Map", "_Normal_Map", PropertyId.Empty, new LinkPropertyMetadata
                {
                    Name = "Normal Map",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType
                        {
                            Usage = TextureContentType.TextureType.NormalMap_v1_0,
                        }
                    },
                }),
                new TextureMatPropInfo("Mask", "_Mask", PropertyId.Empty, new LinkPropertyMetadata
                {
                    Name = "Mask",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType
                        {
                            Usage = TextureContentType.TextureType.FilterParams_v1_0,
                        }
                    },
                }),

            };
            // The list is empty, so none of the four textures gets a UV offset entry.
            UvPropAndShaderKeys = new List<VectorMatPropInfo>();
            // Both scalars are Float with a UI range of 0 to 1. Smoothness defaults to 0.0 and
            // Wind Speed defaults to 1.2.
            ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>()
            {
                new ScalarMatPropInfo("Smoothness", "_Smoothness", 0.0, new ScalarPropertyMetadata
                {
                    Name = "Smoothness",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata
                    {
                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                        UiRangeMin = 0,
                        UiRangeMax = 1,
                    }
                }),
                new ScalarMatPropInfo("Wind Speed", "_Wind_Speed", 1.2f, new ScalarPropertyMetadata
                {
                    Name = "Wind Speed",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata
                    {
                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                        UiRangeMin = 0,
                        UiRangeMax = 1,
                    }
                }),
            };
            // An empty collection initializer yields the same empty list as the plain constructor
            // calls used for the keyword and custom lists.
            BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>()
            {
            };
            KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>();
            // Every list property has to be assigned in this constructor, because any property
            // left out would stay null for callers.
            CustomPropAndShaderKeys = new List<CustomMatPropInfo>();
        }
        public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }


        public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }



        public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }




        public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }



        public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }



        public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }



        public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }
    }
}
