/*
 * Binds a settings menu to the stored user settings and handles restoring defaults. Dark mode is a
 * two-way translation of the colour scheme, the quickstart toggle is backed by the stored setting
 * only on devices with a screen, and a fixed header string is bound. Restoring defaults runs a
 * chain of dialogs: confirm, report completion, and, when the XR loader setting is still not None
 * afterwards, offer a restart.
 */
using System.Diagnostics;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class UserSettingsNewBindings : MenuBindingsAttachment
    {
        void Awake()
        {
            // Example: switching on writes Dark and switching off writes Light; any scheme other
            // than Dark reads as false.
            changeableBools["DarkMode"] = new TranslatingBidirSetting<ColorScheme, bool>(UserSettings.Instance.Scheme,
                    scheme => scheme == ColorScheme.Dark,
                    darkMode => darkMode ? ColorScheme.Dark : ColorScheme.Light);

            bools["IsDarkTheme"] = UserSettings.Instance.Scheme.Translating(s => s == ColorScheme.Dark);

            // Without a screen the toggle writes to a throwaway setting that starts false.
            changeableBools["ShowQuickstart"] = DeviceInfo.Info.HasScreen ? UserSettings.Instance.AlwaysOpenWelcomeScreen : new Setting<bool>(false);
            
            strings["HeaderCopy"] = new Setting<string>("Welcome to PriraVik!");
        }

        public void RestoreDefaults(VelletraPointerEvent ev)
        {
            DialogHelper.Create.YesOrNo(ev.Context, "yesno", "Are you sure?", "Restore to default?",
                "Yes","No", () =>
                {
                    UserSettings.Instance.SetPlayerPrefDefaults();
                    DialogHelper.Create.OkMessage(ev.Context, "okmsg", "Done", "Defaults restored","OK",
                        () =>
                        {
                            // None means no XR device is set, so no restart is offered.
                            if (UserSettings.Instance.XRLoader.Value == "None")
                            {
                                return;
                            }
                            
                            //We're currently forcing a restart to change the XR device now.
                            DialogHelper.Create.YesOrNo(ev.Context, "yesno", "Restart Application", "Changing your XR Device will restart the application. Do you want to proceed?", "Restart", "Cancel",
                                () =>
                                {
                                    // Sets the loader to None, starts the executable found by
                                    // replacing _Data with .exe in the data path, then quits.
                                    UserSettings.Instance.XRLoader.Value = "None";

                                    Process.Start(Application.dataPath.Replace("_Data", ".exe"));
                                    Application.Quit();
                                }, 
                                () =>
                                {
                                    
                                });
                        });
                }, null);
        }

        public void OpenSettingsMenu(VelletraPointerEvent ev)
        {
            ev.Context.Get<IPopupPlacer>().CreatePopup(
                Singletons.UiPrefabLookup().GetUiPrefabByName("Settings Menu"), 
                true, true);
        }
    }
}
