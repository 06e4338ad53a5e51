/*
 * Binds the pointing tools menu to device flags, the beam and handedness toggles, and a hint text
 * chosen once for the device kind.
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector;

namespace Velletra.UI.Content.ToolsMenu
{
    public class ToolMenuPointingBindings : MenuBindingsAttachment
    {
        private IContextAccessor context;

        private void Awake()
        {
            var modeController = HelperFunctions.GetModeControllerFromParentCamera(gameObject);
            context = modeController.GetContext();

            // The three flags are exclusive: VR wins, then touch, and any non-VR device without
            // touch counts as desktop.
            var vr    = new Setting<bool>(context.IsVr());
            var touch = new Setting<bool>(!context.IsVr() && DeviceInfo.Info.HasTouch);
            var desk  = new Setting<bool>(!context.IsVr() && !DeviceInfo.Info.HasTouch);

            bools["IsVr"]      = vr;
            bools["IsTouch"]   = touch;
            bools["IsDesktop"] = desk;

            // The beam toggle belongs to this display space, while handedness comes from the user
            // settings instance.
            changeableBools["TogglePointing"] = context.Get<DisplaySpaceDataContainer>().Get<PointingStateData>().BeamEnabled;
            changeableBools["IsLeftHanded"] = EngineConnector.UserSettings.Instance.PointerHandedness;

            var txt = string.Empty;
            // VR and touch share the trigger hint, while desktop names the P key.
            if ((bool)vr) { txt = "Hit 'Trigger' to toggle pointer on/off."; }
            else if ((bool)touch) { txt = "Hit 'Trigger' to toggle pointer on/off."; }
            else if ((bool)desk) { txt = "Hit 'P' to toggle pointer on/off."; }

            strings["InteractText"] = new Setting<string>(txt);
        }
    }
}
