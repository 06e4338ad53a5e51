using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using AsyncTextureImport;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.EngineConnector;
using UnityEngine;
using UnityHost;
using Xunit;

namespace Velletra.Tests.SdkJobs
{
    /// <summary>The first commit's PDF board and async texture import, through the SDK stand-ins.</summary>
    [Collection("UnityEngine")]
    public class SdkJobTests
    {
        /// <summary>Runs frames (the main-thread context is pumped in each) until the condition holds, at most 10 s.</summary>
        static void FramesUntil(Func<bool> condition)
        {
            var clock = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(clock.Elapsed < TimeSpan.FromSeconds(10), "timed out");
                Player.Frame();
                Thread.Sleep(1);
            }
        }

        /// <summary>A one-page US-letter PDF whose bottom half is filled black.</summary>
        static byte[] LetterPdfWithBlackBottomHalf()
        {
            string content = "0 0 0 rg 0 0 612 396 re f";
            string[] objects =
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Contents 4 0 R /Resources << >> >>",
                "<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream",
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new int[objects.Length];
            for (int i = 0; i < objects.Length; i++)
            {
                offsets[i] = pdf.Length;
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Length + 1).Append("\n0000000000 65535 f \n");
            foreach (int offset in offsets)
            {
                pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
            }
            pdf.Append("trailer\n<< /Size ").Append(objects.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }

        [Fact]
        public void PdfControllerRendersThePageIntoATextureSizedByThePageAspect()
        {
            Player.Reset();
            var board = new GameObject("board");
            var surface = board.AddComponent<AnnotationSurfaceController>();
            var pageObject = new GameObject("pdf");
            pageObject.transform.SetParent(board.transform);
            pageObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
            var controller = pageObject.AddComponent<PDFController>();
            Texture2D received = null;
            controller.OnTextureContentReceived += t => received = t;

            byte[] pdf = LetterPdfWithBlackBottomHalf();
            Task setup = controller.SetupContent(new MemoryStream(pdf), pdf.Length, null);
            FramesUntil(() => setup.IsCompleted && received != null);
            setup.GetAwaiter().GetResult();

            Assert.Equal(1, controller.PageCount.Value);
            Assert.Equal(1, (surface.CurrentBoardState.Value as BoardStateFrame)?.Frame);
            // The long side gets the full render size and the short side follows the 612x792 aspect.
            int size = 2048 / UserSettings.Instance.GraphicSettingSelection.Value.GetRenderTargetSizeDivisor();
            Assert.Equal((int)(612f / 792f * size), received.width);
            Assert.Equal(size, received.height);
            Assert.Same(received, pageObject.GetComponent<MeshRenderer>().sharedMaterial.mainTexture);
            // PDF y runs up as Unity's texture rows do: the filled bottom half is black, the top is not.
            Assert.Equal(new Color32(0, 0, 0, 255), (Color32)received.GetPixel(received.width / 2, received.height / 4));
            Assert.NotEqual(new Color32(0, 0, 0, 255), (Color32)received.GetPixel(received.width / 2, received.height * 3 / 4));
        }

        [Fact]
        public void AsyncTextureConverterDecodesAPngOnTheMainThread()
        {
            Player.Reset();
            var scheduler = new GameObject("scheduler").AddComponent<UnityScheduler>();
            var source = new Texture2D(4, 4, TextureFormat.RGBA32, false);
            source.SetPixels32(new Color32[16]);
            source.Apply();
            byte[] png = source.EncodeToPNG();

            Task<Texture> convert = Task.Run(() => new AsyncTextureConverter().ConvertTextureFromData("png", "t", new MemoryStream(png), png.Length,
                FilterMode.Trilinear, scheduler, false, false, false));
            FramesUntil(() => convert.IsCompleted);

            var tex = Assert.IsType<Texture2D>(convert.Result);
            Assert.Equal(4, tex.width);
            Assert.Equal(4, tex.height);
        }
    }
}
