/*
 * Describes two shader graphs to the material system as IShaderDescription implementations, each
 * pairing a fixed render order and a lookup key with lists of editable material properties. Each
 * property entry ties the name shown in editors to the key written on the material, and adds a
 * default value and editing metadata such as category, value range or texture kind. The
 * null-render shader exposes no properties, while the water shader exposes one color, two vectors,
 * two textures and three scalars. Neither description rewrites keywords when older materials are
 * upgraded, and neither reads the active keywords when choosing its render order.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Comm.Content;
using Velletra.Comm.Comm;


using Velletra.Holo;
using Velletra.Holo.HoloComponents;

namespace Velletra.Generated
{
    /// <summary>
    /// Description for the null-render shader; every property list it offers is created empty, so
    /// it has nothing to show in an editor.
    /// </summary>
    public class URP_NullRenderShaderDescription : IShaderDescription
    {
        /// <summary>
        /// Calculates the render order value given a collection of keywords that are active on the shader
        /// </summary>
        /// <param name="currKeywords">Which shader keywords are active, and are used to calculate the render order</param>
        /// <returns>The int for a Material's renderOrder</returns>
        public int CalculateRenderOrder(string[] currKeywords)
        {
            // The keyword array is never read, so any combination, including an empty or null
            // array, yields 2000.
            return 2000;
        }
        
        /// <summary>
        /// Leaves the material component untouched, so calling this on an older material changes
        /// nothing.
        /// </summary>
        public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
        {
            // None defined
        }
        
        /// <summary>
        /// Static so the shader name can be read without creating a description; Key forwards to
        /// it, so the two always match.
        /// </summary>
        public static string ShaderGraph_Name => "Custom/URP_NullRender";
        
        /// <summary>
        /// Identifies this description by the shader graph name it describes.
        /// </summary>
        public string Key => ShaderGraph_Name;
        /// <summary>
        /// Each of these getter-only lists is built once per description instance, so every caller
        /// of a given instance sees and shares the same list object.
        /// </summary>
        public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>();
        public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>();
        public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>();
        public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>();
        public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>();
        public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo>();
        public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo>();
        public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo>();
    } 

    /// <summary>
    /// Description for the water shader graph; unlike the null-render description it fills the
    /// color, vector, texture and scalar lists, while its UV, boolean, keyword and custom lists
    /// stay empty.
    /// </summary>
    public class URP_Water02ShaderDescription : IShaderDescription
    {
        /// <summary>
        /// Calculates the render order value given a collection of keywords that are active on the shader
        /// </summary>
        /// <param name="currKeywords">Which shader keywords are active, and are used to calculate the render order</param>
        /// <returns>The int for a Material's renderOrder</returns>
        public int CalculateRenderOrder(string[] currKeywords)
        {
            // Fixed at 3000 whatever keywords are passed in, which is 1000 higher than the value
            // the null-render description returns.
            return 3000;
        }
        
        /// <summary>
        /// No keyword renames are defined for this shader, so upgrading an older material leaves
        /// its keywords as they are.
        /// </summary>
        public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
        {
            // None defined
        }
        
        /// <summary>
        /// Key returns this string, so this name is the value used to identify the water
        /// description.
        /// </summary>
        public static string ShaderGraph_Name => "Shader Graphs/URP_Water02";
        
        /// <summary>
        /// Identifies this description by the water shader graph name.
        /// </summary>
        public string Key => ShaderGraph_Name;
        /// <summary>
        /// Single color property that defaults to opaque white (1, 1, 1, 1); the metadata limits
        /// editing to low dynamic range but keeps the alpha channel editable.
        /// </summary>
        public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>() { 
            new ColorMatPropInfo(displayName: "Color Albedo",
                                 materialKey: "_Color_Albedo",
                                 defaultValue: new Color4F(1f, 1f, 1f, 1f),
                                 metadata: new ColorPropertyMetadata() {
                                    Name = "Color Albedo",
                                    Category = WellKnownPropertyCategories.Material,
                                    Edit = new ColorEditingMetadata() {
                                        AllowHdr = false,
                                        UsesAlpha = true,
                                        
                                    }
                                })
        };
        /// <summary>
        /// Both vectors are stored as four floats with Usage left as Unknown. Waves Speed XY
        /// defaults to 0.05 in the first component and zero elsewhere, and Normal Tilling defaults
        /// to 1 in its first two components with the last two at zero.
        /// </summary>
        public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>() { 
            new VectorMatPropInfo(displayName: "Waves Speed XY",
                                 materialKey: "_Waves_SpeedXY",
                                 defaultValue: new Float4(0.05f, 0f, 0f, 0f),
                                 metadata: new VectorPropertyMetadata() {
                                    Name = "Waves Speed XY",
                                    Category = WellKnownPropertyCategories.Material,
                                    Edit = new VectorEditingMetadata() {
                                        Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Unknown
                                        
                                    }
                                }),
            new VectorMatPropInfo(displayName: "Normal Tilling",
                                 materialKey: "_NormalTilling",
                                 defaultValue: new Float4(1f, 1f, 0f, 0f),
                                 metadata: new VectorPropertyMetadata() {
                                    Name = "Normal Tilling",
                                    Category = WellKnownPropertyCategories.Material,
                                    Edit = new VectorEditingMetadata() {
                                        Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Unknown
                                        
                                    }
                                })
        };
        /// <summary>
        /// Two texture links, both defaulting to PropertyId.Empty. The metadata marks the first as
        /// a normal map and the second as a standard texture, so an editor can tell which kind of
        /// content each slot expects.
        /// </summary>
        public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>() { 
            new TextureMatPropInfo(displayName: "Normal Map",
                                 materialKey: "_Normal_Map",
                                 defaultValue: PropertyId.Empty,
                                 metadata: new LinkPropertyMetadata() {
                                    Name = "Normal Map",
                                    Category = WellKnownPropertyCategories.Material,
                                    Edit = new LinkEditingMetadata() {
                                        ContentType = new TextureContentType() {
                                            Usage = TextureContentType.TextureType.NormalMap
                                        }
                                        
                                    }
                                }),
            new TextureMatPropInfo(displayName: "TextureAlbedo",
                                 materialKey: "_TextureAlbedo",
                                 defaultValue: PropertyId.Empty,
                                 metadata: new LinkPropertyMetadata() {
                                    Name = "TextureAlbedo",
                                    Category = WellKnownPropertyCategories.Material,
                                    Edit = new LinkEditingMetadata() {
                                        ContentType = new TextureContentType() {
                                            Usage = TextureContentType.TextureType.StandardTexture
                                        }
                                        
                                    }
                                })
        };
        /// <summary>
        /// No UV properties are defined for this shader.
        /// </summary>
        public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>();
        /// <summary>
        /// Defaults are doubles. Normal Power defaults to 1.0 and sets no UI range or increment,
        /// while Alpha Power and Metalic default to 0.0 at the low end of a 0.0 to 1.0 UI range; in
        /// each entry the display name matches the metadata Name.
        /// </summary>
        public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>() { 
            new ScalarMatPropInfo(displayName: "Normal Power",
                                 materialKey: "_Normal_Power",
                                 defaultValue: 1.0,
                                 metadata: new ScalarPropertyMetadata() {
                                    Name = "Normal Power",
                                    Category = WellKnownPropertyCategories.Material,
                                    Edit = new ScalarEditingMetadata() {
                                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Standard,
                                        UiRangeMin = null,
                                        UiRangeMax = null,
                                        UiIncrement = null,
                                        
                                    }
                                }),
            new ScalarMatPropInfo(displayName: "Alpha Power",
                                 materialKey: "_Alpha_Power",
                                 defaultValue: 0.0,
                                 metadata: new ScalarPropertyMetadata() {
                                    Name = "Alpha Power",
                                    Category = WellKnownPropertyCategories.Material,
                                    Edit = new ScalarEditingMetadata() {
                                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Standard,
                                        UiRangeMin = 0.0,
                                        UiRangeMax = 1.0,
                                        UiIncrement = null,
                                        
                                    }
                                }),
            new ScalarMatPropInfo(displayName: "Metalic",
                                 materialKey: "_Metalic",
                                 defaultValue: 0.0,
                                 metadata: new ScalarPropertyMetadata() {
                                    Name = "Metalic",
                                    Category = WellKnownPropertyCategories.Material,
                                    Edit = new ScalarEditingMetadata() {
                                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Standard,
                                        UiRangeMin = 0.0,
                                        UiRangeMax = 1.0,
                                        UiIncrement = null,
                                        
                                    }
                                })
        };
        /// <summary>
        /// The boolean, keyword and custom lists below stay empty, so this shader exposes no
        /// properties of those kinds.
        /// </summary>
        public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo>();
        public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo>();
        public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo>();
    } 

}
