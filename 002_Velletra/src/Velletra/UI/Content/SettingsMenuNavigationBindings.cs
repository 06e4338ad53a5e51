/*
 * Tracks which settings page is current and exposes one visibility flag per page to the menu
 * bindings. The audio/video page also depends on the room policies for voice and camera input.
 * When neither is allowed, that page is hidden, and if it was current the state moves to
 * Preferences. The Pick methods are called from the menu to switch pages.
 */
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.EngineConnector;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class SettingsMenuNavigationBindings : MenuBindingsAttachment
    {
        public enum SettingsMenuState
        {
            AudioVideo,
            Preferences,
            Movement,
            VR,
            Notifications,
            Support
        } 
        
        /// <summary>
        /// Starts on AudioVideo, but the policy binding in Awake can move it at once.
        /// </summary>
        private ISetting<SettingsMenuState> currentMenuState = new Setting<SettingsMenuState>(SettingsMenuState.AudioVideo);
    
        private void Awake()
        {
            // Both policy evaluations are disposed together with the component.
            var voiceInputPolicy = RoleAndPermissionHelpers.EvaluateRoomPolicy("space:communications:voiceInput");
            voiceInputPolicy.DisposeOnDestroy(this);
            var cameraInputPolicy = RoleAndPermissionHelpers.EvaluateRoomPolicy("space:communications:cameraInput");
            cameraInputPolicy.DisposeOnDestroy(this);
            var hasVoiceOrCamera = voiceInputPolicy.LiveValue.OrSetting(cameraInputPolicy.LiveValue);
            // Without this redirect, a state of AudioVideo with no voice or camera permission
            // would leave every Showing flag false and show an empty page.
            hasVoiceOrCamera.Bind(vOrV =>
            {
                if(!vOrV && currentMenuState.Value == SettingsMenuState.AudioVideo)
                    currentMenuState.Value = SettingsMenuState.Preferences;
            }).DisposeOnDestroy(this);
            
            bools["HasVoiceOrVideo"] = hasVoiceOrCamera;
            // Also gated by the policy, so even if PickAv sets AudioVideo while neither input is
            // allowed, the page stays hidden.
            bools["ShowingAudioVideo"] = currentMenuState.Translating(cms => cms == SettingsMenuState.AudioVideo).AndSetting(hasVoiceOrCamera);
            bools["ShowingPreferences"] = currentMenuState.Translating(cms => cms == SettingsMenuState.Preferences);
            bools["ShowingMovement"] = currentMenuState.Translating(cms => cms == SettingsMenuState.Movement);
            bools["ShowingVr"] = currentMenuState.Translating(cms => cms == SettingsMenuState.VR);
            bools["ShowingNotifications"] = currentMenuState.Translating(cms => cms == SettingsMenuState.Notifications);
            bools["ShowingSupport"] = currentMenuState.Translating(cms => cms == SettingsMenuState.Support);
        }

        /// <summary>
        /// Does not check the policy itself; the ShowingAudioVideo flag applies it.
        /// </summary>
        public void PickAv()
        {
            currentMenuState.Value = SettingsMenuState.AudioVideo;
        }

        public void PickPreferences()
        {
            currentMenuState.Value = SettingsMenuState.Preferences;
        }

        public void PickMovement()
        {
            currentMenuState.Value = SettingsMenuState.Movement;
        }

        public void PickVR()
        {
            currentMenuState.Value = SettingsMenuState.VR;
        }
        
        public void PickNotification()
        {
            currentMenuState.Value = SettingsMenuState.Notifications;
        }

        public void PickSupport()
        {
            currentMenuState.Value = SettingsMenuState.Support;
        }
    }
}
