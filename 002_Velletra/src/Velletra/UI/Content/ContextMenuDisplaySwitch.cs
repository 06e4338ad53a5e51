/*
 * Publishes bindings that tell a context menu whether the monitor shows the XR camera or the
 * desktop, and flips that choice on request.
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector;

namespace Velletra.UI.Content
{
    public class ContextMenuDisplaySwitch : MenuBindingsAttachment
    {
        ISetting<bool> viewingXrCam = new Setting<bool>(false);

        void Awake()
        {
            // With no device or spectator this falls back to a local false setting, and ToggleView
            // then changes only this component's copy.
            viewingXrCam = Singletons.DeviceInitManager().Device?.Spectator?.SpectatorViewingXrCamera ?? new Setting<bool>(false);

            var hasXrView = new Setting<bool>(DeviceInfo.Info.HasScreen && DeviceInfo.Info.HasSpatial);
            bools["HasXRViewOptions"] = hasXrView;

            bools["IsViewingVR"] = hasXrView.AndSetting(viewingXrCam);
            bools["IsViewingDesktop"] = hasXrView.AndSetting(viewingXrCam.Inverse());
            strings["XRViewText"] = viewingXrCam.Translating(b => b ? "Monitor Shows VR View" : "Monitor Shows Desktop");
        }

        public void ToggleView() {
            viewingXrCam.Toggle();
        }
    }
}
