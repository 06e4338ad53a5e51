/*
 * Describes a glitter shader graph as typed lists of editable material properties: four colors,
 * one vector, two textures and four scalars. Each entry pairs a display label with a shader key
 * string, a default value and editing metadata whose Name repeats the label. The constructor fills
 * every list once. Other callers read them through the getter-only properties, the fixed render
 * order and the Key string. The keyword upgrade step makes no changes.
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

public class GlitterShaderDescription : IShaderDescription
{
    /// <summary>
    /// Assigned only in the constructor. A kind with no properties gets an empty list, not null, so
    /// readers can enumerate every list without checks.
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
    /// Returns 3000 for any currKeywords, including null or empty, because the argument is never
    /// read.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 3000;
    }

    /// <summary>
    /// Has an empty body, so the component passed in is left exactly as it was.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }

    /// <summary>
    /// Key forwards to the static ShaderGraph_Name, so both always give the same string.
    /// </summary>
    public string Key => ShaderGraph_Name;
    public static string ShaderGraph_Name => "Shader Graphs/Glitter";
    
    public GlitterShaderDescription()
    {
        // Glitter Color and Fresnel Color allow HDR and default to opaque white (1,1,1,1). The two
        // base colors do not allow HDR and default to opaque black (0,0,0,1). All four edit alpha.
        ColorPropAndShaderKeys = new List<ColorMatPropInfo>
        {
            new("Glitter Color", "Color_922ec08d649044c09a59fc2311821d5a", new Color4F(1f, 1f, 1f, 1f), new ColorPropertyMetadata
            {
                Name = "Glitter Color", Category = WellKnownPropertyCategories.Material,
                Edit = new ColorEditingMetadata
                {
                    AllowHdr = true,
                    UsesAlpha = true
                }
            }),
            new("Fresnel Color", "Color_063e21ec65944a35be55a9110e60bcfb", new Color4F(1f, 1f, 1f, 1f), new ColorPropertyMetadata
            {
                Name = "Fresnel Color", Category = WellKnownPropertyCategories.Material,
                Edit = new ColorEditingMetadata
                {
                    AllowHdr = true,
                    UsesAlpha = true
                }
            }),
            new("Base Color 1", "_BaseColor1", new Color4F(0f, 0f, 0f, 1f), new ColorPropertyMetadata
            {
                Name = "Base Color 1", Category = WellKnownPropertyCategories.Material,
                Edit = new ColorEditingMetadata
                {
                    AllowHdr = false,
                    UsesAlpha = true
                }
            }),
            new("Base Color 2", "_BaseColor2", new Color4F(0f, 0f, 0f, 1f), new ColorPropertyMetadata
            {
                Name = "Base Color 2", Category = WellKnownPropertyCategories.Material,
                Edit = new ColorEditingMetadata
                {
                    AllowHdr = false,
                    UsesAlpha = true
                }
            }),
        };

        // Noise Scale is stored as a Float4 with default (30,30,0,0), so only its first two
        // components are nonzero. Its editing metadata asks for generic vector interpretation.
        VectorPropAndShaderKeys = new List<VectorMatPropInfo>
        {
            new("Noise Scale", "Vector2_c83df04f699a40a98932cd8306029fa4", new Float4(30f,30f,0f,0f), new VectorPropertyMetadata
            {
                Name = "Noise Scale", Category = WellKnownPropertyCategories.Material, Edit = new VectorEditingMetadata {Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.GenericVectors }
            }),
        };

        // Both texture slots declare MainTexture usage and start at PropertyId.Empty rather than a
        // linked asset, so the two differ only by label and key.
        TexturePropAndShaderKeys = new List<TextureMatPropInfo>
        {
            new("Noise Texture", "Texture2D_da13b019aaf84b7b8208f9bc9d60d6dc", PropertyId.Empty, new LinkPropertyMetadata
            {
                Name = "Noise Texture", Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata
                {
                    ContentType = new TextureContentType
                    {
                        Usage = TextureContentType.TextureType.MainTexture
                    }
                }
            }),
            new("Texture2D", "_SampleTexture2D_605f880536754e90a560a495dcdd7cde_Texture_1", PropertyId.Empty, new LinkPropertyMetadata
            {
                Name = "Texture2D", Category = WellKnownPropertyCategories.Material,
                Edit = new LinkEditingMetadata
                {
                    ContentType = new TextureContentType
                    {
                        Usage = TextureContentType.TextureType.MainTexture
                    }
                }
            }),
        };

        UvPropAndShaderKeys = new List<VectorMatPropInfo>
        {
        };
        // Defaults are Noise Rotation Speed 0, Glitter Offset 0.5, Fresnel Power 5 and Base
        // Gradient Power 3. None sets a UI range, so only the generic-number interpretation guides
        // editing.
        ScalarPropAndShaderKeys = new List<ScalarMatPropInfo>
        {
            new("Noise Rotation Speed", "_NoiseRotation", 0, new ScalarPropertyMetadata
            {
                Name = "Noise Rotation Speed", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericNumber }
            }),
            new("Glitter Offset", "Vector1_5b4a459d58ef4a5698e0a9490925e4e7", 0.5, new ScalarPropertyMetadata
            {
                Name = "Glitter Offset", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericNumber }
            }),
            new("Fresnel Power", "Vector1_a857941f911e4df4bf73133e50fdc93a", 5, new ScalarPropertyMetadata
            {
                Name = "Fresnel Power", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericNumber }
            }),
            new("Base Gradient Power", "_BaseGradientPower", 3, new ScalarPropertyMetadata
            {
                Name = "Base Gradient Power", Category = WellKnownPropertyCategories.Material, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.GenericNumber }
            }),
        };
        // The boolean, keyword and custom lists are left empty, so this shader declares no
        // properties of those kinds.
        BooleanPropAndShaderKeys = new List<BooleanMatPropInfo>
        {
        };
        KeywordPropAndShaderKeys = new List<KeywordMatPropInfo>
        {
        };
        
        CustomPropAndShaderKeys = new List<CustomMatPropInfo>
        {
        };
    }
}
