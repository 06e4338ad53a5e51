/*
 * Binds the notification, sound and volume preferences from the global user settings to menu
 * toggles and a slider as changeable bindings. A mute button toggles the shared muted flag.
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class NotificationsBindings : MenuBindingsAttachment
    {
        private void Awake()
        {
            changeableBools["ShowNewMessages"] = UserSettings.Instance.ChatNotificationSetting;
            changeableBools["ShowMeasurements"] = UserSettings.Instance.MeasurementNotificationSetting;
            changeableBools["ShowTranslationProgress"] = UserSettings.Instance.TranslationInProgressSetting;
            // On phones and tablets, the selection toggle gets its own false setting, so it shows
            // off and changing it does not affect the user setting.
            if (DeviceInfo.Info.DeviceType != ClientDeviceTypeEnum.Phone && DeviceInfo.Info.DeviceType != ClientDeviceTypeEnum.Tablet)
            {
                changeableBools["ShowCurrentSelections"] = UserSettings.Instance.PartSelectNotificationSetting;
            }
            else
            {
                changeableBools["ShowCurrentSelections"] = new Setting<bool>(false);    
            }
                
            changeableBools["ShowRemotelyMuted"] = UserSettings.Instance.RemotelyMutedSetting;
            changeableBools["ShowErrors"] = UserSettings.Instance.ShowErrorsSetting;
            changeableBools["AlwaysOpenWelcomeScreen"] = UserSettings.Instance.AlwaysOpenWelcomeScreen;
            changeableBools["ScreenSoundOn"] = UserSettings.Instance.ScreenSoundOn;
            changeableBools["SpatialSoundOn"] = UserSettings.Instance.SpatialSoundOn;
            
            changeableFloats["VolumeSlider"] = UserSettings.Instance.Volume;
            // Muted is bound as read-only here, and this menu changes it through ToggleMute.
            bools["VolumeMuted"] = UserSettings.Instance.VolumeMuted;
        }


        public void ToggleMute(VelletraPointerEvent cpe) => UserSettings.Instance.VolumeMuted.Toggle();
    }
}
