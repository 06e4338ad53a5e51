/*
 * Binds the 3D drawing tools menu to the Draw3D pen state of the context found from the parent
 * camera. Awake derives selection flags from the Draw3D pen mode and hands the width and colour
 * settings to the menu directly. Pen and Eraser only change that mode setting.
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector;

namespace Velletra.UI.Content.ToolsMenu
{
    public class ToolMenuDraw3dBindings : MenuBindingsAttachment
    {
        [UnityEngine.SerializeField]
        private ColorPickerCommonBindings colorPickerCommon;

        private IContextAccessor context;
        private ISetting<PenStateData.PenModeTypes_Draw3D> penMode;

        private ModeController modeController;
        private void Awake()
        {
            // The mode controller comes from the parent camera, so Awake needs such a camera above
            // this object; its context is kept for the colour picker.
            modeController = HelperFunctions.GetModeControllerFromParentCamera(gameObject);
            context = modeController.GetContext();

            penMode = context.Get<DisplaySpaceDataContainer>().Get<PenStateData>().PenMode_Draw3D;

            bools["PenSelected"] = penMode.Translating(p => p == PenStateData.PenModeTypes_Draw3D.Draw);
            bools["EraserSelected"] = penMode.Translating(p => p == PenStateData.PenModeTypes_Draw3D.Eraser);

            // EraserNotSelected is true for every mode other than Eraser, including Draw.
            var eraseNotSelected = penMode.Translating(p => p != PenStateData.PenModeTypes_Draw3D.Eraser);
            bools["EraserNotSelected"] = eraseNotSelected;

            // Unlike the 2D and text menus, the widths are bound with no slider translation, so
            // the slider value is the stored width itself.
            changeableFloats["SizeSlider"] = context.Get<DisplaySpaceDataContainer>().Get<PenStateData>().Draw3D.MarkerWidth;
            changeableFloats["EraserSizeSlider"] = context.Get<DisplaySpaceDataContainer>().Get<PenStateData>().Draw3D.EraserWidth;

            colorPickerCommon.Setup(context.Get<DisplaySpaceDataContainer>().Get<PenStateData>().Draw3D.MarkerColor);
        }

        public void ColorPicker(VelletraPointerEvent ev)
        {
            // This opens the picker on the Draw3D marker colour, the same colour passed to
            // colorPickerCommon in Awake.
            DialogHelper.Create.ColorPicker(ev.Context, "colorPicker", context.Get<DisplaySpaceDataContainer>().Get<PenStateData>().Draw3D.MarkerColor, false);
        }

        public void Pen(VelletraPointerEvent pointerEvent)
        {
            // Only the setting changes here; no controller is given a new mode, unlike the 2D Pen
            // handler.
            penMode.Value = PenStateData.PenModeTypes_Draw3D.Draw;
        }

        public void Eraser(VelletraPointerEvent pointerEvent)
        {
            penMode.Value = PenStateData.PenModeTypes_Draw3D.Eraser;
        }   
    }
}
