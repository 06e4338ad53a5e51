// Stand-in for Paroxe's PDF Renderer: renders a page with Docnet.Core (PDFium) into a Texture2D.
using Docnet.Core;
using Docnet.Core.Models;
using UnityEngine;

namespace Paroxe.PdfRenderer
{
    public class PDFRenderer
    {
        public Texture2D RenderPageToTexture(PDFPage page, int width, int height)
        {
            // PDFium fits the page's shorter side to the first dimension and its longer side to the second.
            using var reader = DocLib.Instance.GetDocReader(page.Document.Data, new PageDimensions(System.Math.Min(width, height), System.Math.Max(width, height)));
            using var pageReader = reader.GetPageReader(page.PageIndex);
            int w = pageReader.GetPageWidth();
            int h = pageReader.GetPageHeight();
            byte[] bgra = pageReader.GetImage();

            // PDFium gives BGRA rows from the top; Unity textures start at the bottom row. PDFium keeps
            // the page aspect and may come out a pixel short, so the texture takes the asked size.
            var pixels = new Color32[width * height];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int i = ((h - 1 - y * h / height) * w + x * w / width) * 4;
                    pixels[y * width + x] = new Color32(bgra[i + 2], bgra[i + 1], bgra[i], bgra[i + 3]);
                }
            }

            var texture = new Texture2D(width, height, TextureFormat.RGBA32, false);
            texture.SetPixels32(pixels);
            texture.Apply();
            return texture;
        }
    }
}
