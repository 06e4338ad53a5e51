/*
 * Binds the text tools menu to the text pen state of the context found from the parent camera.
 * Awake exposes a flag per text pen mode, a one-time dictation availability check, slider views of
 * text size and eraser width, and the text colour. Each handler sets the text pen mode on the
 * event's context. It then gives each of that context's controllers a new mode object matching the
 * choice.
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector;

namespace Velletra.UI.Content.ToolsMenu
{
    public class ToolMenuTypeBindings : MenuBindingsAttachment
    {
        [UnityEngine.SerializeField]
        private ColorPickerCommonBindings colorPickerCommonBindings;

        private IContextAccessor context;
        private ISetting<PenStateData.PenModeTypes_Text> penMode;

        private void Awake()
        {
            var modeController = HelperFunctions.GetModeControllerFromParentCamera(gameObject);
            context = modeController.GetContext();

            penMode = context.Get<DisplaySpaceDataContainer>().Get<PenStateData>().PenMode_Text;

            bools["TypeSelected"] = penMode.Translating(p => p == PenStateData.PenModeTypes_Text.Typing);
            bools["DictationSelected"] = penMode.Translating(p => p == PenStateData.PenModeTypes_Text.Dictation);
            // Dictation availability is read once in Awake and wrapped in a new setting, so it is
            // not tied to any later change.
            bools["DictationAvailable"] = new Setting<bool>(Singletons.WrappedDictationHandler().DictationAllowed());
            bools["EraserSelected"] = penMode.Translating(p => p == PenStateData.PenModeTypes_Text.Eraser);

            // Text size and eraser width use the same mapping as the 2D drawing menu: reading
            // divides by 100 and clamps to 0 to 1, and writing multiplies by 100 and clamps to 2
            // to 100. A text size of 24, for example, shows as 0.24.
            changeableFloats["SizeSlider"] = GetSliderSizeTranslation(context.Get<DisplaySpaceDataContainer>().Get<PenStateData>().TextSize);
            changeableFloats["EraserSizeSlider"] = GetSliderSizeTranslation(context.Get<DisplaySpaceDataContainer>().Get<PenStateData>().TextEraserWidth);

            colorPickerCommonBindings.Setup(context.Get<DisplaySpaceDataContainer>().Get<PenStateData>().TextColor);
        }

        private ISetting<float> GetSliderSizeTranslation(ISetting<float> width)
        {
            return new TranslatingBidirSetting<float, float>(width,
                markerWidth => UnityEngine.Mathf.Clamp01(markerWidth / 100f),
                sliderPos => UnityEngine.Mathf.Clamp(sliderPos * 100, 2, 100));
        }
        
        public void ColorPicker(VelletraPointerEvent ev)
        {
            // This edits the TextColor that is bound in Awake.
            DialogHelper.Create.ColorPicker(ev.Context, "colorPicker", context.Get<DisplaySpaceDataContainer>().Get<PenStateData>().TextColor, false);
        }
        
        public void Type(VelletraPointerEvent pointerEvent)
        {
            var context = pointerEvent.Context;
            // The pen mode is written through the event's context rather than the penMode field,
            // so the flags bound in Awake follow it only when the two contexts are the same.
            context.Get<DisplaySpaceDataContainer>().Get<PenStateData>().PenMode_Text.Value = PenStateData.PenModeTypes_Text.Typing;
            foreach (var controller in HelperFunctions.GetContextControllers(context)) 
                controller.SetNewExplicitMode(new TypeTextMode());
        }            

        public void Dictation(VelletraPointerEvent pointerEvent)
        {
            var context = pointerEvent.Context;
            context.Get<DisplaySpaceDataContainer>().Get<PenStateData>().PenMode_Text.Value = PenStateData.PenModeTypes_Text.Dictation;
            foreach (var controller in HelperFunctions.GetContextControllers(context))
                controller.SetNewExplicitMode(new DictationMode(false));
        }
            
        public void Eraser(VelletraPointerEvent pointerEvent)
        {
            var context = pointerEvent.Context;
            context.Get<DisplaySpaceDataContainer>().Get<PenStateData>().PenMode_Text.Value = PenStateData.PenModeTypes_Text.Eraser;
            // Only the eraser mode is built with the context; TypeTextMode and DictationMode are
            // built without one.
            foreach (var controller in HelperFunctions.GetContextControllers(context))
                controller.SetNewExplicitMode(new TypingEraserMode(context));
        }        
    }
}
