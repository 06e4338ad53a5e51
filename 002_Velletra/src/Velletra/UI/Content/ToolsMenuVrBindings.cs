/*
 * Tool selection bindings for the VR tools menu. Start picks one ModeController, preferring the
 * left controller's and falling back to the right's. It publishes one flag per tool that is true
 * while that controller's explicit mode is of the tool's type. Each tool handler sets a new
 * explicit mode on every controller from HelperFunctions.VrModeControllers, and all but the gizmo
 * and tag handlers first open the tool's submenu. The loops name their variable modeController,
 * which shadows the field, so this.modeController is used wherever the field chosen in Start is
 * meant.
 */
using System;
using Velletra.Base.Settings;
using UnityEngine;
using Velletra.EngineConnector;


namespace Velletra.UI.Content
{
    public class ToolsMenuVrBindings : MenuBindingsAttachment
    {
        ModeController modeController;

        public void Start()
        {
            // The right controller is used when the left context is missing or returns no
            // ModeController.
            modeController = Singletons.LeftControllerContext()?.Get<ModeController>() ?? 
                Singletons.RightControllerContext().Get<ModeController>();

            // The flags read only the chosen controller's explicit mode, not every controller's.
            // Draw also counts the drawing eraser, and Type also counts dictation and the typing
            // eraser, so each of these tools reads as active in any of its sub-modes.
            bools["InGrabberMode"] = modeController.ExplicitMode.Translating( em => em is SceneInteractionMode );
            bools["InGizmoMode"] = modeController.ExplicitMode.Translating( em => em is GizmoMode );
            bools["InDrawMode"] = modeController.ExplicitMode.Translating( em => em is DrawMode || em is DrawingEraserMode );
            bools["InDraw3dMode"] = modeController.ExplicitMode.Translating( em => em is Draw3DMode );
            bools["InTagMode"] = modeController.ExplicitMode.Translating( em => em is PlaceTagMode );
            bools["InMeasureMode"] = modeController.ExplicitMode.Translating( em => em is MeasuringMode );
            bools["InPointingMode"] = modeController.ExplicitMode.Translating( em => em is PointingMode );
            bools["InPaintMode"] = modeController.ExplicitMode.Translating( em => em is PaintMode );
            bools["InTypeMode"] = modeController.ExplicitMode.Translating( em => em is TypeTextMode || em is DictationMode || em is TypingEraserMode );
        }
        
        public void GrabberMode(VelletraPointerEvent cpe)
        {
            SpatialUi_Base.MenuManager.OpenToolsMenu(cpe.Context, Singletons.UiPrefabLookup().GetUiPrefabByName("Tools Menu Interact"));

            foreach (var modeController in HelperFunctions.VrModeControllers())
                modeController.SetNewExplicitMode(new SceneInteractionMode());
        }
        public void GizmoMode(VelletraPointerEvent cpe)
        {
            // Gizmo and tag open no submenu and return early when already active; the other tools
            // reopen their menu and replace the mode on every click.
            if (bools["InGizmoMode"].Value)
                return;

            foreach (var modeController in HelperFunctions.VrModeControllers())
                modeController.SetNewExplicitMode(new GizmoMode());
        }
        public void DrawMode(VelletraPointerEvent cpe)
        {
            SpatialUi_Base.MenuManager.OpenToolsMenu(cpe.Context, Singletons.UiPrefabLookup().GetUiPrefabByName("Tools Menu Draw"));

            foreach (var modeController in HelperFunctions.VrModeControllers())
            {
                // The pen state is read from the field's context on every pass, so each controller
                // follows the eraser-or-pen choice of the controller picked in Start, though each
                // still gets its own new mode instance.
                var eraser = this.modeController.GetContext().Get<DisplaySpaceDataContainer>().Get<PenStateData>().PenMode_Draw2D.Value ==
                    PenStateData.PenModeTypes_Draw2D.Eraser;

                // The cast to IMode gives both branches of the conditional a common type; the
                // eraser is built with the field's context but the pen with the clicked menu's
                // context.
                var drawMode = eraser ? (IMode)new DrawingEraserMode(this.modeController.GetContext()) : new DrawMode(cpe.Context);

                modeController.SetNewExplicitMode(drawMode);
            }
        }
        public void Draw3dMode(VelletraPointerEvent cpe)
        {
            SpatialUi_Base.MenuManager.OpenToolsMenu(cpe.Context, Singletons.UiPrefabLookup().GetUiPrefabByName("Tools Menu Draw3D"));
            
            foreach (var modeController in HelperFunctions.VrModeControllers())
                modeController.SetNewExplicitMode(new Draw3DMode());
        }
        public void TypeMode(VelletraPointerEvent cpe)
        {
            SpatialUi_Base.MenuManager.OpenToolsMenu(cpe.Context, Singletons.UiPrefabLookup().GetUiPrefabByName("Tools Menu Type"));
            
            foreach (var modeController in HelperFunctions.VrModeControllers())
            {
                var penMode = this.modeController.GetContext()
                    .Get<DisplaySpaceDataContainer>().Get<PenStateData>().PenMode_Text.Value;

                IMode typingMode = null;

                // Each text pen mode maps to one mode; if the value matches none of the three,
                // typingMode stays null and null is passed to SetNewExplicitMode.
                if (penMode == PenStateData.PenModeTypes_Text.Eraser)
                    typingMode = new TypingEraserMode(this.modeController.GetContext());

                if (penMode == PenStateData.PenModeTypes_Text.Dictation)
                    typingMode = new DictationMode(false);

                if (penMode == PenStateData.PenModeTypes_Text.Typing)
                    typingMode = new TypeTextMode();

                modeController.SetNewExplicitMode(typingMode);
            }
        }
        public void TagMode(VelletraPointerEvent cpe)
        {
            // Unlike GizmoMode, this checks the field's current explicit mode directly rather than
            // the published flag.
            if (modeController.ExplicitMode.Value is PlaceTagMode)
                return;

            foreach (var modeController in HelperFunctions.VrModeControllers())
                modeController.SetNewExplicitMode(new PlaceTagMode());
        }
        public void MeasureMode(VelletraPointerEvent cpe)
        {
            SpatialUi_Base.MenuManager.OpenToolsMenu(cpe.Context, Singletons.UiPrefabLookup().GetUiPrefabByName("Tools Menu Measure"));
            
            foreach (var modeController in HelperFunctions.VrModeControllers())
                modeController.SetNewExplicitMode(new MeasuringMode());
        }
        public void PointingMode(VelletraPointerEvent cpe)
        {
            SpatialUi_Base.MenuManager.OpenToolsMenu(cpe.Context, Singletons.UiPrefabLookup().GetUiPrefabByName("Tools Menu Pointer"));

            foreach (var modeController in HelperFunctions.VrModeControllers())
                modeController.SetNewExplicitMode(new PointingMode());
        }
        public void PaintMode(VelletraPointerEvent cpe)
        {
            SpatialUi_Base.MenuManager.OpenToolsMenu(cpe.Context, Singletons.UiPrefabLookup().GetUiPrefabByName("Paint Fill Tool Menu VR"));
            
            // Every PaintMode instance is built with the field's context, not the loop
            // controller's.
            foreach (var modeController in HelperFunctions.VrModeControllers())
                modeController.SetNewExplicitMode(new PaintMode(this.modeController.GetContext()));
        }
    }
}
