using UnityEngine;
using Xunit;

namespace Velletra.Tests.UnityRendering
{
    public class TextureTests
    {
        [Fact]
        public void PngFromEncodeToPngLoadsBackWithTheSamePixels()
        {
            Texture2D source = new Texture2D(3, 2, TextureFormat.RGBA32, false);
            Color32[] pixels =
            {
                new Color32(255, 0, 0, 255), new Color32(0, 255, 0, 255), new Color32(0, 0, 255, 255),
                new Color32(10, 20, 30, 40), new Color32(200, 100, 50, 0), new Color32(255, 255, 255, 128),
            };
            source.SetPixels32(pixels);
            source.Apply();

            byte[] png = source.EncodeToPNG();
            Assert.Equal(0x89, png[0]);

            Texture2D loaded = new Texture2D(1, 1);
            Assert.True(loaded.LoadImage(png));
            Assert.Equal(3, loaded.width);
            Assert.Equal(2, loaded.height);
            Assert.Equal(pixels, loaded.GetPixels32());
            // Row 0 is the bottom row, as in Unity: the red pixel stays at (0, 0).
            Assert.Equal(1f, loaded.GetPixel(0, 0).r);

            Assert.False(loaded.LoadImage(new byte[] { 1, 2, 3 }));
        }
    }
}
