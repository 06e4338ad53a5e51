using System.Diagnostics;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class XrDeviceSelectionBindings : MenuBindingsAttachment
    {
        private Setting<string> device = new Setting<string>();

        void Awake()
        {
            var canSelectXr = false;

#if UNITY_STANDALONE_WIN && !NO_SEND_ANALYTICS
            canSelectXr = true;
#endif

            bools["CanSelectXrDevice"] = new Setting<bool>(canSelectXr);

            if (!AppInfo.localServerBuild)
            {
                dropdownItemLists["XrDevices"] = new NotifyList<DropdownOption>
                {
                    new("None", "Off"),
                    new("Oculus Loader", "Meta Quest"),
                    new("Open VR Loader", "SteamVR"),
                    new("Windows MR Loader", "Windows MR")
                };
            }
            else
            {
                dropdownItemLists["XrDevices"] = new NotifyList<DropdownOption>
                {
                    new("None", "Off"),
                    new("Open VR Loader", "SteamVR"),
                    new("Windows MR Loader", "Windows MR")
                };
            }

            device.Value = UserSettings.Instance.XRLoader.Value;
            dropdownValues["XrDevice"] = device;

            strings["RestartCopy"] =
                new Setting<string>(
                    "Choose your XR Device, then restart PriraVik for the setting to take effect.");

            changeableBools["XrMainMenuFloatingButton"] = UserSettings.Instance.XRMainMenuFloatingButton;
            changeableBools["XrMuteFloatingButton"] = UserSettings.Instance.XRMicFloatingButton;

            device.ChangedEvent += ChangeXrDevice;
            this.ExecOnDestroy(() => device.ChangedEvent -= ChangeXrDevice);
        }

        private void ChangeXrDevice(string newId, string oldId)
        {
            foreach (var context in Singletons.GetOneContextForEachDisplaySpace())
            {
                OpenRestartDialog(context);
            }
        }

        private void OpenRestartDialog(IContextAccessor c)
        {
            DialogHelper.Create.YesOrNo(c, "yesno", "Restart Application", 
                "Changing your XR Device will restart the application. Do you want to proceed?", "Restart", "Cancel",
                () =>
                {
                    UserSettings.Instance.XRLoader.Value = device.Value;
                    
                    Process.Start(Application.dataPath.Replace("_Data", ".exe"));
                    Application.Quit();
                }, () =>
                {
                    device.ChangedEvent -= ChangeXrDevice;
                    device.Value = UserSettings.Instance.XRLoader.Value;
                    device.ChangedEvent += ChangeXrDevice;
                    
                    Singletons.GetOneContextForEachDisplaySpace().ForEach(context =>
                    {
                        DialogHelper.Close.CloseById(context, "yesno");
                    });
                });
        }
    }
}
