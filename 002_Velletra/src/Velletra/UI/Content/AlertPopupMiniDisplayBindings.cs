/*
 * Publishes whether there are alerts and a short issue-count label, both derived live from the
 * alert count. It also opens the alert manager on whichever UIs the device has.
 */
using static AlertMessage;
using Velletra.Base.Settings;

namespace Velletra.UI.Content
{
    public class AlertPopupMiniDisplayBindings : MenuBindingsAttachment
    {
        private DesktopPersistentMenusData menusData;
        void Awake()
        {
            var alertsCountSetting = ErrorHandler.Alerts.CountSetting;

            bools["HasAlerts"] =
                alertsCountSetting.Translating(c => c > 0);

            // For example, 0 or a negative count gives an empty string, 1 gives "1 issue" and 3
            // gives "3 issues".
            strings["AlertText"] = alertsCountSetting.Translating(c =>
                c <= 0 ? string.Empty :
                    c == 1 ? $"{c} issue" : $"{c} issues");
        }

        public void OpenManagerMenu(VelletraPointerEvent cpe)
        {
            // A device with both a screen and spatial UI opens the menu on both, as long as each
            // alert instance exists.
            if (DeviceInfo.Info.HasScreen && ScreenUi_Alerts.Alerts != null)
            {
                ScreenUi_Alerts.Alerts.OpenAlertMenu();
            }

            if (DeviceInfo.Info.HasSpatial && SpatialUi_Alerts.Alerts != null)
            {
                SpatialUi_Alerts.Alerts.OpenAlertMenu();
            }
        }
    }
}
