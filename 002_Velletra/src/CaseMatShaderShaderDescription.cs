/*
 * Describes the material properties that the "Shader Graphs/CaseMatShader" graph exposes, in the
 * form the IShaderDescription contract expects. It exposes one color, four texture links and three
 * floats, and leaves the other lists empty. Each entry pairs a display name, a shader property
 * name, a default value and editor metadata such as category, texture usage or UI range. Render
 * order is a constant and the keyword upgrade hook has an empty body, so callers only need to read
 * the lists. Each list is built by its property initializer when an instance is constructed, so
 * changes made through one instance stay with that instance.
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
    /// The color default's first component of about 2.30 lies above 1, alongside AllowHdr = true,
    /// and its alpha is 0 even though UsesAlpha is true. The float defaults sit inside their UI
    /// ranges: Smoothness is 0 in 0..1, AlphaValue is about 1.08 in 0..2, and NoiseScale is about
    /// 64.55 in 0..100. Display names and shader names are identical here.
    /// </summary>
    public class CaseMatShaderShaderDescription : IShaderDescription
    {
        /// <summary>
        /// Expression-bodied static property, so each read returns the same literal without an
        /// instance being needed.
        /// </summary>
        public static string ShaderGraph_Name => "Shader Graphs/CaseMatShader";

        /// <summary>
        /// Key forwards to the static name, so the instance key and ShaderGraph_Name can never
        /// drift apart, and editing the literal changes both.
        /// </summary>
        public string Key => ShaderGraph_Name;

        /// <summary>
        /// currKeywords is never read, so any array, an empty one or null gives the same result
        /// without throwing.
        /// </summary>
        public int CalculateRenderOrder(string[] currKeywords)
        {
            // Fixed value regardless of input.
            return 2450;
        }

        // This should only ever change when a feature is supported - NOT when a feature is removed!
        public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
        {
            
        }

        //Shader Graph Exposed Colors
        public List<ColorMatPropInfo> ColorPropAndShaderKeys {get;
            } = new List<ColorMatPropInfo> { new ColorMatPropInfo("EdgeColor", "EdgeColor", new Color4F(2.297397f, 0.9369776f, 0f, 0f),
            new ColorPropertyMetadata(){ Name = "EdgeColor", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata(){ AllowHdr = true, UsesAlpha = true }})
        };

        //Shader Graph Exposed Vectors
        public List<VectorMatPropInfo> VectorPropAndShaderKeys {get;
        } = new List<VectorMatPropInfo>{};

        //Shader Graph Exposed Textures
        public List<TextureMatPropInfo> TexturePropAndShaderKeys {get;
            } = new List<TextureMatPropInfo> { new TextureMatPropInfo("Base", "Base", PropertyId.Empty,
            new LinkPropertyMetadata(){ Name = "Base", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata(){ ContentType = new TextureContentType(){ Usage = TextureContentType.TextureType.AlbedoMap } }}), new TextureMatPropInfo("Normal", "Normal", PropertyId.Empty,
            new LinkPropertyMetadata(){ Name = "Normal", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata(){ ContentType = new TextureContentType(){ Usage = TextureContentType.TextureType.Normal } }}), new TextureMatPropInfo("Metalic", "Metalic", PropertyId.Empty,
            new LinkPropertyMetadata(){ Name = "Metalic", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata(){ ContentType = new TextureContentType(){ Usage = TextureContentType.TextureType.MetallicOcclusion } }}), new TextureMatPropInfo("AO", "AO", PropertyId.Empty,
            new LinkPropertyMetadata(){ Name = "AO", Category = WellKnownPropertyCategories.Material, Edit = new LinkEditingMetadata(){ ContentType = new TextureContentType(){ Usage = TextureContentType.TextureType.AlbedoMap } }})
        };

        //Shader Graph Exposed UVs
        public List<VectorMatPropInfo> UvPropAndShaderKeys {get;
            } = new List<VectorMatPropInfo> {};

        //Shader Graph Exposed Floats
        public List<ScalarMatPropInfo> ScalarPropAndShaderKeys {get;
            } = new List<ScalarMatPropInfo> { new ScalarMatPropInfo("Smoothness", "Smoothness", 0,
            new ScalarPropertyMetadata(){ Name = "Smoothness", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.SignedReal, UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null}}), new ScalarMatPropInfo("AlphaValue", "AlphaValue", 1.08000004291534,
            new ScalarPropertyMetadata(){ Name = "AlphaValue", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.SignedReal, UiRangeMin = 0, UiRangeMax = 2, UiIncrement = null}}), new ScalarMatPropInfo("NoiseScale", "NoiseScale", 64.5500030517578,
            new ScalarPropertyMetadata(){ Name = "NoiseScale", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.SignedReal, UiRangeMin = 0, UiRangeMax = 100, UiIncrement = null}})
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
