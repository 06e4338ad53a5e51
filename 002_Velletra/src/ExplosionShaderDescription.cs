/*
 * Describes an explosion particle shader to the material system. It exposes a fixed render order,
 * a static shader name that doubles as the lookup key, and one list of property descriptors per
 * property kind. The constructor builds each list once and assigns it to a get-only property, so
 * the set of editable properties is fixed when an instance is created. Each descriptor pairs a
 * property key with the shader uniform it drives, plus a default value and editor metadata. The
 * three UV-offset entries reuse the shader keys of the three texture entries, which ties each
 * offset to its texture.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo.HoloComponents;
using static Velletra.Comm.Prop.ScalarProp.ScalarEditingMetadata;
using VectorInterpretationEnum = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum;

/// <summary>
/// Registered through IShaderDescription, so callers read its lists and keys through the interface
/// rather than by shader-specific code.
/// </summary>
public class ExplosionShaderDescription : IShaderDescription
{
    /// <summary>
    /// The keyword array is ignored, so every keyword combination yields the same order of 3000 and
    /// passing null or an empty array is harmless.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 3000;
    }
    /// <summary>
    /// Makes no changes to the given component, so materials using this shader keep their stored
    /// keywords unchanged.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }
    /// <summary>
    /// Static so the name can be read without an instance; Key below returns the same string, so
    /// the name also serves as the description's identity.
    /// </summary>
    public static string ShaderGraph_Name => "Hovl/Particles/Explosion";
    public string Key => ShaderGraph_Name;

    /// <summary>
    /// All eight lists are get-only and set only in the constructor, but they are mutable List
    /// instances, so anything holding a reference can still add or remove entries.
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
    /// Each nested block builds one list in a local, fills it, and only then assigns the property,
    /// so no property ever exposes a partly filled list while the constructor runs.
    /// </summary>
    public ExplosionShaderDescription()
    {
        {
            // Both colour entries disable HDR and enable alpha, so the editor offers plain
            // low-range colours with an alpha channel; the default here has all four components at
            // 1.
            var colorPropAndShaderKeys = new List<ColorMatPropInfo>();
            colorPropAndShaderKeys.Add(new ColorMatPropInfo(
                propKey:"Color",
                shaderKey:"_Color",
                defValue:new Color4F(1.000000f,1.000000f,1.000000f,1.000000f),
                meta:new ColorPropertyMetadata{
                    Name="Color",
                    Category=WellKnownPropertyCategories.Material,
                    Edit=new ColorEditingMetadata
                        {
                            AllowHdr=false,
                            UsesAlpha=true
                        }
                }));
            // Its default differs from the Color default only in the third component, 0 instead of
            // 1.
            colorPropAndShaderKeys.Add(new ColorMatPropInfo(
                propKey:"Glow Color",
                shaderKey:"_GlowColor",
                defValue:new Color4F(1.000000f,1.000000f,0.000000f,1.000000f),
                meta:new ColorPropertyMetadata{
                    Name="Glow Color",
                    Category=WellKnownPropertyCategories.Material,
                    Edit=new ColorEditingMetadata
                        {
                            AllowHdr=false,
                            UsesAlpha=true
                        }
                }));
            ColorPropAndShaderKeys = colorPropAndShaderKeys;
        }
        {
            // Both vector entries use the Generic interpretation, so the editor treats the four
            // components as independent numbers rather than as a position or direction.
            var vectorPropAndShaderKeys = new List<VectorMatPropInfo>();
            // One Float4 packs four settings into a single uniform; the default traces to X=0.314,
            // Y=0.427, Z=0.001, W=4, and the shader reads each component separately.
            vectorPropAndShaderKeys.Add(new VectorMatPropInfo(
                propKey:"Noise speed XY Noise power Z Glow power W",
                shaderKey:"_NoisespeedXYNoisepowerZGlowpowerW",
                defValue:new Float4(0.314f,0.427f,0.001f,4.000000f),
                meta:new VectorPropertyMetadata
                {
                    Name="Noise speed XY Noise power Z Glow power W",
                    Category=WellKnownPropertyCategories.Material,
                    Edit=new VectorEditingMetadata
                    {
                        Usage=VectorInterpretationEnum.Generic
                    }
                }));
            // Only X and Y carry meaning by the key; the default sets both to 8 and leaves Z and W
            // at 0.
            vectorPropAndShaderKeys.Add(new VectorMatPropInfo(
                propKey:"Tiling XY",
                shaderKey:"_TilingXY",
                defValue:new Float4(8.000000f,8.000000f,0.000000f,0.000000f),
                meta:new VectorPropertyMetadata
                {
                    Name="Tiling XY",
                    Category=WellKnownPropertyCategories.Material,
                    Edit=new VectorEditingMetadata
                    {
                        Usage=VectorInterpretationEnum.Generic
                    }
                }));
            VectorPropAndShaderKeys = vectorPropAndShaderKeys;
        }
        {
            // All three texture slots are links restricted to the TwoD texture content type, and
            // each shader key here is reused by a matching entry in the UV list below.
            var texturePropAndShaderKeys = new List<TextureMatPropInfo>();
            texturePropAndShaderKeys.Add(new TextureMatPropInfo(
                propKey:"Noise",
                shaderKey:"_Noise",
                defValue:PropertyId.Empty,
                meta:new LinkPropertyMetadata
                {
                    Name="Noise",
                    Category=WellKnownPropertyCategories.Material,
                    Edit=new LinkEditingMetadata
                    {
                        ContentType=new TextureContentType
                        {
                            Usage=TextureContentType.TextureType.TwoD
                        }
                    }
                }));
            texturePropAndShaderKeys.Add(new TextureMatPropInfo(
                propKey:"MotionVector",
                shaderKey:"_MotionVector",
                defValue:PropertyId.Empty,
                meta:new LinkPropertyMetadata
                {
                    Name="MotionVector",
                    Category=WellKnownPropertyCategories.Material,
                    Edit=new LinkEditingMetadata
                    {
                        ContentType=new TextureContentType
                        {
                            Usage=TextureContentType.TextureType.TwoD
                        }
                    }
                }));
            texturePropAndShaderKeys.Add(new TextureMatPropInfo(
                propKey:"MainTex",
                shaderKey:"_MainTex",
                defValue:PropertyId.Empty,
                meta:new LinkPropertyMetadata
                {
                    Name="MainTex",
                    Category=WellKnownPropertyCategories.Material,
                    Edit=new LinkEditingMetadata
                    {
                        ContentType=new TextureContentType
                        {
                            Usage=TextureContentType.TextureType.TwoD
                        }
                    }
                }));
            TexturePropAndShaderKeys = texturePropAndShaderKeys;
        }
        {
            // Each propKey is the texture's propKey plus "_Uvs", while shaderKey equals the
            // texture's shaderKey, which is how an offset is tied to its texture. Renaming a
            // texture's shader key without updating its UV entry would break that pairing.
            var uvPropAndShaderKeys = new List<VectorMatPropInfo>();
            // The default is not a fixed vector but a VectorGeneratorRef naming "_Uvs". The Offset
            // interpretation and Advanced flag set how the editor shows it, and the display name
            // differs from propKey.
            uvPropAndShaderKeys.Add(new VectorMatPropInfo(
                propKey:"Noise_Uvs",
                shaderKey:"_Noise",
                defValue:new VectorGeneratorRef(new PropertyId("_Uvs")),
                meta:new VectorPropertyMetadata
                {
                    Name="Noise UV Offset",
                    Category=WellKnownPropertyCategories.Material,
                    Edit=new VectorEditingMetadata
                    {
                        Usage=VectorInterpretationEnum.Offset
                    },
                    Advanced=true
                }));
            uvPropAndShaderKeys.Add(new VectorMatPropInfo(
                propKey:"MotionVector_Uvs",
                shaderKey:"_MotionVector",
                defValue:new VectorGeneratorRef(new PropertyId("_Uvs")),
                meta:new VectorPropertyMetadata
                {
                    Name="MotionVector UV Offset",
                    Category=WellKnownPropertyCategories.Material,
                    Edit=new VectorEditingMetadata
                    {
                        Usage=VectorInterpretationEnum.Offset
                    },
                    Advanced=true
                }));
            uvPropAndShaderKeys.Add(new VectorMatPropInfo(
                propKey:"MainTex_Uvs",
                shaderKey:"_MainTex",
                defValue:new VectorGeneratorRef(new PropertyId("_Uvs")),
                meta:new VectorPropertyMetadata
                {
                    Name="MainTex UV Offset",
                    Category=WellKnownPropertyCategories.Material,
                    Edit=new VectorEditingMetadata
                    {
                        Usage=VectorInterpretationEnum.Offset
                    },
                    Advanced=true
                }));
            UvPropAndShaderKeys = uvPropAndShaderKeys;
        }
        {
            // Every scalar uses the Float interpretation. Only Opacity sets a UI range (0 to 1);
            // the others leave min, max and increment null, so the editor gets no bounds or step
            // for them.
            var scalarPropAndShaderKeys = new List<ScalarMatPropInfo>();
            scalarPropAndShaderKeys.Add(new ScalarMatPropInfo(
                propKey:"Final Emission",
                shaderKey:"_FinalEmission",
                defValue:1.000000,
                meta:new ScalarPropertyMetadata
                {
                    Name="Final Emission",
                    Category=WellKnownPropertyCategories.Material,
                    Edit=new ScalarEditingMetadata
                    {
                        ScalarType=ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                        UiRangeMin=null,
                        UiRangeMax=null,
                        UiIncrement=null
                    }
                }));
            // Opacity is the only scalar with a bounded slider, 0 to 1, and its default of 1 sits
            // at the top of that range.
            scalarPropAndShaderKeys.Add(new ScalarMatPropInfo(
                propKey:"Opacity",
                shaderKey:"_Opacity",
                defValue:1.000000,
                meta:new ScalarPropertyMetadata
                {
                    Name="Opacity",
                    Category=WellKnownPropertyCategories.Material,
                    Edit=new ScalarEditingMetadata
                    {
                        ScalarType=ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                        UiRangeMin=0.000000,
                        UiRangeMax=1.000000,
                        UiIncrement=null
                    }
                }));
            // The default uses a float literal, 0.001f, where the other scalars use double
            // literals.
            scalarPropAndShaderKeys.Add(new ScalarMatPropInfo(
                propKey:"MotionAmount",
                shaderKey:"_MotionAmount",
                defValue:0.001000f,
                meta:new ScalarPropertyMetadata
                {
                    Name="MotionAmount",
                    Category=WellKnownPropertyCategories.Material,
                    Edit=new ScalarEditingMetadata
                    {
                        ScalarType=ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                        UiRangeMin=null,
                        UiRangeMax=null,
                        UiIncrement=null
                    }
                }));
            // Declared as a Float scalar with default 0 rather than as a boolean entry, since the
            // boolean list stays empty; the editor therefore shows it as a number with no range.
            scalarPropAndShaderKeys.Add(new ScalarMatPropInfo(
                propKey:"Use depth?",
                shaderKey:"_Usedepth",
                defValue:0.000000,
                meta:new ScalarPropertyMetadata
                {
                    Name="Use depth?",
                    Category=WellKnownPropertyCategories.Material,
                    Edit=new ScalarEditingMetadata
                    {
                        ScalarType=ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                        UiRangeMin=null,
                        UiRangeMax=null,
                        UiIncrement=null
                    }
                }));
            scalarPropAndShaderKeys.Add(new ScalarMatPropInfo(
                propKey:"Depth power",
                shaderKey:"_Depthpower",
                defValue:1.000000,
                meta:new ScalarPropertyMetadata
                {
                    Name="Depth power",
                    Category=WellKnownPropertyCategories.Material,
                    Edit=new ScalarEditingMetadata
                    {
                        ScalarType=ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                        UiRangeMin=null,
                        UiRangeMax=null,
                        UiIncrement=null
                    }
                }));
            ScalarPropAndShaderKeys = scalarPropAndShaderKeys;
        }
        // The remaining kinds get empty lists instead of null, so callers can iterate every list
        // without null checks.
        BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>();
        KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>();
        CustomPropAndShaderKeys = new List<CustomMatPropInfo>();
    }
}
