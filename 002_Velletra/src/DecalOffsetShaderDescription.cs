/*
 * Describes one decal shader to the rest of the program: for each material property it pairs an
 * editor-facing property name with the shader key it drives, a default value and editing metadata.
 * The entries are grouped by value kind (color, vector, texture, UV transform, scalar, boolean,
 * keyword, custom) into lists that the constructor builds once per instance. The render-order
 * query returns a fixed value whatever keywords are passed in. The keyword-upgrade hook leaves the
 * component untouched. Any consumer that reads the lists gets the same entries from every
 * instance, because nothing after construction changes them.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;
using VectorEditingMetadata = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata;

/// <summary>
/// Implements IShaderDescription purely as static data plus two trivial methods. All eight list
/// properties are get-only auto-properties, so their references are fixed once the constructor
/// returns. The List objects themselves are still mutable, and any code holding a reference could
/// add or remove entries on that instance.
/// </summary>
public class DecalOffsetShaderDescription : IShaderDescription
{
    /// <summary>
    /// Ignores currKeywords entirely and returns the same constant. Passing null, an empty array or
    /// any keyword combination gives an identical result, since the argument is never dereferenced.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 2000;
    }

    /// <summary>
    /// Empty body: gma is never read or written. For this shader, an upgrade pass that calls it
    /// leaves the component exactly as it was.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }

    /// <summary>
    /// Static, so the name can be read without constructing the description and its lists. Key
    /// forwards to it, so the instance key and the static name always match.
    /// </summary>
    public static string ShaderGraph_Name => "Universal Render Pipeline/Decal Offset";
    /// <summary>
    /// Expression-bodied, so it is re-read from ShaderGraph_Name on every access rather than
    /// stored.
    /// </summary>
    public string Key => ShaderGraph_Name;

    /// <summary>
    /// Each list entry couples an editor property name (propName) with a shader key, a default
    /// value and metadata. The constructor assigns every list, so none of these properties is null
    /// after construction.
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
    /// Builds fresh lists on every construction, so two instances never share list objects and
    /// editing one instance's list does not affect another.
    /// </summary>
    public DecalOffsetShaderDescription()
    {
        // Four color entries. All set AllowHdr false and UsesAlpha true, so the editor edits them
        // as LDR colors with an alpha channel. Defaults differ: Base Color and Color are opaque
        // white (1,1,1,1), Specular Color is 0.5 on all four channels including alpha, and
        // Emission Color is black with alpha 1.
        ColorPropAndShaderKeys = new List<ColorMatPropInfo>
        {
            new ColorMatPropInfo(propName: "Base Color", shaderKey: "_BaseColor", defaultVal: new Color4F(1, 1, 1, 1),
                new ColorPropertyMetadata
                {
                    Name = "Base Color",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ColorEditingMetadata { AllowHdr = false, UsesAlpha = true }
                }),
            new ColorMatPropInfo(propName: "Specular Color", shaderKey: "_SpecColor", defaultVal: new Color4F(0.5f, 0.5f, 0.5f, 0.5f),
                new ColorPropertyMetadata
                {
                    Name = "Specular Color",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ColorEditingMetadata { AllowHdr = false, UsesAlpha = true }
                }),
            new ColorMatPropInfo(propName: "Emission Color", shaderKey: "_EmissionColor", defaultVal: new Color4F(0, 0, 0, 1),
                new ColorPropertyMetadata
                {
                    Name = "Emission Color",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ColorEditingMetadata { AllowHdr = false, UsesAlpha = true }
                }),
            new ColorMatPropInfo(propName: "Color", shaderKey: "_Color", defaultVal: new Color4F(1, 1, 1, 1),
                new ColorPropertyMetadata
                {
                    Name = "Color",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ColorEditingMetadata { AllowHdr = false, UsesAlpha = true }
                }),
        };
        // Empty but non-null, so code iterating the vector properties sees zero entries instead of
        // failing on null.
        VectorPropAndShaderKeys = new List<VectorMatPropInfo>
        {
        };
        // Five texture slots, each defaulting to PropertyId.Empty rather than a linked asset. Only
        // the _BumpMap entry uses the NormalMap texture usage; the other four are tagged as Color.
        // "Base Map (RGB) Smoothness / Alpha (A)" and "BaseMap" are separate entries bound to
        // different keys (_BaseMap and _MainTex), so each can be linked independently.
        TexturePropAndShaderKeys = new List<TextureMatPropInfo>
        {
            new TextureMatPropInfo(propName: "Base Map (RGB) Smoothness / Alpha (A)", shaderKey: "_BaseMap", defaultVal: PropertyId.Empty,
                new LinkPropertyMetadata
                {
                    Name = "Base Map (RGB) Smoothness / Alpha (A)",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Color } }
                }),
            new TextureMatPropInfo(propName: "Specular Map", shaderKey: "_SpecGlossMap", defaultVal: PropertyId.Empty,
                new LinkPropertyMetadata
                {
                    Name = "Specular Map",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Color } }
                }),
            new TextureMatPropInfo(propName: "Normal Map", shaderKey: "_BumpMap", defaultVal: PropertyId.Empty,
                new LinkPropertyMetadata
                {
                    Name = "Normal Map",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.NormalMap } }
                }),
            new TextureMatPropInfo(propName: "Emission Map", shaderKey: "_EmissionMap", defaultVal: PropertyId.Empty,
                new LinkPropertyMetadata
                {
                    Name = "Emission Map",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Color } }
                }),
            new TextureMatPropInfo(propName: "BaseMap", shaderKey: "_MainTex", defaultVal: PropertyId.Empty,
                new LinkPropertyMetadata
                {
                    Name = "BaseMap",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new LinkEditingMetadata { ContentType = new TextureContentType { Usage = TextureContentType.TextureType.Color } }
                }),
        };
        // UV transform entries reuse a texture's shader key, which ties each scale/translate
        // vector to a texture slot from the list above. Each propName is the texture's propName
        // plus "_Uvs". Only _BaseMap, _SpecGlossMap and _MainTex get one; the normal and emission
        // maps have none here. Only the base-map entry has a literal default, Float4.BasicRect,
        // and it is the one left non-advanced. The other two default to a VectorGeneratorRef
        // naming the base-map UV property by its exact propName string. If that first entry's
        // propName is renamed, the references must be changed with it or they will name a property
        // that no longer exists.
        UvPropAndShaderKeys = new List<VectorMatPropInfo>
        {
            new VectorMatPropInfo(propName: "Base Map (RGB) Smoothness / Alpha (A)_Uvs", shaderKey: "_BaseMap", defaultVal: Float4.BasicRect,
                new VectorPropertyMetadata
                {
                    Name = "Base Map (RGB) Smoothness / Alpha (A) UV Offset",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new VectorEditingMetadata { Usage = VectorEditingMetadata.Types.VectorInterpretationEnum.TextureScaleTranslate },
                    Advanced = false 
                }),
            new VectorMatPropInfo(propName: "Specular Map_Uvs", shaderKey: "_SpecGlossMap",
                defaultVal: new VectorGeneratorRef(new PropertyId("Base Map (RGB) Smoothness / Alpha (A)_Uvs")),
                new VectorPropertyMetadata
                {
                    Name = "Specular Map UV Offset",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new VectorEditingMetadata { Usage = VectorEditingMetadata.Types.VectorInterpretationEnum.TextureScaleTranslate },
                    Advanced = true 
                }),
            new VectorMatPropInfo(propName: "BaseMap_Uvs", shaderKey: "_MainTex",
                defaultVal: new VectorGeneratorRef(new PropertyId("Base Map (RGB) Smoothness / Alpha (A)_Uvs")),
                new VectorPropertyMetadata
                {
                    Name = "BaseMap UV Offset",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new VectorEditingMetadata { Usage = VectorEditingMetadata.Types.VectorInterpretationEnum.TextureScaleTranslate },
                    Advanced = true 
                }),
        };
        // Seventeen scalar entries, each with ScalarInterpretationEnum.FullRange. Only "Alpha
        // Clipping" sets a UI range (0.0 to 1.0, default 0.5); every other entry leaves min, max
        // and increment null. Defaults are written as int or double literals, such as 0.5 for
        // _Cutoff and _Smoothness, and 0, 1 or 2 for the rest. Some propNames differ only by case
        // or spacing yet map to different keys. "SMoothness" drives _Smoothness while "Smoothness"
        // drives _Shininess, and "Specular Highlights" drives _SpecularHighlights while
        // "SpecularHighlights" drives _SpecSource. Code that looks entries up by name must use the
        // exact string. Entries whose propName starts with a double underscore show that same
        // string as their editor Name.
        ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>()
        {
            new ScalarMatPropInfo(propName: "Alpha Clipping", shaderKey: "_Cutoff", defaultVal: 0.5,
                new ScalarPropertyMetadata
                {
                    Name = "Alpha Clipping",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FullRange, UiRangeMin = 0.0, UiRangeMax = 1.0, UiIncrement = null}
                }),

            new ScalarMatPropInfo(propName: "Smoothness Source", shaderKey: "_SmoothnessSource", defaultVal: 0,
                new ScalarPropertyMetadata
                {
                    Name = "Smoothness Source",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FullRange, UiRangeMin = null, UiRangeMax = null, UiIncrement = null}
                }),

            new ScalarMatPropInfo(propName: "Specular Highlights", shaderKey: "_SpecularHighlights", defaultVal: 1,
                new ScalarPropertyMetadata
                {
                    Name = "Specular Highlights",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FullRange, UiRangeMin = null, UiRangeMax = null, UiIncrement = null}
                }),

            new ScalarMatPropInfo(propName: "Scale", shaderKey: "_BumpScale", defaultVal: 1,
                new ScalarPropertyMetadata
                {
                    Name = "Scale",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FullRange, UiRangeMin = null, UiRangeMax = null, UiIncrement = null}
                }),


            new ScalarMatPropInfo(propName: "__surface", shaderKey: "_Surface", defaultVal: 0,
                new ScalarPropertyMetadata
                {
                    Name = "__surface",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FullRange, UiRangeMin = null, UiRangeMax = null, UiIncrement = null}
                }),

            new ScalarMatPropInfo(propName: "__blend", shaderKey: "_Blend", defaultVal: 0,
                new ScalarPropertyMetadata
                {
                    Name = "__blend",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FullRange, UiRangeMin = null, UiRangeMax = null, UiIncrement = null}
                }),
            new ScalarMatPropInfo(propName: "__clip", shaderKey: "_AlphaClip", defaultVal: 0,
                new ScalarPropertyMetadata
                {
                    Name = "__clip",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FullRange, UiRangeMin = null, UiRangeMax = null, UiIncrement = null}
                }),
            new ScalarMatPropInfo(propName: "__src", shaderKey: "_SrcBlend", defaultVal: 1,
                new ScalarPropertyMetadata
                {
                    Name = "__src",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FullRange, UiRangeMin = null, UiRangeMax = null, UiIncrement = null}
                }),
            new ScalarMatPropInfo(propName: "__dst", shaderKey: "_DstBlend", defaultVal: 0,
                new ScalarPropertyMetadata
                {
                    Name = "__dst",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FullRange, UiRangeMin = null, UiRangeMax = null, UiIncrement = null}
                }),
            new ScalarMatPropInfo(propName: "__zw", shaderKey: "_ZWrite", defaultVal: 1,
                new ScalarPropertyMetadata
                {
                    Name = "__zw",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FullRange, UiRangeMin = null, UiRangeMax = null, UiIncrement = null}
                }),
            new ScalarMatPropInfo(propName: "__cull", shaderKey: "_Cull", defaultVal: 2,
                new ScalarPropertyMetadata
                {
                    Name = "__cull",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FullRange, UiRangeMin = null, UiRangeMax = null, UiIncrement = null}
                }),
            new ScalarMatPropInfo(propName: "Receive Shadows", shaderKey: "_ReceiveShadows", defaultVal: 1,
                new ScalarPropertyMetadata
                {
                    Name = "Receive Shadows",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FullRange, UiRangeMin = null, UiRangeMax = null, UiIncrement = null}
                }),
            new ScalarMatPropInfo(propName: "Queue offset", shaderKey: "_QueueOffset", defaultVal: 0,
                new ScalarPropertyMetadata
                {
                    Name = "Queue offset",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FullRange, UiRangeMin = null, UiRangeMax = null, UiIncrement = null}
                }),
            new ScalarMatPropInfo(propName: "SMoothness", shaderKey: "_Smoothness", defaultVal: 0.5,
                new ScalarPropertyMetadata
                {
                    Name = "SMoothness",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FullRange, UiRangeMin = null, UiRangeMax = null, UiIncrement = null}
                }),
            new ScalarMatPropInfo(propName: "Smoothness", shaderKey: "_Shininess", defaultVal: 0,
                new ScalarPropertyMetadata
                {
                    Name = "Smoothness",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FullRange, UiRangeMin = null, UiRangeMax = null, UiIncrement = null}
                }),
            new ScalarMatPropInfo(propName: "GlossinessSource", shaderKey: "_GlossinessSource", defaultVal: 0,
                new ScalarPropertyMetadata
                {
                    Name = "GlossinessSource",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FullRange, UiRangeMin = null, UiRangeMax = null, UiIncrement = null}
                }),
            new ScalarMatPropInfo(propName: "SpecularHighlights", shaderKey: "_SpecSource", defaultVal: 0,
                new ScalarPropertyMetadata
                {
                    Name = "SpecularHighlights",
                    Category = WellKnownPropertyCategories.Material,
                    Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.FullRange, UiRangeMin = null, UiRangeMax = null, UiIncrement = null}
                }),
        };
        // Empty: no property of this shader is described as a boolean, so on/off style values such
        // as _ReceiveShadows and _ZWrite appear in the scalar list instead.
        BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>
        {
        };
        // Empty: no material property is mapped to a shader keyword. This fits
        // UpgradeOldShaderKeywords having nothing to translate.
        KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>
        {
        };
        // Empty custom list, kept non-null so that every one of the eight collections can be
        // enumerated without null checks.
        CustomPropAndShaderKeys = new List<CustomMatPropInfo>
        {
        };
    }
}
