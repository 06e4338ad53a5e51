// Stand-in for UnityEngine.Screen (Unity engine): the window size and display modes. Nothing is shown;
// the host sets the size with Screen.SetResolution.
using System;

namespace UnityEngine
{
    public enum FullScreenMode
    {
        ExclusiveFullScreen = 0,
        FullScreenWindow = 1,
        MaximizedWindow = 2,
        Windowed = 3,
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5,
    }

    public struct Resolution
    {
        public int width { get; set; }

        public int height { get; set; }

        public int refreshRate { get { return (int)Math.Round(refreshRateRatio); } }

        public double refreshRateRatio { get; set; }

        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public static class Screen
    {
        /// <summary>
        /// The size starts fixed at 1920 by 1080 and changes only through SetResolution, while
        /// Unity reports the real window size.
        /// </summary>
        static int s_Width = 1920;
        static int s_Height = 1080;
        static FullScreenMode s_Mode = FullScreenMode.Windowed;

        public static int width { get { return s_Width; } }
        public static int height { get { return s_Height; } }
        /// <summary>
        /// This is a fixed 96 that can be set; in Unity, dpi is read-only and comes from the
        /// device.
        /// </summary>
        public static float dpi { get; set; } = 96f;
        public static Rect safeArea { get { return new Rect(0f, 0f, s_Width, s_Height); } }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;

        public static bool fullScreen
        {
            get { return s_Mode != FullScreenMode.Windowed; }
            set { s_Mode = value ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed; }
        }

        /// <summary>The modes of the (virtual) monitor, smallest first.</summary>
        public static Resolution[] resolutions
        {
            get
            {
                // This gives three made-up 60 Hz modes built from Display.main, while Unity lists
                // the monitor's real modes.
                int w = Display.main.systemWidth, h = Display.main.systemHeight;
                return new[]
                {
                    new Resolution { width = 1280, height = 720, refreshRateRatio = 60 },
                    new Resolution { width = Math.Min(w, 1600), height = Math.Min(h, 900), refreshRateRatio = 60 },
                    new Resolution { width = w, height = h, refreshRateRatio = 60 },
                };
            }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            SetResolution(width, height, fullscreen ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed);
        }

        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode)
        {
            if (width <= 0 || height <= 0) return;
            // The change takes effect at once, while Unity applies a new resolution only after the
            // current frame ends.
            s_Width = width;
            s_Height = height;
            s_Mode = fullscreenMode;
        }
    }
}
