/*
 * Describes the URP water shader graph to the material property system. It pairs each
 * editor-facing property name with the shader property identifier it drives, a default value and
 * editing metadata, grouped by kind. Vector, texture and scalar properties are populated, and the
 * color, UV, boolean, keyword and custom groups are empty. Render order and keyword upgrading
 * ignore their inputs, so every material on this shader is described the same way. Each list is
 * built once per instance when the object is constructed.
 */
using System.Collections.Generic;
using UnityEngine;
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;

public class URP_WaterShaderDescription : IShaderDescription
{
    /// <summary>
    /// Ignores the keyword array and returns a constant, so no keyword combination changes the
    /// queue.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        // 3000 is the value of Unity's RenderQueue.Transparent, so water draws in the transparent
        // range.
        return 3000;
    }

    /// <summary>
    /// Has no old keywords to migrate, so the component is left exactly as passed in.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }

    /// <summary>
    /// Static so the name can be read without an instance. It must match the shader graph's
    /// registered name character for character, or this description and the shader no longer
    /// correspond.
    /// </summary>
    public static string ShaderGraph_Name => "Shader Graphs/URP_Water";

    /// <summary>
    /// Returns the same string as ShaderGraph_Name, so the instance key and the static name cannot
    /// drift apart.
    /// </summary>
    public string Key => ShaderGraph_Name;

    /// <summary>
    /// The getter cannot be reassigned, but the list itself stays mutable to any caller holding it.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo> { };

    /// <summary>
    /// Each entry gives the display name, the shader property identifier, a four-component default
    /// and metadata marking the vector as Len2 for editing. Defaults still carry all four
    /// components; for example, Waves Speed XY starts at (0.05, 0, 0, 0). The identifiers,
    /// including the spelling "Tilling", must match the shader's property names exactly.
    /// </summary>
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
    {
        new VectorMatPropInfo(
            "Waves Speed XY",
            "_Waves_SpeedXY",
            new Float4(0.05f, 0, 0, 0),
            new VectorPropertyMetadata
            {
                Name = "Waves Speed XY",
                Category = WellKnownPropertyCategories.Material,
                Edit = new VectorEditingMetadata{ Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Len2 }
            }
        ),
        new VectorMatPropInfo(
            "Normal Tilling",
            "_NormalTilling",
            new Float4(1, 1, 0, 0),
            new VectorPropertyMetadata
            {
                Name = "Normal Tilling",
                Category = WellKnownPropertyCategories.Material,
                Edit = new VectorEditingMetadata{ Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Len2 }
            }
        ),
        new VectorMatPropInfo(
            "TillingVector",
            "_TillingVector",
            new Float4(0, 0, 0, 0),
            new VectorPropertyMetadata
            {
                Name = "TillingVector",
                Category = WellKnownPropertyCategories.Material,
                Edit = new VectorEditingMetadata{ Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Len2 }
            }
        ),
    };

    /// <summary>
    /// Both textures default to PropertyId.Empty, so no texture is linked until one is assigned.
    /// The content type's Usage separates the normal map from the albedo texture when a texture is
    /// picked.
    /// </summary>
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>
    {
        new TextureMatPropInfo(
            "Normal Map",
            "_Normal_Map",
            PropertyId.Empty,
            new LinkPropertyMetadata
            {
                Name = "Normal Map",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata{ ContentType = new TextureContentType{ Usage = TextureContentType.TextureType.Normal } },
            }
        ),
        new TextureMatPropInfo(
            "TextureAlbedo",
            "_TextureAlbedo",
            PropertyId.Empty,
            new LinkPropertyMetadata
            {
                Name = "TextureAlbedo",
                Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata{ ContentType = new TextureContentType{ Usage = TextureContentType.TextureType.Albedo } },
            }
        ),
    };

    /// <summary>
    /// No UV transform properties are exposed for this shader.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new List<VectorMatPropInfo>
    {
    };

    /// <summary>
    /// Defaults are passed as double. 0.0500000007450581 is the float 0.05 widened to double, so it
    /// reads back as 0.05 in single precision. Alpha Power and Metalic get a UI range of 0 to 1.
    /// The other scalars leave the range and increment null, so the editor gets no bounds for them.
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new List<ScalarMatPropInfo>
    {
        new ScalarMatPropInfo(
            "Normal Power",
            "_Normal_Power",
            1,
            new ScalarPropertyMetadata
            {
                Name = "Normal Power",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.None,
                    UiRangeMin = null, UiRangeMax = null, UiIncrement = null
                }
            }
        ),
        new ScalarMatPropInfo(
            "Alpha Power",
            "_Alpha_Power",
            0,
            new ScalarPropertyMetadata
            {
                Name = "Alpha Power",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.None,
                    UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null
                }
            }
        ),
        new ScalarMatPropInfo(
            "WobbleSpeed",
            "_WobbleSpeed",
            0.5,
            new ScalarPropertyMetadata
            {
                Name = "WobbleSpeed",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.None,
                    UiRangeMin = null, UiRangeMax = null, UiIncrement = null
                }
            }
        ),
        new ScalarMatPropInfo(
            "WobbleFrequensy",
            "_WobbleFrequensy",
            2,
            new ScalarPropertyMetadata
            {
                Name = "WobbleFrequensy",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.None,
                    UiRangeMin = null, UiRangeMax = null, UiIncrement = null
                }
            }
        ),
        new ScalarMatPropInfo(
            "WobbleDistance",
            "_WobbleDistance",
            0.0500000007450581,
            new ScalarPropertyMetadata
            {
                Name = "WobbleDistance",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.None,
                    UiRangeMin = null, UiRangeMax = null, UiIncrement = null
                }
            }
        ),
        new ScalarMatPropInfo(
            "Metalic",
            "_Metalic",
            0,
            new ScalarPropertyMetadata
            {
                Name = "Metalic",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.None,
                    UiRangeMin = 0, UiRangeMax = 1, UiIncrement = null
                }
            }
        ),
    };

    /// <summary>
    /// This entry and the two lists after it are empty, so the shader exposes no boolean toggles,
    /// keyword switches or custom properties through this description.
    /// </summary>
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new List<BooleanMatPropInfo>
    {
    };

    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new List<KeywordMatPropInfo>
    {
    };

    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new List<CustomMatPropInfo>
    {
    };
}
