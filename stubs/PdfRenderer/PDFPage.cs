// Stand-in for Paroxe's PDF Renderer page: its size comes from Docnet.Core (PDFium), in points.
using System;
using Docnet.Core.Readers;
using UnityEngine;

namespace Paroxe.PdfRenderer
{
    public class PDFPage : IDisposable
    {
        private readonly IPageReader reader;

        internal PDFPage(PDFDocument document, int pageIndex, IPageReader reader)
        {
            Document = document;
            PageIndex = pageIndex;
            this.reader = reader;
        }

        internal PDFDocument Document { get; }

        internal int PageIndex { get; }

        public Vector2 GetPageSize(float scale = 1f)
        {
            // Docnet's page reader gives the width and height as whole numbers, so the size here
            // is whole points times scale. Paroxe's own page gives PDFium's unrounded size.
            return new Vector2(reader.GetPageWidth() * scale, reader.GetPageHeight() * scale);
        }

        public void Dispose()
        {
            reader.Dispose();
        }
    }
}
