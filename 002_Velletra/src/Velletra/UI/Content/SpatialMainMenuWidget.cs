/*
 * Binds the spatial main menu button: it is visible only while the user's floating-button setting
 * and the room's xrMenus policy are both true, and its open state and toggle drive
 * SpatialUi_Base.SpatialMenuOpen.
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector;

namespace Velletra.UI.Content
{
    public class SpatialMainMenuWidget : MenuBindingsAttachment
    {
        private void Start()
        {
            var xrMenus = RoleAndPermissionHelpers.EvaluateRoomPolicy("space:xrMenus");
            DisposableDestructionHelpers.DisposeOnDestroy(xrMenus, this);
            bools["Visible"] = UserSettings.Instance.XRMainMenuFloatingButton.AndSetting(xrMenus.LiveValue);
            bools["MenuOpen"] = SpatialUi_Base.SpatialMenuOpen;
        }

        public void ToggleMenu()
        {
            SpatialUi_Base.SpatialMenuOpen.Toggle();
        }
    }
}
