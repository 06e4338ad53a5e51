// Stand-in for UnityEngine.LightmapSettings and LightmapData: the scene's lightmap list, as data.
namespace UnityEngine
{
    /// <summary>The lightmaps that renderers index with lightmapIndex.</summary>
    public static class LightmapSettings
    {
        private static LightmapData[] maps = new LightmapData[0];

        public static LightmapData[] lightmaps
        {
            get { return (LightmapData[])maps.Clone(); }
            set { maps = value == null ? new LightmapData[0] : (LightmapData[])value.Clone(); }
        }
    }

    /// <summary>One lightmap: its colour texture and, optionally, its directional texture.</summary>
    public sealed class LightmapData
    {
        public Texture2D lightmapColor { get; set; }
    }
}
