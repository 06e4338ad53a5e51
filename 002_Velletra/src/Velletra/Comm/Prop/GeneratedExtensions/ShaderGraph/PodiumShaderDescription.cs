/*
 * Describes the shader named "Custom/Podium" as one color property and two scalar properties,
 * leaving every other property list empty. The constructor builds each list once, and the get-only
 * properties hand out those same instances. The render order is fixed at 2000 and the keyword
 * upgrade hook does nothing.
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

namespace Velletra.Comm.Prop.GeneratedExtensions.ShaderGraph
{
    public class PodiumShaderDescription : IShaderDescription
    {
        /// <summary>
        /// The method never reads currKeywords, so every call returns 2000 whatever keywords are
        /// active.
        /// </summary>
        public int CalculateRenderOrder(string[] currKeywords)
        {
            return 2000;
        }

        /// <summary>
        /// The body is empty, so the given component is left untouched.
        /// </summary>
        public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
        {}

        /// <summary>
        /// Key returns this same string, so the static name and the instance key cannot differ.
        /// </summary>
        public static string ShaderGraph_Name => "Custom/Podium";
        public string Key => ShaderGraph_Name;

        public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
        public PodiumShaderDescription()
        {
            // The display name "Color" maps to the shader key "_Tint", which shows that the two
            // names do not have to match. The default sets all four channels to 1, alpha is
            // editable, and HDR values are not allowed.
            ColorPropAndShaderKeys = new List<ColorMatPropInfo>()
            {
                new ColorMatPropInfo("Color", "_Tint", new Color4F(1f, 1f, 1f, 1f), new ColorPropertyMetadata()
                {
                    Name = "Color",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ColorEditingMetadata()
                    {
                        AllowHdr = false,
                        UsesAlpha = true,
                    },
                }),
            };

            VectorPropAndShaderKeys = new List<VectorMatPropInfo>();
            TexturePropAndShaderKeys = new List<TextureMatPropInfo>();
            UvPropAndShaderKeys = new List<VectorMatPropInfo>();
            // Both thresholds set UiRangeMin and UiRangeMax to null, so the editor is given no
            // range for them. The defaults of 0.45 and 0.55 start ThresholdMin below ThresholdMax,
            // but nothing in this code keeps that order after the values are edited.
            ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>()
            {
                new ScalarMatPropInfo("ThresholdMin", "_ThresholdMin", 0.45f, new ScalarPropertyMetadata
                {
                    Name = "ThresholdMin",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata
                    {
                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                        UiRangeMin = null,
                        UiRangeMax = null,
                    }
                }),
                new ScalarMatPropInfo("ThresholdMax", "_ThresholdMax", 0.55f, new ScalarPropertyMetadata
                {
                    Name = "ThresholdMax",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata
                    {
                        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                        UiRangeMin = null,
                        UiRangeMax = null,
                    }
                }),

            };
            // This list is empty, like the keyword and custom lists, but each is still created so
            // that callers get an empty list rather than null.
            BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>()
            {
            };
            KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>();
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
