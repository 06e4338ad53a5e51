/*
 * Describes the Spark_Small shader graph to the engine as one IShaderDescription. Every query
 * returns fixed data: the render order is always 3000, Key is the graph path, and the constructor
 * fills all eight property lists once. Of those lists, only the texture list holds an entry, which
 * is a single diffuse texture slot.
 */
using System.Collections.Generic;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Base.Math;
using Velletra.Comm.Content;

/// <summary>
/// Class Spark_Small provides shader data to the engine journals for syncronization and/or saving/loading
/// </summary>
public class Spark_SmallShaderDescription : IShaderDescription
{
    /// <summary>
    /// The keyword array is never read, so any keywords, an empty array or null all give 3000.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords) { return 3000; }
    public void UpgradeOldShaderKeywords(Velletra.Holo.HoloComponents.GenericMaterialAssetHoloStreamComponent gma) { }

    public static string ShaderGraph_Name { get => "Shader Graphs/Spark_Small"; }
    /// <summary>
    /// Key forwards to the static ShaderGraph_Name, so the instance key and the static name stay
    /// equal. Changing the path string changes both.
    /// </summary>
    public string Key { get => ShaderGraph_Name; }

    /// <summary>
    /// Each list property is get-only and is set once in the constructor. Callers can't replace a
    /// list, but they can still add or remove entries in the List it returns.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys {
        get;
    }
    public List<VectorMatPropInfo> VectorPropAndShaderKeys {
        get;
    }
    public List<TextureMatPropInfo> TexturePropAndShaderKeys {
        get;
    }
    public List<VectorMatPropInfo> UvPropAndShaderKeys {
        get;
    }
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys {
        get;
    }
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys {
        get;
    }
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys {
        get;
    }
    public List<CustomMatPropInfo> CustomPropAndShaderKeys {
        get;
    }

    public Spark_SmallShaderDescription()
    {
        ColorPropAndShaderKeys = new List<ColorMatPropInfo>() { };

        VectorPropAndShaderKeys = new List<VectorMatPropInfo>() { };

        // The one texture entry repeats its first argument as the metadata Name, so a rename must
        // change both. The second string is passed exactly as written.
        TexturePropAndShaderKeys = new List<TextureMatPropInfo>()
        {
            new TextureMatPropInfo("Texture2D",
                "_SampleTexture2D_49a31ac2734ed584a882b16fc09cd7c6_Texture_1",
                PropertyId.Empty,
                new LinkPropertyMetadata()
                {
                    Name = "Texture2D",
                    Category = Velletra.Comm.Prop.WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata()
                    {
                        ContentType = new TextureContentType()
                        {
                            Usage = TextureContentType.TextureType.Diffuse
                        }
                    }
                }
            ),
        };
        // The remaining categories get empty lists rather than null, so code that iterates them
        // sees zero entries.
        UvPropAndShaderKeys = new List<VectorMatPropInfo>() { };
        ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>() { };
        BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>() { };
        KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>() { };
        CustomPropAndShaderKeys = new List<CustomMatPropInfo>() { };

    }
}
