/*
 * Keeps a "HasText" flag in step with the input field and, when a user is picked, shows that
 * user's trimmed display name in the field and clears UI focus.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.EngineConnector;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Velletra.UI.Content
{
    public class MembersAutocompleteTextHandler : VelletraAutocompleteUserHandler
    {
        private Setting<bool> hasText;
        
        protected override void Awake()
        {
            base.Awake();

            hasText = new Setting<bool>(false);
            bools["HasText"] = hasText;

            InputField.onValueChanged.AddListener(InputFieldUpdated);

            // The listener is removed on destroy so the field no longer calls into this component.
            this.ExecOnDestroy(()=> InputField.onValueChanged.RemoveListener(InputFieldUpdated));
        }
        
        private void InputFieldUpdated(string s)
        {
            hasText.Value = s.Length > 0;
        }

        protected override void UserSelected(INotifyDataUser user)
        {
            base.UserSelected(user);

            // Writing the field text fires onValueChanged, so HasText becomes true for any name
            // that is not empty.
            InputField.text = user.ResolveDisplayName();
            InputField.text = InputField.text.Trim();
            // Clearing the selection takes focus off the field once a choice has been made.
            EventSystem.current.SetSelectedGameObject(null);
        }
    }
}
