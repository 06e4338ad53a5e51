/*
 * Drives a board's PDF page controls. Setup finds the board's PDFController once and publishes
 * page-navigation flags and a page label. NextPage and PrevPage request page changes through
 * ObjectActions on the board's "content" id.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using UnityEngine;

namespace Velletra.UI.Content.Boards
{
    public class BoardPdfControlsBindings : MenuBindingsAttachment
    {
        private PDFController pdfController;
        private PropertyId obId;
        
        public void Setup(PropertyId id)
        {
            obId = id;
            // The null-conditional chain yields null when no tracked object has this id or when
            // that object holds no PDFController; the true argument also searches inactive
            // children.
            pdfController = Singletons.SessionObjectTracker().FindGameObjectWithId(id)?.GetComponentInChildren<PDFController>(true);
            
            if (pdfController == null)
            {
                bools["HasNextPage"] = new Setting<bool>(false);
                bools["HasPrevPage"] = new Setting<bool>(false);
                strings["PageDisplay"] = new Setting<string>("0/0");
            }
            else
            {
                // Pages count from 1. At page 3 of 5 both flags are true and the label reads
                // "3/5"; at page 1 of 1 both are false.
                bools["HasNextPage"] = new MultiTranslatingSetting<int, int, bool>(pdfController.CurrentPage, pdfController.PageCount, (curr, pages) => curr < pages);
                bools["HasPrevPage"] = new MultiTranslatingSetting<int, int, bool>(pdfController.CurrentPage, pdfController.PageCount, (curr, pages) => curr > 1);
                
                strings["PageDisplay"] = new MultiTranslatingSetting<int, int, string>(pdfController.CurrentPage, pdfController.PageCount, (curr, pages) => curr + "/" + pages);
            }
        }

        public void NextPage()
        {
            // Without a controller the buttons do nothing, which matches the fixed false flags and
            // the "0/0" label set up in Setup.
            if (pdfController != null)
            {
                ObjectActions.SetPdfState(obId.Push("content"), 1);
            }
        }
        
        public void PrevPage()
        {
            if (pdfController != null)
            {
                ObjectActions.SetPdfState(obId.Push("content"), -1);
            }
        }
    }
}
