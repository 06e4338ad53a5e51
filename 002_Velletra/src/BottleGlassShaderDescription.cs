/*
 * Describes the BottleGlass shader graph to the material system. Each entry pairs an editor-facing
 * property name with the shader graph's generated property reference, a default value and editing
 * metadata. Every property list is created once per instance through a get-only auto-property
 * initializer, and an empty list means the shader exposes nothing of that kind. Render order and
 * keyword upgrading do not depend on any material state, so the description behaves the same for
 * every material that uses it.
 */
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Holo.HoloComponents;
using System.Collections.Generic;
using UnityEngine;

public class BottleGlassShaderDescription : IShaderDescription
{
    /// <summary>
    /// Ignores currKeywords and always returns 3000, which is Unity's Transparent render queue
    /// value, so glass is drawn after opaque geometry whatever keywords are enabled.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 3000;
    }

    /// <summary>
    /// The empty body leaves gma untouched, so materials on this shader get no keyword migration;
    /// this fits the empty keyword list below.
    /// </summary>
    public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
    {
    }

    /// <summary>
    /// Static so the shader can be identified without an instance; the string must match the shader
    /// graph's name exactly for lookups by name to find it.
    /// </summary>
    public static string ShaderGraph_Name => "Shader Graphs/BottleGlass";

    /// <summary>
    /// Returns the same string as ShaderGraph_Name, so the key an instance reports and the static
    /// name can never differ.
    /// </summary>
    public string Key => ShaderGraph_Name;

    /// <summary>
    /// Single tint color whose default has all four components at zero, so an untouched tint is
    /// black with zero alpha. Alpha is editable because UsesAlpha is set, while HDR values are not
    /// offered.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new()
    {
        new ColorMatPropInfo("TintColor", "Color_B3D7E53D", new Color4F(0f, 0f, 0f, 0f), new ColorPropertyMetadata
        {
            Name = "TintColor",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ColorEditingMetadata
            {
                AllowHdr = false,
                UsesAlpha = true,
            }
        }),
    };
    /// <summary>
    /// No vector properties are exposed.
    /// </summary>
    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new();

    /// <summary>
    /// Three texture slots, each defaulting to PropertyId.Empty so no texture is linked until one
    /// is assigned. The Usage value tells the editor which kind of texture content fits each slot;
    /// the Smoothness slot is typed as an occlusion-metal-smoothness texture rather than a plain
    /// albedo.
    /// </summary>
    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new()
    {
        new TextureMatPropInfo("Albedo", "Texture2D_A9BEA33E",
          PropertyId.Empty, new LinkPropertyMetadata
          {
              Name = "Albedo",
              Category = WellKnownPropertyCategories.Material,
              Edit = new LinkEditingMetadata
              {
                  ContentType = new TextureContentType
                  {
                      Usage = TextureContentType.TextureType.Albedo
                  }
              }
          }),
         new TextureMatPropInfo("Smoothness", "Texture2D_4044ABF9",
          PropertyId.Empty, new LinkPropertyMetadata
          {
              Name = "Smoothness",
              Category = WellKnownPropertyCategories.Material,
              Edit = new LinkEditingMetadata
              {
                  ContentType = new TextureContentType
                  {
                      Usage = TextureContentType.TextureType.OcclusionMetalSmoothness
                  }
              }
          }),
         new TextureMatPropInfo("NormalMap", "Texture2D_1CDF41B3",
          PropertyId.Empty, new LinkPropertyMetadata
          {
              Name = "NormalMap",
              Category = WellKnownPropertyCategories.Material,
              Edit = new LinkEditingMetadata
              {
                  ContentType = new TextureContentType
                  {
                      Usage = TextureContentType.TextureType.NormalMap
                  }
              }
          }),
    };
    /// <summary>
    /// No UV properties are exposed.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new();

    /// <summary>
    /// Ten float scalars; the third argument is the default and UiRangeMin/UiRangeMax set the
    /// editor's range. Some defaults sit inside their range, such as ReflectionStrength at 5 of 0
    /// to 20 and Fresnel at 10 of 0 to 59. DistortionStrength defaults to its own maximum,
    /// 0.100000001490116, which is the float 0.1 widened to double. RefractionStrength is the only
    /// entry with a range that goes below zero, from -0.02 to 0.02 in the same float-widened form,
    /// so it can bend in either direction.
    /// </summary>
    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new()
    {
        new ScalarMatPropInfo("GlobalAlpha", "Vector1_7EB21A19", 0, new ScalarPropertyMetadata
        {
            Name = "GlobalAlpha",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                UiRangeMin = 0,
                UiRangeMax = 1,
            }
        }),
        new ScalarMatPropInfo("Metallic", "Vector1_8A829844", 0, new ScalarPropertyMetadata
        {
            Name = "Metallic",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                UiRangeMin = 0,
                UiRangeMax = 1,
            }
        }),
        new ScalarMatPropInfo("SmoothnessMultiplier", "Vector1_E38EDAA1", 0, new ScalarPropertyMetadata
        {
            Name = "SmoothnessMultiplier",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                UiRangeMin = 0,
                UiRangeMax = 1,
            }
        }),
        new ScalarMatPropInfo("ReflectionStrength", "Vector1_789BDF50", 5, new ScalarPropertyMetadata
        {
            Name = "ReflectionStrength",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                UiRangeMin = 0,
                UiRangeMax = 20,
            }
        }),
        new ScalarMatPropInfo("NormalStrength", "Vector1_468804F4", 0, new ScalarPropertyMetadata
        {
            Name = "NormalStrength",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                UiRangeMin = 0,
                UiRangeMax = 3,
            }
        }),
        new ScalarMatPropInfo("FakeRefractionBendFrequency", "Vector1_CADFB8DE", 1, new ScalarPropertyMetadata
        {
            Name = "FakeRefractionBendFrequency",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                UiRangeMin = 0,
                UiRangeMax = 100,
            }
        }),
        new ScalarMatPropInfo("DistortionStrength", "Vector1_28CE5767", 0.100000001490116, new ScalarPropertyMetadata
        {
            Name = "DistortionStrength",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                UiRangeMin = 0,
                UiRangeMax = 0.100000001490116,
            }
        }),
        new ScalarMatPropInfo("RefractionStrength", "Vector1_460234BE", 0, new ScalarPropertyMetadata
        {
            Name = "RefractionStrength",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                UiRangeMin = -0.0199999995529652,
                UiRangeMax = 0.0199999995529652,
            }
        }),
        new ScalarMatPropInfo("RefractionBendScale", "Vector1_DDEBD32E", 0, new ScalarPropertyMetadata
        {
            Name = "RefractionBendScale",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                UiRangeMin = 0,
                UiRangeMax = 2,
            }
        }),
        new ScalarMatPropInfo("Fresnel", "Vector1_7EDF9409", 10, new ScalarPropertyMetadata
        {
            Name = "Fresnel",
            Category = WellKnownPropertyCategories.Material,
            Edit = new ScalarEditingMetadata
            {
                ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
                UiRangeMin = 0,
                UiRangeMax = 59,
            }
        }),
    };
    /// <summary>
    /// No boolean toggles are exposed.
    /// </summary>
    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new();
    /// <summary>
    /// No keyword properties are exposed, which matches CalculateRenderOrder ignoring the keywords
    /// it receives.
    /// </summary>
    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new();
    /// <summary>
    /// No custom properties are exposed.
    /// </summary>
    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new();
}
