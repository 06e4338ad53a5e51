/*
 * Exposes a page number that starts at 0. Changing it switches the slide of a PDFController found
 * among the child objects.
 */
using System;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
 
namespace Velletra.PropertyImplementations
{
    public class PdfPageProperties : APropertyBoundComponent
    {
        public override void Setup(PropertySetManager container)
        {
	        IDisposable disposable = container.DefineScalarProperty("page", 0, PropertyDefs.Objects_Page_Meta);
	        Reg(disposable);
	        // The value is cast to int before it is passed to ChangeSlide.
	        IHook hook = container.GetScalarProperty("page").Bind(p => GetComponentInChildren<PDFController>().ChangeSlide((int)p));
	        Reg(hook);
        }
    }
}
