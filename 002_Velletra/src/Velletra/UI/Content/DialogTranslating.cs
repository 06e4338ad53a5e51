/*
 * Shows translation progress with a remaining count and lets the user dismiss it. The dismissal is
 * recorded in the setting passed to Setup, and a user setting controls whether the notice may show
 * at all.
 */
using System;
using Velletra.Base.Settings;
using Velletra.EngineConnector;

namespace Velletra.UI.Content
{
    public class DialogTranslating : MenuBindingsAttachment, IDialog
    {
        private ISetting<bool> messageDismissed;
        private Action onCloseDialog;
        
        public void Setup(ISetting<bool> msgDismissed, IReadonlySetting<int> remainingCount)
        {
            messageDismissed = msgDismissed;
            bools["MessageDismissed"] = messageDismissed;
            bools["CanShowTranslating"] = UserSettings.Instance.TranslationInProgressSetting;
            
            // For example, 0 gives "Translating in progress" and 4 gives "Translating in progress
            // (4 remain)".
            IReadonlySetting<string> translatedSetting = new TranslatingSetting<int, string>(remainingCount, c =>
                "Translating in progress" + (c == 0 ? "" : $" ({c} remain)"));
            
            strings["TranslatingText"] = translatedSetting;
        }

        public void Dismiss(VelletraPointerEvent cpe)
        {
            onCloseDialog?.Invoke();
            // Setup must run first; until then messageDismissed is null.
            messageDismissed.Value = true;
        }
        

        public void DialogSetup(Action closeDialog) => onCloseDialog = closeDialog;
    }
}
