/*
 * Describes the "Shader Graphs/LitToonshader" shader as an IShaderDescription: a fixed render
 * order, a key taken from the shader graph name, and one list of property entries per property
 * kind. All lists are built once in the constructor and exposed through get-only properties, so
 * the set of entries is fixed at construction. Each entry pairs two names with a default and with
 * metadata giving the display name, the Material category and the editing hints.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;

public class LitToonshaderShaderDescription : IShaderDescription
{
    /// <summary>
    /// Returns 2000 for any keyword array, including null or empty, because the parameter is never
    /// read.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords) => 2000;
    /// <summary>
    /// Has an empty body, so calling it leaves the component unchanged.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma) { }

    public static string ShaderGraph_Name => "Shader Graphs/LitToonshader";

    /// <summary>
    /// Reads the static ShaderGraph_Name, so the key and the graph name cannot drift apart.
    /// </summary>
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
    /// Every property kind gets a list, empty where the shader has no such entries, so none of the
    /// properties is ever null.
    /// </summary>
    public LitToonshaderShaderDescription()
    {
        ColorPropAndShaderKeys = new List<ColorMatPropInfo>();
        // The single vector entry defaults to a Float4 of four zeros and is marked for generic
        // vector editing.
        VectorPropAndShaderKeys = new List<VectorMatPropInfo>
        {
            new VectorMatPropInfo("OutlineWidthHeight", "OutlineWidthHeight", new Float4(0.0f, 0.0f, 0.0f, 0.0f), new VectorPropertyMetadata
                {
                    Name = "OutlineWidthHeight",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new VectorEditingMetadata { Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Generic }
                })
        };
        // Every texture entry takes PropertyId.Empty as its third argument, the slot where the
        // vector and scalar entries carry their defaults. The entries differ only in names and
        // usage: Standard for Color and Occlusion, Gui for MetalSmoothness and Bump for Normal.
        // Only Color has a second name ("_Color") that differs from its first.
        TexturePropAndShaderKeys = new List<TextureMatPropInfo>
        {
            new TextureMatPropInfo("Color", "_Color", PropertyId.Empty, new LinkPropertyMetadata
                {
                    Name = "Color",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Standard }
                    }
                }),
            new TextureMatPropInfo("MetalSmoothness", "MetalSmoothness", PropertyId.Empty, new LinkPropertyMetadata
                {
                    Name = "MetalSmoothness",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Gui }
                    }
                }),
            new TextureMatPropInfo("Normal", "Normal", PropertyId.Empty, new LinkPropertyMetadata
                {
                    Name = "Normal",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Bump }
                    }
                }),
            new TextureMatPropInfo("Occlusion", "Occlusion", PropertyId.Empty, new LinkPropertyMetadata
                {
                    Name = "Occlusion",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata
                    {
                        ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Standard }
                    }
                })
        };
        UvPropAndShaderKeys = new List<VectorMatPropInfo>();
        // The default of 8.0 lies inside the editor range of -10 to 12. UiIncrement is left null,
        // so no step size is given.
        ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>
        {
            new ScalarMatPropInfo("OutLineFresnel", "OutLineFresnel", 8.0, new ScalarPropertyMetadata()
            {
                Name = "OutLineFresnel",
                Category = WellKnownPropertyCategories.Material,
                Edit = new ScalarEditingMetadata
                {
                    ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericFloat,
                    UiRangeMin = -10,
                    UiRangeMax = 12,
                    UiIncrement = null
                }
            })
        };
        // The boolean, keyword and custom lists stay empty for this shader.
        BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>();
        KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>();
        CustomPropAndShaderKeys = new List<CustomMatPropInfo>();
    }
}
