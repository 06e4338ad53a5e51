/*
 * Drives one row in the alert list. Setup stores the alert data and two callbacks, then publishes
 * the text and the severity icon that the bound menu shows. Clicks and deletions pass that same
 * stored data back to the owner's callbacks.
 */
using Assets.Scripts;
using Velletra.Base.Settings;
using static AlertMessage;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class AlertMenuEntry: MenuBindingsAttachment
    {
        public void Setup(AlertManagerBindings.ErrorDisplayData errorDisplayData, System.Action<AlertManagerBindings.ErrorDisplayData> onSelected, System.Action<AlertManagerBindings.ErrorDisplayData> onDeleted)
        {
            this.errorDisplayData = errorDisplayData;
            this.onSelected = onSelected;
            this.onDeleted = onDeleted;
            
            var message = errorDisplayData.ExpandedMessage;

            // Falls back to the short message when the expanded message is null, empty or only
            // whitespace.
            if (string.IsNullOrWhiteSpace(message))
            {
                message = this.errorDisplayData.Message;
            }
            
            strings["ErrorText"] = new Setting<string>(message);

            // Warnings get the warning icon. Every other severity, errors included, gets the error
            // icon.
            textures["Icon"] =
                new Setting<Texture>(AssetsAccessor.Images.Instance.StringToTexture(errorDisplayData.Severity == ErrorHandler.Severity.Warning ? "icn_warning" : "icn_error"));
        }

        public void AlertClicked()
        {
            // The null-conditional call means a click before Setup, or with no callback, does
            // nothing.
            this.onSelected?.Invoke(this.errorDisplayData);
        }

        public void AlertDeleted()
        {
            this.onDeleted?.Invoke(this.errorDisplayData);
        }
        private AlertManagerBindings.ErrorDisplayData errorDisplayData;
        private System.Action<AlertManagerBindings.ErrorDisplayData> onSelected;
        private System.Action<AlertManagerBindings.ErrorDisplayData> onDeleted;
    }
}
