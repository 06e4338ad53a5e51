// Stand-in for UnityEngine.ScreenCapture: copies the screen's back buffer (what the cameras left there) as data.
namespace UnityEngine
{
    /// <summary>Screen captures.</summary>
    public static class ScreenCapture
    {
        /// <summary>Copies the screen into <paramref name="renderTexture"/>, scaled to its size.</summary>
        public static void CaptureScreenshotIntoRenderTexture(RenderTexture renderTexture)
        {
            RenderTexture screen = RenderTexture.ScreenBuffer;
            renderTexture.WritePixelData(Texture.Resample(screen.ReadPixelData(), screen.width, screen.height, renderTexture.width, renderTexture.height));
        }
    }
}
