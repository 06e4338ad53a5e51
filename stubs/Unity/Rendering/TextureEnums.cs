// Stand-in for Unity's texture and render texture enums (UnityEngine core module), with Unity's values.
namespace UnityEngine
{
    /// <summary>Pixel layouts a Texture2D can hold.</summary>
    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        BGRA32 = 14,
        RGBAHalf = 17,
        RGBAFloat = 20,
        R8 = 63,
    }

    /// <summary>Pixel layouts a RenderTexture can hold.</summary>
    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        ARGBHalf = 2,
        Default = 7,
        ARGBFloat = 11,
        DefaultHDR = 9,
        BGRA32 = 20,
    }

    /// <summary>Colour space conversion of a render texture.</summary>
    public enum RenderTextureReadWrite
    {
        Default = 0,
        Linear = 1,
        sRGB = 2,
    }

    /// <summary>Texture sampling filter.</summary>
    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2,
    }

    /// <summary>How texture coordinates outside 0..1 are handled.</summary>
    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1,
        Mirror = 2,
        MirrorOnce = 3,
    }
}
