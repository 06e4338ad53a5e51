/*
 * Describes the FresnelMultiply shader graph to the material property system. It gives a fixed
 * render queue, a lookup key, and one list per property kind. Each list entry pairs a display name
 * with the shader's property reference, a default value and editor metadata. The instance Key and
 * the static ShaderGraph_Name return the same string, so a lookup by either finds the same
 * description. Each instance builds its own lists from these initializers. Property kinds the
 * shader does not expose are left as empty lists rather than null.
 */
using Velletra.Base.Math;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;
using System.Collections.Generic;
using UnityEngine;

public class FresnelMultiplyShaderDescription : IShaderDescription
{
    /// <summary>
    /// Returns Unity's Transparent queue (3000) for any input. currKeywords is never read, so no
    /// keyword combination changes where this material sorts.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return (int)UnityEngine.Rendering.RenderQueue.Transparent;
    }
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }
    public static string ShaderGraph_Name => "Shader Graphs/FresnelMultiply";
    /// <summary>
    /// Forwards to the static name, so the key that selects this description is exactly the shader
    /// graph path.
    /// </summary>
    public string Key => ShaderGraph_Name;

    /// <summary>
    /// The single colour defaults to white with zero alpha. UsesAlpha lets that alpha be edited,
    /// and AllowHdr false marks the colour as non-HDR for editing.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>()
    {
        {
            new ColorMatPropInfo("Color", "Color_F7951E9C", new Color4F(1,1,1,0.000f),
                new ColorPropertyMetadata { Name = "Color", Category = WellKnownPropertyCategories.Material, Edit = new ColorEditingMetadata { AllowHdr = false, UsesAlpha = true } })
        },
    };
    /// <summary>
    /// The vector, texture and UV lists are empty because this shader declares none of those kinds.
    /// </summary>
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>()
    {
    };
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>()
    {
    };
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>()
    {
    };
    /// <summary>
    /// Six float scalars, each with UiRangeMin, UiRangeMax and UiIncrement left null, so no editor
    /// range or step is set. Fresnel Power and Alpha Multiplier start at 1, and the three offsets
    /// and Vector Space start at 0. Each first argument matches its metadata Name, so keep the two
    /// in step when renaming.
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>()
    {
        {
            new ScalarMatPropInfo("Fresnel Power", "Vector1_56D0EDC9", 1.00,
                new ScalarPropertyMetadata
                {
                    Name = "Fresnel Power", Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = null, UiRangeMax = null, UiIncrement = null }
                })
        },
        {
            new ScalarMatPropInfo("Offset X", "_Offset_X", 0.00,
                new ScalarPropertyMetadata
                {
                    Name = "Offset X", Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = null, UiRangeMax = null, UiIncrement = null }
                })
        },
        {
            new ScalarMatPropInfo("Offset Y", "_Offset_Y", 0.00,
                new ScalarPropertyMetadata
                {
                    Name = "Offset Y", Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = null, UiRangeMax = null, UiIncrement = null }
                })
        },
        {
            new ScalarMatPropInfo("Offset Z", "_Offset_Z", 0.00,
                new ScalarPropertyMetadata
                {
                    Name = "Offset Z", Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = null, UiRangeMax = null, UiIncrement = null }
                })
        },
        {
            new ScalarMatPropInfo("Alpha Multiplier", "_Alpha_Multiplier", 1.00,
                new ScalarPropertyMetadata
                {
                    Name = "Alpha Multiplier", Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = null, UiRangeMax = null, UiIncrement = null }
                })
        },
        {
            new ScalarMatPropInfo("Vector Space", "_VECTOR_SPACE", 0.00,
                new ScalarPropertyMetadata
                {
                    Name = "Vector Space", Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float, UiRangeMin = null, UiRangeMax = null, UiIncrement = null }
                })
        },
    };
    /// <summary>
    /// One boolean, Fresnel Reverse, which is off by default. Its empty BooleanEditingMetadata sets
    /// no editing options.
    /// </summary>
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo>()
    {
        {
            new BooleanMatPropInfo("Fresnel Reverse", "Boolean_E08AA6FB", false,
                new BooleanPropertyMetadata
                {
                    Name = "Fresnel Reverse", Category = WellKnownPropertyCategories.Material,
                    Edit = new BooleanEditingMetadata { }
                })
        },
    };
    /// <summary>
    /// No keyword or custom properties are declared.
    /// </summary>
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo>()
    {
    };
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo>()
    {
    };
}
