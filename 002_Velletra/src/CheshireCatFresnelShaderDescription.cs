/*
 * Describes the material properties that the "Shader Graphs/CheshireCatFresnel" graph exposes, for
 * the IShaderDescription contract. It exposes four texture links and three floats, and leaves the
 * color, vector, UV, bool, keyword and custom lists empty. Each entry pairs a display name with
 * the shader property name it maps to. For most entries these two strings differ, so code that
 * matches on one of them will not find the entry through the other. Render order is a constant
 * that ignores keywords, and the keyword upgrade hook has an empty body.
 */
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;
using System.Collections.Generic;

    /// <summary>
    /// The three floats share a UI range of 0..10. Fresnel Intensity and Spec Intensity default to
    /// 1, while Fresnel Falloff defaults to 10, the top of its range. For the textures, the first
    /// display name is "Texture2D" while its shader name is a longer prefixed string. The other
    /// three textures use their shader name minus its leading underscore as the display name. Three
    /// texture slots are tagged AlbedoMap and one is tagged Normal.
    /// </summary>
    public class CheshireCatFresnelShaderDescription : IShaderDescription
    {
        /// <summary>
        /// Static literal that also serves as the instance Key, so renaming the graph string here
        /// renames both.
        /// </summary>
        public static string ShaderGraph_Name => "Shader Graphs/CheshireCatFresnel";

        /// <summary>
        /// Returns exactly ShaderGraph_Name, keeping the instance key identical to the static graph
        /// name.
        /// </summary>
        public string Key => ShaderGraph_Name;

        /// <summary>
        /// The keyword array is ignored, so null or empty input behaves the same as any other
        /// array.
        /// </summary>
        public int CalculateRenderOrder(string[] currKeywords)
        {
            // Constant order, with no dependence on the material's keywords.
            return 2000;
        }

        // This should only ever change when a feature is supported - NOT when a feature is removed!
        public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
        {
            
        }

        //Shader Graph Exposed Colors
        public List<ColorMatPropInfo> ColorPropAndShaderKeys {get;
            } = new List<ColorMatPropInfo> { };

        //Shader Graph Exposed Vectors
        public List<VectorMatPropInfo> VectorPropAndShaderKeys {get;
            } = new List<VectorMatPropInfo> { };

        //Shader Graph Exposed Textures
        public List<TextureMatPropInfo> TexturePropAndShaderKeys {get;
            } = new List<TextureMatPropInfo> { new TextureMatPropInfo("Texture2D", "_SampleTexture2D_7cb85a4630214f239660a3f920d7bfe6_Texture_1", PropertyId.Empty,
            new LinkPropertyMetadata(){ Name = "Texture2D", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata(){ ContentType = new TextureContentType(){ Usage = TextureContentType.TextureType.AlbedoMap } }}), new TextureMatPropInfo("SampleTexture2D_ae5060c61e7d46dbbf3a670bec3cc046_Texture_1", "_SampleTexture2D_ae5060c61e7d46dbbf3a670bec3cc046_Texture_1", PropertyId.Empty,
            new LinkPropertyMetadata(){ Name = "SampleTexture2D_ae5060c61e7d46dbbf3a670bec3cc046_Texture_1", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata(){ ContentType = new TextureContentType(){ Usage = TextureContentType.TextureType.Normal } }}), new TextureMatPropInfo("SampleTexture2D_b7bdda8138574b70bb3f253a9949d059_Texture_1", "_SampleTexture2D_b7bdda8138574b70bb3f253a9949d059_Texture_1", PropertyId.Empty,
            new LinkPropertyMetadata(){ Name = "SampleTexture2D_b7bdda8138574b70bb3f253a9949d059_Texture_1", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata(){ ContentType = new TextureContentType(){ Usage = TextureContentType.TextureType.AlbedoMap } }}), new TextureMatPropInfo("SampleTexture2D_ebab02300f654813b5b9444de215c3b9_Texture_1", "_SampleTexture2D_ebab02300f654813b5b9444de215c3b9_Texture_1", PropertyId.Empty,
            new LinkPropertyMetadata(){ Name = "SampleTexture2D_ebab02300f654813b5b9444de215c3b9_Texture_1", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata(){ ContentType = new TextureContentType(){ Usage = TextureContentType.TextureType.AlbedoMap } }})
        };

        //Shader Graph Exposed UVs
        public List<VectorMatPropInfo> UvPropAndShaderKeys {get;
            } = new List<VectorMatPropInfo> {};

        //Shader Graph Exposed Floats
        public List<ScalarMatPropInfo> ScalarPropAndShaderKeys {get;
            } = new List<ScalarMatPropInfo> { new ScalarMatPropInfo("Fresnel Intensity", "Vector1_198d119c50784c1e9af3d2249e4d1695", 1,
            new ScalarPropertyMetadata(){ Name = "Fresnel Intensity", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.SignedReal, UiRangeMin = 0, UiRangeMax = 10, UiIncrement = null}}), new ScalarMatPropInfo("Fresnel Falloff", "Vector1_1", 10,
            new ScalarPropertyMetadata(){ Name = "Fresnel Falloff", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.SignedReal, UiRangeMin = 0, UiRangeMax = 10, UiIncrement = null}}), new ScalarMatPropInfo("Spec Intensity", "Vector1_2", 1,
            new ScalarPropertyMetadata(){ Name = "Spec Intensity", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.SignedReal, UiRangeMin = 0, UiRangeMax = 10, UiIncrement = null}})
        };

        //Shader Graph Exposed Bools
        public List<BooleanMatPropInfo> BooleanPropAndShaderKeys {get;
            } = new List<BooleanMatPropInfo> { };

        //Shader Graph Exposed Keywords
        public List<KeywordMatPropInfo> KeywordPropAndShaderKeys {get;
            } = new List<KeywordMatPropInfo> { };

        //Shader Graph Exposed Custom Displays
        public List<CustomMatPropInfo> CustomPropAndShaderKeys {get;
            } = new List<CustomMatPropInfo> { };
    }
