/*
 * Runs the guest login panel: join code, screen name and email fields, each bound to validation
 * flags and messages and prefilled from UserSettings. Typing clears a field's errors, and leaving
 * a field empty raises its "required" state. Join needs a code and a name. It posts the guest
 * login, stores the returned domain, token and room id in UserSettings, clears the pending join
 * code and moves to session selection. A rejected code shows the join error on the code field.
 */
using System;
using ZalmeRio.Scripts.Misc;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.RestApi;
using Velletra.EngineConnector;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class LoginMenuGuestBindings : MenuBindingsAttachment
    {
        [SerializeField] private VelletraInputField codeInputField;
        [SerializeField] private VelletraInputField nameInputField;
        [SerializeField] private VelletraInputField emailInputField;

        private readonly ISetting<string> codeFieldMessage = new Setting<string>();
        private readonly ISetting<string> nameFieldMessage = new Setting<string>();
        private readonly ISetting<string> emailFieldMessage = new Setting<string>();
        private readonly ISetting<bool> codeBlank = new Setting<bool>(false);
        private readonly ISetting<bool> nameBlank = new Setting<bool>(false);
        private readonly ISetting<bool> joinError = new Setting<bool>(false);
        private readonly ISetting<bool> emailInvalid = new Setting<bool>(false);

        private void Awake()
        {
            // CodeFieldInvalid is true when the code is blank or the last join attempt failed, so
            // either case marks the field.
            var codeError = codeBlank.OrSetting(joinError);
            
            strings["CodeFieldMessage"] = codeFieldMessage;
            bools["MeetingCodeError"] = joinError;
            bools["CodeFieldInvalid"] = codeError;

            // Prefilled from a pending join code; a null value becomes an empty field.
            codeInputField.text = UserSettings.Instance.JoinWithJoinCode.Value ?? "";
            
            codeInputField.onValueChanged.AddListener(s =>
            {
                // Clearing the field leaves the current error state alone; the blank error is
                // raised in onEndEdit instead.
                if (string.IsNullOrEmpty(s))
                    return;
                
                codeBlank.Value = false;
                joinError.Value = false;

                codeFieldMessage.Value = "";
            
                // Runs after the flags are cleared; the formatter receives the field itself, not
                // just the string.
                HelperFunctions.GuestCodeFormatter(codeInputField);
            });

            codeInputField.onEndEdit.AddListener(s =>
            {
                if (string.IsNullOrEmpty(s))
                {
                    codeFieldMessage.Value = "Guest field is required";
                    codeBlank.Value = true;
                    joinError.Value = false;
                }
            });

            strings["NameFieldMessage"] = nameFieldMessage;
            bools["NameFieldInvalid"] = nameBlank;

            nameInputField.text = UserSettings.Instance.LastValidGuestName.Value;

            nameInputField.onValueChanged.AddListener(s =>
            {
                if (string.IsNullOrEmpty(s))
                    return;
                
                nameBlank.Value = false;

                nameFieldMessage.Value = "";
            });

            nameInputField.onEndEdit.AddListener(s =>
            {
                // Saved even when empty, so a cleared name is also remembered.
                UserSettings.Instance.LastValidGuestName.Value = s;
                
                if (string.IsNullOrEmpty(s))
                {
                    nameBlank.Value = true;
                    nameFieldMessage.Value = "Name is required";
                }
            });
            
            bools["EmailInvalid"] = emailInvalid;
            strings["EmailFieldMessage"] = emailFieldMessage;
            emailInputField.text = UserSettings.Instance.LastValidGuestEmail.Value;
            
            emailInputField.onEndEdit.AddListener(s => {
                // Sets only the message text; email is not required for Join and is not checked
                // there.
                emailFieldMessage.Value = !HelperFunctions.IsValidEmail(s) ? "Please enter your email in format: email@example.com" : "";
            });

            emailInputField.onValueChanged.AddListener(s =>
            {
                // Saved on every keystroke, unlike the name, which is saved when editing ends.
                UserSettings.Instance.LastValidGuestEmail.Value = s;
            });

            // Pressing submit in the email field joins with the current code and name, the same as
            // the Join button.
            emailInputField.onSubmit.AddListener(s =>
            {
                Join(codeInputField.text, s, nameInputField.text);
            });
        }

        public void UpdateCode(string c)
        { codeInputField.text = c; }

        public void Join(VelletraPointerEvent cpe)
        { Join(codeInputField.text, emailInputField.text, nameInputField.text); }

        /// <summary>
        /// Both blank flags are set before returning, so both fields can show errors at once; with
        /// an empty code and a filled name, only codeBlank is set.
        /// </summary>
        private async void Join(string code, string email, string name)
        {
            if (string.IsNullOrEmpty(code))
                codeBlank.Value = true;

            if (string.IsNullOrEmpty(name))
                nameBlank.Value = true;

            if (string.IsNullOrEmpty(code) || string.IsNullOrEmpty(name))
                return;
            try
            {
                // The code goes as a call argument and the email and screen name go in the request
                // body.
                var result = await RestCommunicationHelpers.UserCommunication.PostGuestAccountLoginAsync(code,
                    new RestUserCommunication.GuestLoginRequest
                    {
                        email = email,
                        screenName = name,
                    });

                UserSettings.Instance.ServerCustomerSubdomain.Value = result.domain;
                UserSettings.Instance.Token.Value = result.token;

                UserSettings.Instance.LoadSessionFromFile.Value = result.room.id;
                UserSettings.Instance.LastValidUserEmail.Value = null;

                // Clearing the join code stops the controller from opening the guest tab on its
                // next Awake.
                UserSettings.Instance.JoinWithJoinCode.Value = null;
                
                Singletons.SessionSelectionController().SetInSelectionMenu();
            }
            catch (ErrorInfo)
            {
                codeFieldMessage.Value = "Could not find guest code";
                joinError.Value = true;
                codeBlank.Value = false;
            }
        }
    }
}
