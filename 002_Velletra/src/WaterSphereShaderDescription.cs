/*
 * Describes the material properties of the "Shader Graphs/WaterSphere" shader graph as an
 * IShaderDescription: a fixed render order, a lookup key, and eight typed lists of property
 * entries. The constructor fills every list once, so no list property is null after construction,
 * and channels without properties get an empty list. Each entry pairs two strings with a default
 * value and editor metadata whose Name repeats the first string. Here that means two colors (Tint,
 * SpecularColor) and four float scalars. There are no texture, vector, UV, boolean, keyword or
 * custom entries.
 */
using System.Collections.Generic;

using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;

public class WaterSphereShaderDescription : IShaderDescription
{
    /// <summary>
    /// Returns 3000 for every input, including null or an empty array, because the keyword
    /// parameter is never read.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords) => 3000;

    /// <summary>
    /// The body is empty, so the passed component is left as it is and no keyword migration happens
    /// for this shader.
    /// </summary>
    public void UpgradeOldShaderKeywords(Velletra.Holo.HoloComponents.GenericMaterialAssetHoloStreamComponent gma)
    {
    }

    /// <summary>
    /// Being static, the name can be read without an instance; Key below returns this same string,
    /// so every instance reports the same key.
    /// </summary>
    public static string ShaderGraph_Name => "Shader Graphs/WaterSphere";
    public string Key => ShaderGraph_Name;

    /// <summary>
    /// These properties are get-only and set only in the constructor, but each List is still
    /// mutable, so callers that add or remove entries change this instance's description.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; }
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }

    /// <summary>
    /// Each inner brace block builds one channel's list and assigns it, which keeps each local
    /// scoped to its block. The lists are created per instance, so two instances never share a
    /// list.
    /// </summary>
    public WaterSphereShaderDescription()
    {

        {
            var channelColorList = new List<ColorMatPropInfo>();
            
            // The default color has all four components at 0.0, which is black with zero alpha.
            // UsesAlpha true keeps that alpha editable, and AllowHdr false disallows HDR values.
            channelColorList.Add(new ColorMatPropInfo("Tint", "Tint", new Velletra.Base.Math.Color4F(0.0f, 0.0f, 0.0f, 0.0f), new ColorPropertyMetadata() {
                Name = "Tint",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ColorEditingMetadata()
                {
                    AllowHdr = false,
                    UsesAlpha = true
                }
            }));
            channelColorList.Add(new ColorMatPropInfo("SpecularColor", "SpecularColor", new Velletra.Base.Math.Color4F(0.0f, 0.0f, 0.0f, 0.0f), new ColorPropertyMetadata() {
                Name = "SpecularColor",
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
            // There are no vector properties, but the empty list is still assigned so the property
            // is never null.
            var channelVectorList = new List<VectorMatPropInfo>();
            this.VectorPropAndShaderKeys = channelVectorList;
        }


        {
            var channelTextureList = new List<TextureMatPropInfo>();
            this.TexturePropAndShaderKeys = channelTextureList;
        }


        {
            var channelUvList = new List<VectorMatPropInfo>();
            this.UvPropAndShaderKeys = channelUvList;
        }


        {
            // All four scalars have the same shape: Float interpretation, default 0.0, and null UI
            // range and increment, so no editor bounds or step are set. They appear in the list in
            // Add order.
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
            channelScalarList.Add(new ScalarMatPropInfo("VertexDisplacement", "VertexDisplacement", 0.0, new ScalarPropertyMetadata() {
                Name = "VertexDisplacement",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata()
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                    UiRangeMin = null,
                    UiRangeMax = null,
                    UiIncrement = null
                }
            }));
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
            // This is the last channel; once the block runs, all eight list properties have been
            // assigned.
            var channelCustomList = new List<CustomMatPropInfo>();
            this.CustomPropAndShaderKeys = channelCustomList;
        }

    }

}
