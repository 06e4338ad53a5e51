/*
 * Describes one shader graph's editable material properties so that other code can look them up by
 * the graph's name. Each property list pairs a display name with the shader's own property
 * reference, a default value and editor metadata, grouped by value type. The only non-list
 * behaviour is a constant render order and an empty keyword-upgrade hook.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm;
using Google.Protobuf;
using UnityEngine;

/// <summary>
/// Describes the material properties of the WaveShader shader graph
/// </summary>
public class WaveShaderShaderDescription : IShaderDescription
{
    /// <summary>
    /// The keywords are never read, so every input, including null or an empty array, yields the
    /// same order.
    /// </summary>
    public int CalculateRenderOrder(string[] currKeywords)
    {
        return 3000;
    }

    public void UpgradeOldShaderKeywords(
       Velletra.Holo.HoloComponents.GenericMaterialAssetHoloStreamComponent gma
  )
    {
    }

    /// <summary>
    /// Static so the graph name can be read without creating an instance; Key returns this same
    /// string.
    /// </summary>
    public static string ShaderGraph_Name => "Shader Graphs/WaveShader";

    public string Key => ShaderGraph_Name;
    /// <summary>
    /// The property initializers run once per instance, so each description owns its lists, and
    /// changes to one instance's lists do not show in another's.
    /// </summary>
    public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new()
  {
      new (
      "EmissionColor", "Color_e7f99cd6c65145e08271d58042312329", new Color4F(0f, 0f, 0f, 0f),
          new()
      {
          Name = "EmissionColor",
          Category = WellKnownPropertyCategories.Material,
          Edit = new()
          {
              AllowHdr = true, UsesAlpha = true,
          }
      }
      ),
      new (
      "SpecularColor", "Color_ebfb2ec0cfd24984ab3d43acc5de9ac4", new Color4F(0f, 0f, 0f, 0f),
          new()
      {
          Name = "SpecularColor",
          Category = WellKnownPropertyCategories.Material,
          Edit = new()
          {
              AllowHdr = false, UsesAlpha = true,
          }
      }
      ),
  };

    public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new()
  {
      new (
      "Tiling", "Vector2_4f8c851b68b748459bd573c964679fcc", new Float4(1f, 1f, 0f, 0f),
          new VectorPropertyMetadata()
      {
          Name = "Tiling",
          Category = WellKnownPropertyCategories.Material,
          Edit = new()
          {
              Usage = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata.Types.VectorInterpretationEnum.Position,
          }
      }
      ),
  };

    public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new()
  {
      new (
      "Texture2D", "Texture2D_5304786eaf02426c9a9235461c5d31a7", PropertyId.Empty,
          new LinkPropertyMetadata()
      {
          Name = "Texture2D",
          Category = WellKnownPropertyCategories.Material,
          Edit = new()
          {
              ContentType = new TextureContentType() { Usage = TextureContentType.TextureType.Color}
          }
      }
      ),
  };

    /// <summary>
    /// The UV, boolean, keyword and custom lists are empty, so this shader exposes nothing of those
    /// kinds.
    /// </summary>
    public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new()
  {
  };

    public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new()
  {
      new (
      "Smoothness", "Vector1_67c8f9d7bbba4750bfd9a4f172fd61a9", 0d,
          new ScalarPropertyMetadata()
      {
          Name = "Smoothness",
          Category = WellKnownPropertyCategories.Material,
          Edit = new ScalarEditingMetadata()
          {
              ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
              UiRangeMin = null,
              UiRangeMax = null,
              UiIncrement = null,
          },
      }
      ),
      new (
      "NormalStrength", "Vector1_4e857c5e20f24326a99e1604ef49f0e4", 0.5,
          new ScalarPropertyMetadata()
      {
          Name = "NormalStrength",
          Category = WellKnownPropertyCategories.Material,
          Edit = new ScalarEditingMetadata()
          {
              ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Generic,
              UiRangeMin = null,
              UiRangeMax = null,
              UiIncrement = null,
          }
      }
      ),
  };

    public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }  = new()
    {
    };

    public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new()
    {
    };

    public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new()
    {
    };
}
