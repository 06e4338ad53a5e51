/*
 * Binds the interact tools menu, which matches the explore menu apart from a title that reads
 * "Grab" in VR and "Interact" otherwise. The object and part switches write the selection state of
 * every context in the event's display space.
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using Velletra.LiveRoomSystem;

namespace Velletra.UI.Content.ToolsMenu
{
    public class ToolMenuInteractBindings : MenuBindingsAttachment
    {
        private IContextAccessor context;

        private Setting<bool> isVr;

        private void Awake()
        {
            var modeController = HelperFunctions.GetModeControllerFromParentCamera(gameObject);
            context = modeController.GetContext();

            bools["IsVr"] = new Setting<bool>(context.IsVr());
            // The title is fixed at Awake from the same VR check as IsVr.
            strings["MenuTitle"] = new Setting<string>(context.IsVr() ? "Grab" : "Interact");

            bools["SelectingObjects"] = ContextHelpers.ControllerDataContainer(context).Get<SelectionModeState>().SelectingRootObjects;

            // Phones and unknown devices get a separate false setting rather than the stored
            // part-select preference, so toggling it there does not change that preference.
            if (DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Phone || DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Unknown) changeableBools["DisplaySelected"] = new Setting<bool>(false);
            else changeableBools["DisplaySelected"] = UserSettings.Instance.PartSelectNotificationSetting;
            changeableBools["SnapToGrid"] = UserSettings.Instance.DefaultSnapToGrid;
        }

        public void SelectObjectSwitch(VelletraPointerEvent pointerEvent)
        {
            // This writes every context sharing the display space, so other views of the same
            // space switch to whole-object selection as well.
            foreach (var ctx in Singletons.GetAllContextsForDisplaySpace(pointerEvent.Context))
                ContextHelpers.ControllerDataContainer(ctx).Get<SelectionModeState>().SelectingRootObjects.Value = true;
        }

        public void SelectPartSwitch(VelletraPointerEvent pointerEvent)
        {
            foreach (var ctx in Singletons.GetAllContextsForDisplaySpace(pointerEvent.Context))
                ContextHelpers.ControllerDataContainer(ctx).Get<SelectionModeState>().SelectingRootObjects.Value = false;
        }
    }
}
