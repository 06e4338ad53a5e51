/*
 * Describes the material properties of the "Shader Graphs/WaterSplooge" shader graph for
 * IShaderDescription consumers. It provides render order 3000, a key equal to the static graph
 * name, and eight property lists filled in the constructor. It declares two colors (Tint,
 * Specular), one mask texture and two float scalars (Smoothness, Emission). The other channels get
 * empty lists, so no property is null. Specular, Mask and Emission use an underscore-prefixed
 * second string, while Tint and Smoothness repeat the name.
 */
using System.Collections.Generic;

using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;

public class WaterSploogeShaderDescription : IShaderDescription
{
    /// <summary>
    /// The keyword array is not read, so any input, null included, yields 3000.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords) => 3000;

    /// <summary>
    /// The body is empty, so the component is left unchanged.
    /// </summary>
    public void UpgradeOldShaderKeywords(Velletra.Holo.HoloComponents.GenericMaterialAssetHoloStreamComponent gma)
    {
    }

    /// <summary>
    /// Key returns this string, so all instances share one key.
    /// </summary>
    public static string ShaderGraph_Name => "Shader Graphs/WaterSplooge";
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
    /// Lists are created per instance inside separate brace blocks and assigned once. The
    /// properties have no setter, so only this constructor can set them.
    /// </summary>
    public WaterSploogeShaderDescription()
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
            // This entry has the same defaults as Tint: zero in all four components, alpha
            // editable and HDR off. Its second string is "_Specular", not "Specular".
            channelColorList.Add(new ColorMatPropInfo("Specular", "_Specular", new Velletra.Base.Math.Color4F(0.0f, 0.0f, 0.0f, 0.0f), new ColorPropertyMetadata() {
                Name = "Specular",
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
            
            // Mask is a link entry typed as a mask texture, with default PropertyId.Empty. Its
            // second string is "_Mask", unlike the plain "Mask" used in the splash description.
            channelTextureList.Add(new TextureMatPropInfo("Mask", "_Mask", Velletra.Comm.Prop.PropertyId.Empty, new LinkPropertyMetadata() {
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
            
            channelScalarList.Add(new ScalarMatPropInfo("Smoothness", "Smoothness", 0.0, new ScalarPropertyMetadata() {
                Name = "Smoothness",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata()
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                    UiRangeMin = null,
                    UiRangeMax = null,
                    UiIncrement = null
                }
            }));
            // Emission defaults to 0.0 and, like Smoothness, has Float interpretation with no UI
            // range or increment.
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
            // The custom list stays empty; with it assigned, all eight list properties are set.
            this.CustomPropAndShaderKeys = channelCustomList;
        }

    }

}
