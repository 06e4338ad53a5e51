using System.Collections.Generic;
using Velletra.Holo.HoloComponents;

/// <summary>
/// Describes one shader: its key (the shader name), and for each kind of property the Velletra
/// material properties it has and the shader properties or keywords they drive. Registered by
/// name in ShaderDescriptions.
/// </summary>
public interface IShaderDescription
{
    /// <summary>
    /// The shader's name, as Shader.Find takes it.
    /// </summary>
    string Key { get; }

    List<ColorMatPropInfo> ColorPropAndShaderKeys { get; }
    List<VectorMatPropInfo> VectorPropAndShaderKeys { get; }
    List<TextureMatPropInfo> TexturePropAndShaderKeys { get; }

    /// <summary>
    /// The texture tiling/offset vectors.
    /// </summary>
    List<VectorMatPropInfo> UvPropAndShaderKeys { get; }

    List<ScalarMatPropInfo> ScalarPropAndShaderKeys { get; }
    List<BooleanMatPropInfo> BooleanPropAndShaderKeys { get; }
    List<KeywordMatPropInfo> KeywordPropAndShaderKeys { get; }
    List<CustomMatPropInfo> CustomPropAndShaderKeys { get; }

    /// <summary>
    /// The material's render queue for the keywords currently enabled on it.
    /// </summary>
    int CalculateRenderOrder(string[] currKeywords);

    /// <summary>
    /// Rewrites keywords of materials saved with an older version of the shader.
    /// </summary>
    void UpgradeOldShaderKeywords(GenericMaterialAssetHoloStreamComponent gma);
}
