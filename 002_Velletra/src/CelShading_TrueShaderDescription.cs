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
    /// Describes "CelShading_True". Every property list is empty, so only its key and draw order
    /// are shared and none of its material values can be edited through this layer.
    /// </summary>
    public class CelShading_TrueShaderDescription : IShaderDescription
    {
        /// <summary>
        /// Key returns this path, so it has to match the shader's name exactly or no material will
        /// find this description.
        /// </summary>
        public static string ShaderGraph_Name => "Shader Graphs/CelShading_True";

        public string Key => ShaderGraph_Name;

        /// <summary>
        /// The keywords are ignored and the result is always 2000, the same as CheshireCatFresnel,
        /// so the two draw in the same queue.
        /// </summary>
        public int CalculateRenderOrder(string[] currKeywords)
        {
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
            } = new List<TextureMatPropInfo> { };

        //Shader Graph Exposed UVs
        public List<VectorMatPropInfo> UvPropAndShaderKeys {get;
            } = new List<VectorMatPropInfo> { };

        //Shader Graph Exposed Floats
        public List<ScalarMatPropInfo> ScalarPropAndShaderKeys {get;
            } = new List<ScalarMatPropInfo> { };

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
