// Stand-in for UnityEngine.RenderSettings: the scene's fog, ambient light and skybox settings, as data.
using UnityEngine.Rendering;

namespace UnityEngine
{
    /// <summary>Scene-wide render settings.</summary>
    public static class RenderSettings
    {
        public static bool fog { get; set; }

        public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);

        public static float fogDensity { get; set; } = 0.01f;

        public static AmbientMode ambientMode { get; set; } = AmbientMode.Skybox;

        public static Color ambientLight { get; set; } = new Color(0.212f, 0.227f, 0.259f, 1f);

        public static float ambientIntensity { get; set; } = 1f;

        public static int reflectionBounces { get; set; } = 1;

        public static Material skybox { get; set; }
    }
}
