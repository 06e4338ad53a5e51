/*
 * Lets the user show or hide the text of a password input field by flipping a bound flag. The
 * flag's change handler switches the field's content type between Standard and Password, and the
 * handler is unsubscribed on destroy.
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using TMPro;
using UnityEngine;

namespace Velletra.UI.Widgets
{
    public class PasswordVisibilityWidget : MenuBindingsAttachment
    {
        /// <summary>
        /// Must be assigned on the component, since OnChange uses it on every toggle.
        /// </summary>
        [SerializeField] private TMP_InputField input;
        private readonly Setting<bool> isVisible = new(false);

        private void Awake()
        {
            bools["Visible"] = isVisible;

            isVisible.ChangedEvent += OnChange;

            this.ExecOnDestroy(Shutdown);
        }

        public void ToggleVisibility()
        {
            isVisible.Toggle();
        }

        private void OnChange(bool visible, bool oldValue)
        {
            // Select is called after the type change so the field keeps input focus after the
            // toggle.
            input.contentType = isVisible ? TMP_InputField.ContentType.Standard : TMP_InputField.ContentType.Password;
            input.Select();
        }

        private void Shutdown()
        {
            isVisible.ChangedEvent -= OnChange;
        }
    }
}
