/*
 * Binds the explore tools menu to a fixed VR flag, the object-versus-part selection state and two
 * user preferences. The switch handlers set that selection state in every context of the event's
 * display space, not only in this menu's own context.
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using Velletra.LiveRoomSystem;

namespace Velletra.UI.Content.ToolsMenu
{
    public class ToolMenuExploreBindings : MenuBindingsAttachment
    {
        private IContextAccessor context;

        private void Awake()
        {
            var modeController = HelperFunctions.GetModeControllerFromParentCamera(gameObject);
            context = modeController.GetContext();

            // IsVr is read once in Awake and wrapped in a new setting, so it is not tied to any
            // later change.
            bools["IsVr"] = new Setting<bool>(context.IsVr());

            bools["SelectingObjects"] = ContextHelpers.ControllerDataContainer(context).Get<SelectionModeState>().SelectingRootObjects;

            // Phones and unknown devices get a separate false setting instead of the user
            // preference, so toggling it there leaves the stored preference unchanged.
            if (DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Phone || DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Unknown) changeableBools["DisplaySelected"] = new Setting<bool>(false);
            else changeableBools["DisplaySelected"] = UserSettings.Instance.PartSelectNotificationSetting;
            changeableBools["SnapToGrid"] = UserSettings.Instance.DefaultSnapToGrid;

        }

        public void SelectObjectSwitch(VelletraPointerEvent pointerEvent)
        {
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
