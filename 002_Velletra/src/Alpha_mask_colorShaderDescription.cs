/*
 * Describes one shader graph to the material system as a set of property tables. Each editable
 * property is listed with a display name, the key it binds to in the shader, a default value and
 * editor metadata. The render order is a fixed constant and the keyword upgrade hook makes no
 * change, so what a caller gets comes from Key and the lists. Each list is built once per instance
 * by its initializer, and the getter returns that same list, so any change made through one
 * reference is seen by every later reader of that instance.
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

public class alpha_mask_colorShaderDescription : IShaderDescription
{
  /// <summary>
  /// Ignores currKeywords and returns the same value for every keyword set, so enabling or
  /// disabling keywords never gives materials using this shader a different render order.
  /// </summary>
  public int CalculateRenderOrder(string[] currKeywords)
  {
    return 2450;
  }
  
  public void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma)
  {
    
  }

  public static string ShaderGraph_Name => "Shader Graphs/alpha_mask_color";
  /// <summary>
  /// Key is the graph name itself, so lookups by Key and by ShaderGraph_Name always agree, and
  /// editing that string changes both.
  /// </summary>
  public string Key => ShaderGraph_Name;
  
  /// <summary>
  /// Each entry pairs a display name with a shader property key and a default colour. The Name
  /// inside the metadata repeats the display name and must be edited with it. Both defaults have
  /// zero alpha, so Color starts white with alpha 0 and Emission Color starts black. Only the
  /// emission colour allows HDR values, while both expose alpha for editing.
  /// </summary>
  public List<ColorMatPropInfo> ColorPropAndShaderKeys { get; } = new List<ColorMatPropInfo>
  {
    new("Color", "Color_A2563D3A", new Color4F(1f, 1f, 1f, 0f), new ColorPropertyMetadata
    {
      Name = "Color",
      Category = WellKnownPropertyCategories.Material,
      Edit = new ColorEditingMetadata
      {
        AllowHdr = false,
        UsesAlpha = true
      },
    }),
    new("Emission Color", "Color_B926455E", new Color4F(0f, 0f, 0f, 0f), new ColorPropertyMetadata
    {
      Name = "Emission Color",
      Category = WellKnownPropertyCategories.Material,
      Edit = new ColorEditingMetadata
      {
        AllowHdr = true,
        UsesAlpha = true
      },
    }),
  };

  /// <summary>
  /// An empty list here means the shader exposes no vector properties; the UV, boolean, keyword and
  /// custom lists below are empty in the same way.
  /// </summary>
  public List<VectorMatPropInfo> VectorPropAndShaderKeys { get; } = new()
  {
  };

  /// <summary>
  /// Every texture defaults to PropertyId.Empty, so no texture is linked until one is assigned.
  /// Usage tells the editor what data suits each slot: the smoothness map expects
  /// OrmNonMetallicSmoothness, the alpha map single-channel data, the normal map normal data, and
  /// the rest, the occlusion map included, colour data.
  /// </summary>
  public List<TextureMatPropInfo> TexturePropAndShaderKeys { get; } = new List<TextureMatPropInfo>
  {
    new("Base Map", "Texture2D_FFF899DC", PropertyId.Empty, new LinkPropertyMetadata
    {
      Name = "Base Map",
      Category = WellKnownPropertyCategories.Material,
      Edit = new LinkEditingMetadata
      {
        ContentType = new TextureContentType
        {
          Usage = TextureContentType.TextureType.TextureColor
        },
      },
    }),
    new("Smoothness Map", "Texture2D_C609C07D", PropertyId.Empty, new LinkPropertyMetadata
    {
      Name = "Smoothness Map",
      Category = WellKnownPropertyCategories.Material,
      Edit = new LinkEditingMetadata
      {
        ContentType = new TextureContentType
        {
          Usage = TextureContentType.TextureType.OrmNonMetallicSmoothness
        },
      },
    }),
    new("Occlusion Map", "Texture2D_8C514FB8", PropertyId.Empty, new LinkPropertyMetadata
    {
      Name = "Occlusion Map",
      Category = WellKnownPropertyCategories.Material,
      Edit = new LinkEditingMetadata
      {
        ContentType = new TextureContentType
        {
          Usage = TextureContentType.TextureType.TextureColor
        },
      },
    }),
    new("Normal Map", "Texture2D_746FCD5B", PropertyId.Empty, new LinkPropertyMetadata
    {
      Name = "Normal Map",
      Category = WellKnownPropertyCategories.Material,
      Edit = new LinkEditingMetadata
      {
        ContentType = new TextureContentType
        {
          Usage = TextureContentType.TextureType.TextureNormal
        },
      },
    }),
    new("Emission Map", "Texture2D_2C4DCA26", PropertyId.Empty, new LinkPropertyMetadata
    {
      Name = "Emission Map",
      Category = WellKnownPropertyCategories.Material,
      Edit = new LinkEditingMetadata
      {
        ContentType = new TextureContentType
        {
          Usage = TextureContentType.TextureType.TextureColor
        },
      },
    }),
    new("Alpha", "Texture2D_95462E05", PropertyId.Empty, new LinkPropertyMetadata
    {
      Name = "Alpha",
      Category = WellKnownPropertyCategories.Material,
      Edit = new LinkEditingMetadata
      {
        ContentType = new TextureContentType
        {
          Usage = TextureContentType.TextureType.TextureSingleChannelData
        },
      },
    }),
  };

  /// <summary>
  /// UV entries reuse VectorMatPropInfo, the same entry type as the vector list.
  /// </summary>
  public List<VectorMatPropInfo> UvPropAndShaderKeys { get; } = new()
  {
  };

  /// <summary>
  /// All five strengths are floats that default to 0, with an editor range of 0 to 1. That range
  /// only sets UiRangeMin and UiRangeMax, and nothing in this table clamps a value set outside it.
  /// </summary>
  public List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; } = new()
  {
    new("Smoothness Strength", "Vector1_F3B4FDE2", 0, new ScalarPropertyMetadata
    {
      Name = "Smoothness Strength",
      Category = WellKnownPropertyCategories.Material,
      Edit =  new ScalarEditingMetadata
      {
        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
        UiRangeMin = 0,
        UiRangeMax = 1,
      },
    }),
    new("Metallic Strength", "Vector1_D64C9D94", 0, new ScalarPropertyMetadata
    {
      Name = "Metallic Strength",
      Category = WellKnownPropertyCategories.Material,
      Edit =  new ScalarEditingMetadata
      {
        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
        UiRangeMin = 0,
        UiRangeMax = 1,
      },
    }),
    new("Occlusion Strength", "Vector1_B3F9F750", 0, new ScalarPropertyMetadata
    {
      Name = "Occlusion Strength",
      Category = WellKnownPropertyCategories.Material,
      Edit =  new ScalarEditingMetadata
      {
        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
        UiRangeMin = 0,
        UiRangeMax = 1,
      },
    }),
    new("Emission Strength", "Vector1_A150F9AD", 0, new ScalarPropertyMetadata
    {
      Name = "Emission Strength",
      Category = WellKnownPropertyCategories.Material,
      Edit =  new ScalarEditingMetadata
      {
        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
        UiRangeMin = 0,
        UiRangeMax = 1,
      },
    }),
    new("Alpha Strength", "Vector1_BDD9C58B", 0, new ScalarPropertyMetadata
    {
      Name = "Alpha Strength",
      Category = WellKnownPropertyCategories.Material,
      Edit =  new ScalarEditingMetadata
      {
        ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Float,
        UiRangeMin = 0,
        UiRangeMax = 1,
      },
    }),
  };

  public List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; } = new()
  {
  };

  public List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; } = new()
  {
  };
  
  public List<CustomMatPropInfo> CustomPropAndShaderKeys { get; } = new()
  {
  };
}
