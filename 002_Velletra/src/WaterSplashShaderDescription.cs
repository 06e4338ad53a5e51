/*
 * Describes the material properties of the "Shader Graphs/WaterSplash" shader graph through the
 * IShaderDescription members. It provides a constant render order, a key equal to the static graph
 * name, and eight typed property lists that the constructor fills once per instance. It declares
 * one color (Tint), one mask texture and four float scalars. The vector, UV, boolean, keyword and
 * custom lists stay empty but are never null. The Emission and Float entries use an
 * underscore-prefixed second string, unlike Tint, Distortion and Dissolve, so the two strings of
 * an entry cannot be assumed equal.
 */
using System.Collections.Generic;

using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;

public class WaterSplashShaderDescription : IShaderDescription
{
    /// <summary>
    /// Returns 3000 whatever keywords are passed; the array is never read, so null is accepted.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords) => 3000;

    /// <summary>
    /// The body is empty, so the component is not modified.
    /// </summary>
    public void UpgradeOldShaderKeywords(Velletra.Holo.HoloComponents.GenericMaterialAssetHoloStreamComponent gma)
    {
    }

    /// <summary>
    /// Key returns this static string, so every instance shares the key and it matches the graph
    /// name exactly.
    /// </summary>
    public static string ShaderGraph_Name => "Shader Graphs/WaterSplash";
    public string Key => ShaderGraph_Name;

    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }

    /// <summary>
    /// Each brace block creates a fresh list, adds its entries in order and assigns it to the
    /// matching get-only property, which cannot be reassigned after construction.
    /// </summary>
    public WaterSplashShaderDescription()
    {

        {
            var channelColorList = new List<ColorMatPropInfo>();
            
            channelColorList.Add(new ColorMatPropInfo("Tint", "Tint", new Velletra.Base.Math.Color4F(0.0f, 0.0f, 0.0f, 0.0f), new ColorPropertyMetadata() {
                Name = "Tint",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ColorEditingMetadata()
                {
                    AllowHdr = false,
                    UsesAlpha = true
                }
            }));
            this.ColorPropAndShaderKeys = channelColorList;
        }


        {
            var channelVectorList = new List<VectorMatPropInfo>();
            this.VectorPropAndShaderKeys = channelVectorList;
        }


        {
            var channelTextureList = new List<TextureMatPropInfo>();
            
            // This entry links content rather than holding a value. Its metadata is
            // LinkPropertyMetadata, its ContentType marks it as a Mask texture, and its default is
            // PropertyId.Empty.
            channelTextureList.Add(new TextureMatPropInfo("Mask", "Mask", Velletra.Comm.Prop.PropertyId.Empty, new LinkPropertyMetadata() {
                Name = "Mask",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata()
                {
                    ContentType = new TextureContentType(TextureContentType.TextureType.Mask)
                }
            }));
            this.TexturePropAndShaderKeys = channelTextureList;
        }


        {
            var channelUvList = new List<VectorMatPropInfo>();
            this.UvPropAndShaderKeys = channelUvList;
        }


        {
            var channelScalarList = new List<ScalarMatPropInfo>();
            
            channelScalarList.Add(new ScalarMatPropInfo("Distortion", "Distortion", 0.0, new ScalarPropertyMetadata() {
                Name = "Distortion",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata()
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                    UiRangeMin = null,
                    UiRangeMax = null,
                    UiIncrement = null
                }
            }));
            channelScalarList.Add(new ScalarMatPropInfo("Dissolve", "Dissolve", 0.0, new ScalarPropertyMetadata() {
                Name = "Dissolve",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata()
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                    UiRangeMin = null,
                    UiRangeMax = null,
                    UiIncrement = null
                }
            }));
            // Here the first and second strings differ ("Emission" vs "_Emission"). The metadata
            // Name follows the first string, so changing one string does not change the other.
            channelScalarList.Add(new ScalarMatPropInfo("Emission", "_Emission", 0.0, new ScalarPropertyMetadata() {
                Name = "Emission",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata()
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                    UiRangeMin = null,
                    UiRangeMax = null,
                    UiIncrement = null
                }
            }));
            // This entry uses the same split as Emission: "Float" for the name and "_Float" as the
            // second string. All four scalars default to 0.0 with no UI range or step.
            channelScalarList.Add(new ScalarMatPropInfo("Float", "_Float", 0.0, new ScalarPropertyMetadata() {
                Name = "Float",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata()
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                    UiRangeMin = null,
                    UiRangeMax = null,
                    UiIncrement = null
                }
            }));
            this.ScalarPropAndShaderKeys = channelScalarList;
        }


        {
            var channelBooleanList = new List<BooleanMatPropInfo>();
            this.BooleanPropAndShaderKeys = channelBooleanList;
        }


        {
            var channelKeywordList = new List<KeywordMatPropInfo>();
            this.KeywordPropAndShaderKeys = channelKeywordList;
        }


        {
            var channelCustomList = new List<CustomMatPropInfo>();
            // The empty custom list ends construction, with all eight properties assigned.
            this.CustomPropAndShaderKeys = channelCustomList;
        }

    }

}
