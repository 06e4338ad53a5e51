/*
 * Binds the 2D drawing tools menu to the Draw2D pen state of the context found from the parent
 * camera. Awake exposes one selection flag per pen mode and maps the marker and eraser widths onto
 * a 0 to 1 slider scale. Each tool handler sets the pen mode through the stored setting. It then
 * gives every controller of the event's context a new explicit mode: DrawingEraserMode for the
 * eraser and DrawMode for every other tool.
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector;

namespace Velletra.UI.Content.ToolsMenu
{
    public class ToolMenuDrawBindings : MenuBindingsAttachment
    {
        [UnityEngine.SerializeField]
        private ColorPickerCommonBindings colorPickerCommon;

        private IContextAccessor context;
        private ISetting<PenStateData.PenModeTypes_Draw2D> penMode;

        private void Awake()
        {
            var modeController = HelperFunctions.GetModeControllerFromParentCamera(gameObject);
            context = modeController.GetContext();

            penMode = context.Get<DisplaySpaceDataContainer>().Get<PenStateData>().PenMode_Draw2D;

            // Each flag is true only when the pen mode equals its own value, so at most one tool
            // shows as selected at a time.
            bools["PenSelected"] = penMode.Translating(p => p == PenStateData.PenModeTypes_Draw2D.Draw);
            bools["LineSelected"] = penMode.Translating(p => p == PenStateData.PenModeTypes_Draw2D.Linear);
            bools["ArrowSelected"] = penMode.Translating(p => p == PenStateData.PenModeTypes_Draw2D.Arrow);
            bools["SquareSelected"] = penMode.Translating(p => p == PenStateData.PenModeTypes_Draw2D.Rectangle);
            bools["CircleSelected"] = penMode.Translating(p => p == PenStateData.PenModeTypes_Draw2D.Oval);
            bools["TableSelected"] = penMode.Translating(p => p == PenStateData.PenModeTypes_Draw2D.Grid);
            bools["DiamondSelected"] = penMode.Translating(p => p == PenStateData.PenModeTypes_Draw2D.Diamond);
            bools["EraserSelected"] = penMode.Translating(p => p == PenStateData.PenModeTypes_Draw2D.Eraser);
            
            // Both widths go through GetSliderSizeTranslation, so the slider works in 0 to 1 while
            // values written from the slider land in 2 to 100.
            changeableFloats["SizeSlider"] = GetSliderSizeTranslation(context.Get<DisplaySpaceDataContainer>().Get<PenStateData>().Draw2D.MarkerWidth);
            changeableFloats["EraserSizeSlider"] = GetSliderSizeTranslation(context.Get<DisplaySpaceDataContainer>().Get<PenStateData>().Draw2D.EraserWidth);

            colorPickerCommon.Setup(context.Get<DisplaySpaceDataContainer>().Get<PenStateData>().Draw2D.MarkerColor);
        }

        /// <summary>
        /// Wraps a width setting as a two-way slider value: reading divides by 100 and clamps to 0
        /// to 1, and writing multiplies by 100 and clamps to 2 to 100. For example, width 50 reads
        /// as 0.5 and width 150 reads as 1. A slider value of 0.01 writes 2 rather than 1, so the
        /// slider can never set a width below 2.
        /// </summary>
        private ISetting<float> GetSliderSizeTranslation(ISetting<float> width)
        {
            return new TranslatingBidirSetting<float, float>(width,
                markerWidth =>
                {
                    UnityEngine.MonoBehaviour.print("marker: " + markerWidth.ToString());
                    return UnityEngine.Mathf.Clamp01(markerWidth / 100f);
                }, sliderPos => UnityEngine.Mathf.Clamp(sliderPos * 100, 2, 100));
        }

        
        public void ColorPicker(VelletraPointerEvent ev)
        {
            // Opens the colour dialog on the same Draw2D MarkerColor that colorPickerCommon was
            // set up with in Awake.
            DialogHelper.Create.ColorPicker(ev.Context, "colorpicker", context.Get<DisplaySpaceDataContainer>().Get<PenStateData>().Draw2D.MarkerColor, false);
        }

        public void Pen(VelletraPointerEvent pointerEvent)
        {
            // This local context is the event's context and shadows the field. penMode was taken
            // from the field's context in Awake, so the mode write and the controller switch go to
            // different contexts whenever the two differ.
            var context = pointerEvent.Context;
            penMode.Value = PenStateData.PenModeTypes_Draw2D.Draw;
            // Every shape tool hands out the same DrawMode type, so among these handlers only the
            // pen mode value set just above differs.
            foreach (var controller in HelperFunctions.GetContextControllers(context))
                controller.SetNewExplicitMode(new DrawMode(context));
        }

        public void Line(VelletraPointerEvent pointerEvent)
        {
            var context = pointerEvent.Context;
            penMode.Value = PenStateData.PenModeTypes_Draw2D.Linear;
            foreach (var controller in HelperFunctions.GetContextControllers(context))
                controller.SetNewExplicitMode(new DrawMode(context));
        }

        public void Arrow(VelletraPointerEvent pointerEvent)
        {
            var context = pointerEvent.Context;
            penMode.Value = PenStateData.PenModeTypes_Draw2D.Arrow;
            foreach (var controller in HelperFunctions.GetContextControllers(context))
                controller.SetNewExplicitMode(new DrawMode(context));
        }

        public void Square(VelletraPointerEvent pointerEvent)
        {
            var context = pointerEvent.Context;
            penMode.Value = PenStateData.PenModeTypes_Draw2D.Rectangle;
            foreach (var controller in HelperFunctions.GetContextControllers(context))
                controller.SetNewExplicitMode(new DrawMode(context));
        }

        public void Circle(VelletraPointerEvent pointerEvent)
        {
            var context = pointerEvent.Context;
            penMode.Value = PenStateData.PenModeTypes_Draw2D.Oval;
            foreach (var controller in HelperFunctions.GetContextControllers(context))
                controller.SetNewExplicitMode(new DrawMode(context));
        }

        public void Table(VelletraPointerEvent pointerEvent)
        {
            var context = pointerEvent.Context;
            penMode.Value = PenStateData.PenModeTypes_Draw2D.Grid;
            foreach (var controller in HelperFunctions.GetContextControllers(context))
                controller.SetNewExplicitMode(new DrawMode(context));
        }

        public void Diamond(VelletraPointerEvent pointerEvent)
        {
            var context = pointerEvent.Context;
            penMode.Value = PenStateData.PenModeTypes_Draw2D.Diamond;
            foreach (var controller in HelperFunctions.GetContextControllers(context))
                controller.SetNewExplicitMode(new DrawMode(context));
        }

        public void Eraser(VelletraPointerEvent pointerEvent)
        {
            var context = pointerEvent.Context;
            penMode.Value = PenStateData.PenModeTypes_Draw2D.Eraser;
            foreach (var controller in HelperFunctions.GetContextControllers(context))
                controller.SetNewExplicitMode(new DrawingEraserMode(context));
        }        
    }
}
