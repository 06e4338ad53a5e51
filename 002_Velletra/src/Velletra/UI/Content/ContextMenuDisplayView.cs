/*
 * Context menu bindings that switch between desktop view and XR camera view, offered only when the
 * device has both a screen and spatial support.
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector;

namespace Velletra.UI.Content
{
    public class ContextMenuDisplayView : MenuBindingsAttachment
    {
        ISetting<bool> viewingXrCam = new Setting<bool>();

        void Awake()
        {
            var device = Singletons.DeviceInitManager().Device;
            // When a spectator exists, its setting replaces the local default before the derived
            // flags below are built, so those flags and DesktopView/XrView all act on the
            // spectator's value; otherwise they act on a standalone setting.
            if (device != null && device.Spectator != null)
                viewingXrCam = device.Spectator.SpectatorViewingXrCamera;
            
            var hasXRViewOptions = new Setting<bool>(DeviceInfo.Info.HasScreen && DeviceInfo.Info.HasSpatial);
            
            bools["HasXRViewOptions"] = hasXRViewOptions;
            bools["IsViewingVR"] = hasXRViewOptions.AndSetting(viewingXrCam);
            bools["IsViewingDesktop"] = hasXRViewOptions.AndSetting(viewingXrCam.Inverse());
        }

        public void DesktopView()
        {
            viewingXrCam.Value = false;
        }
        public void XrView()
        {
            viewingXrCam.Value = true;
        }
    }
}
