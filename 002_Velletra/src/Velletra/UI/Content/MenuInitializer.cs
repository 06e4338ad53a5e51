/*
 * On Start, builds the menu layers that match the device: screen layers when it has a screen,
 * spatial layers when it has spatial support, and both sets when it has both. Each base object is
 * created before its layers.
 */
using Velletra.EngineConnector;
using UnityEngine;


namespace Velletra.UI.Content
{
    public class MenuInitializer : MonoBehaviour
    {
        void Start()
        {
            if (DeviceInfo.Info.HasScreen)
            {
                //Alerts
                new ScreenUi_Base();
                // Each screen layer gets the same ScreenspaceMenusVisible setting, which the
                // dialog, popup, tooltip and overlay layers subscribe to so their canvases show
                // and hide with it.
                new ScreenUi_Alerts(UserSettings.Instance.ScreenspaceMenusVisible);

                //Popups
                new ScreenUi_Popups(UserSettings.Instance.ScreenspaceMenusVisible);

                //Dialogs
                new ScreenUi_Dialogs(UserSettings.Instance.ScreenspaceMenusVisible);

                //Context Menus
                new ScreenUi_ContextMenus(UserSettings.Instance.ScreenspaceMenusVisible);

                //Tooltips
                new ScreenUi_Tooltips(UserSettings.Instance.ScreenspaceMenusVisible);

                //Overlays
                new ScreenUi_Overlays(UserSettings.Instance.ScreenspaceMenusVisible);

                //Autocomplete
                new ScreenUi_AutocompleteDropdown(UserSettings.Instance.ScreenspaceMenusVisible);
            }

            if (DeviceInfo.Info.HasSpatial)
            {
                new SpatialUi_Base();

                new SpatialUi_Alerts();
                new SpatialUi_Popups();
                new SpatialUi_Dialogs();
                new SpatialUi_Tooltips();
                new SpatialUi_ContextMenus();
                new SpatialUi_AutocompleteDropdown();
            }
        }
    }
}
