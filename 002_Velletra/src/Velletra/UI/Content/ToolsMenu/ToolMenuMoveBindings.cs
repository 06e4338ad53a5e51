/*
 * Binds the move tools menu to two kinds of state. The selection mode and selected object come
 * from this menu's context, while the gizmo mode and local-space flag live in the global data
 * container. The switch handlers write to those settings, and OpenTransformEditor opens the
 * properties menu with "transform" for the current selection.
 */
using Assets.Scripts.Misc;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using System.Collections.Generic;

namespace Velletra.UI.Content.ToolsMenu
{
    public class ToolMenuMoveBindings : MenuBindingsAttachment
    {
        private IContextAccessor context;
        private ISetting<GizmoStateData.GizmoVisMode> gizmoState;

        private void Awake()
        {
            var modeController = HelperFunctions.GetModeControllerFromParentCamera(gameObject);
            context = modeController.GetContext();

            bools["SelectingObjects"] = ContextHelpers.ControllerDataContainer(context).Get<SelectionModeState>().SelectingRootObjects;
            // SelectingParts is built as the inverse of SelectingRootObjects, so it always reads
            // the opposite value.
            bools["SelectingParts"] = Velletra.EngineConnector.HelperFunctions.Inverse(ContextHelpers.ControllerDataContainer(context).Get<SelectionModeState>().SelectingRootObjects);

            // The gizmo mode comes from the global container, so changing it here changes it for
            // every context, unlike the selection mode.
            gizmoState = Singletons.GlobalDataContainer().Get<GizmoStateData>().VisibleOptions;
            bools["MoveMode"] = gizmoState.Translating(state => state == GizmoStateData.GizmoVisMode.Position);
            bools["RotateMode"] = gizmoState.Translating(state => state == GizmoStateData.GizmoVisMode.Rotation);
            bools["ScaleMode"] = gizmoState.Translating(state => state == GizmoStateData.GizmoVisMode.Scale);

            changeableBools["ShowLocalSpace"] = Singletons.GlobalDataContainer().Get<GizmoStateData>().LocalSpace;

            // ObjectSelected is true while SelectionData holds a non-null object.
            bools["ObjectSelected"] = context.Get<ControllerDataContainer>().Get<SelectionData>().SelectedObject.Translating(obj => obj != null);
        }

        public void SelectObjectSwitch(VelletraPointerEvent pointerEvent)
        {
            // Unlike the explore and interact menus, this writes only the event's own context.
            ContextHelpers.ControllerDataContainer(pointerEvent.Context).Get<SelectionModeState>().SelectingRootObjects.Value = true;
        }

        public void SelectPartSwitch(VelletraPointerEvent pointerEvent)
        {
            ContextHelpers.ControllerDataContainer(pointerEvent.Context).Get<SelectionModeState>().SelectingRootObjects.Value = false;
        }

        public void OpenTransformEditor(VelletraPointerEvent pointerEvent)
        {
            var ctx = pointerEvent.Context;
            ISelection sel = ctx.Get<ControllerDataContainer>().Get<SelectionData>().SelectedObject.Value;
            // With no selection there is nothing to edit, so the handler returns without opening
            // anything.
            if (sel == null) return;

            // Desktop contexts use the desktop properties controller, and every other context uses
            // the spatial one, which also takes the context. Both calls pass StackAction.Replace
            // and a list holding "transform".
            if (ctx.IsDesktop())
            {
                RoomMenuInitializer.DesktopPropertiesMenuController.SetPropertiesMenuState(true, sel, StackAction.Replace, new List<string> { "transform" });
            }
            else
            {
                RoomMenuInitializer.SpatialDesktopPropertiesMenuController.SetPropertiesMenuState(ctx, true, sel, StackAction.Replace, new List<string> { "transform" });
            }
        }

        public void MoveSwitch(VelletraPointerEvent pointerEvent)
        {
            this.gizmoState.Value = GizmoStateData.GizmoVisMode.Position;
        }

        public void RotateSwitch(VelletraPointerEvent pointerEvent)
        {
            this.gizmoState.Value = GizmoStateData.GizmoVisMode.Rotation;
        }

        public void ScaleSwitch(VelletraPointerEvent pointerEvent)
        {
            this.gizmoState.Value = GizmoStateData.GizmoVisMode.Scale;
        }
    }
}
