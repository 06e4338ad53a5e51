// Stand-in for Paroxe's PDF Renderer document: hands the PDF bytes on to Docnet.Core (PDFium).
using System;
using Docnet.Core;
using Docnet.Core.Models;
using Docnet.Core.Readers;

namespace Paroxe.PdfRenderer
{
    public class PDFDocument : IDisposable
    {
        private IDocReader reader;

        public PDFDocument(byte[] data)
        {
            Data = data;
            try
            {
                reader = DocLib.Instance.GetDocReader(data, new PageDimensions(1.0));
            }
            catch (Exception)
            {
                reader = null;
            }
            Renderer = new PDFRenderer();
        }

        internal byte[] Data { get; }

        public bool IsValid => reader != null;

        public PDFRenderer Renderer { get; }

        public int GetPageCount()
        {
            return reader.GetPageCount();
        }

        public PDFPage GetPage(int index)
        {
            return new PDFPage(this, index, reader.GetPageReader(index));
        }

        public void Dispose()
        {
            reader?.Dispose();
            reader = null;
        }
    }
}
