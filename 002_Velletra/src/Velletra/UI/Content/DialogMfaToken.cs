/*
 * Collects a verification code and completes a login with it. Setup stores the email, password and
 * callbacks, builds the instruction texts from the method name and binds the state flags.
 * Submitting the field or calling Login sends the stored credentials with the code. On success the
 * dialog closes and the token result is passed on; an ErrorInfo clears the field, raises the error
 * flag and is passed on. SendNewCode posts the credentials without a code and shows a sent message
 * for three seconds.
 */
using System;
using System.Collections;
using ZalmeRio.Scripts.Misc;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.RestApi;
using Velletra.EngineConnector;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class DialogMfaToken : MenuBindingsAttachment, IDialog
    {
        [SerializeField] VelletraInputField tokenField;
        readonly ISetting<bool> newCodeSent = new Setting<bool>(false);
        readonly ISetting<bool> errorActive = new Setting<bool>(false);
        readonly ISetting<bool> loginInProgress = new Setting<bool>(false);
        readonly ISetting<string> sendCodeButtonMessage = new Setting<string>();
        

        Action<TokenResult> onLogin;
        Action<ErrorInfo> onError;
        string email;
        string password;

        const string SendNewCodeMsgDefault = "Send New Code";
        const string SendNewCodeMsgSent = "Code Sent!";

        Action onCloseDialog;

        public void Setup(string email, string password, string method, Action<TokenResult> onLogin, Action<ErrorInfo> onError)
        {
            this.email = email;
            this.password = password;

            this.onLogin = onLogin;
            this.onError = onError;

            tokenField.onSubmit.AddListener(code => RequestLogin(email, password, code));

            // The method is lowercased before matching, so "Email" and "email" both get the "to
            // your" wording. Any other method leaves the extra text empty, which gives "Please
            // enter the verification code sent .".
            method = method.ToLowerInvariant();

            string extraMethodText = "";
            if (method.Contains("email"))
            {
                extraMethodText = "to your " + method;
            }
            else if (method.Contains("one-time password app"))
            {
                extraMethodText = "from your " + method;
            }

            strings["Instructions"] = new Setting<string>("Please enter the verification code sent " + extraMethodText + ".");
            strings["NewCodeSentMessage"] = new Setting<string>("Verification code sent to your " + method + ".");
            sendCodeButtonMessage.Value = SendNewCodeMsgDefault;
            strings["SendCodeButtonMessage"] = sendCodeButtonMessage;

            bools["ErrorActive"] = errorActive;
            bools["NewCodeSent"] = newCodeSent;
            bools["LoginInProgress"] = loginInProgress;

            // No new code can be requested when the method is a one-time password app. The button
            // shows only when requesting is allowed and no code was just sent.
            ISetting<bool> canSendNewCode = new Setting<bool>(!method.ToLowerInvariant().Contains("one-time password app"));

            var showNewCodeButton = HelperFunctions.AndSetting(canSendNewCode, HelperFunctions.Inverse(newCodeSent));

            bools["CanSendNewCode"] = canSendNewCode;
            bools["ShowSendNewCodeButton"] = showNewCodeButton;
        }

        public void Cancel(VelletraPointerEvent cpe)
        {
            onCloseDialog?.Invoke();
        }

        public void Login()
        {
            RequestLogin(email, password, tokenField.text);
        }

        public void SendNewCode()
        {
            // Raising this flag hides the button and shows the sent message until MessageRoutine
            // resets it or a login attempt clears it.
            newCodeSent.Value = true;
            errorActive.Value = false;
            sendCodeButtonMessage.Value = SendNewCodeMsgSent;

            // The request carries no token and its task is not awaited, so the button state
            // changes at once.
            RestCommunicationHelpers.UserCommunication.PostLocalAccountLoginAsync(new RestUserCommunication.LoginRequest
            {
                email = email,
                password = password
            });

            // Runs on the shared scheduler rather than on this component, so it may resume after
            // the dialog is gone. MessageRoutine checks for that before touching any state.
            Singletons.Scheduler().ExecCoRoutine(MessageRoutine());
        }

        IEnumerator MessageRoutine()
        {
            yield return new WaitForSeconds(3);
            if (!this.NullOrDestroyed())
            {
                newCodeSent.Value = false;
                sendCodeButtonMessage.Value = SendNewCodeMsgDefault;
            }
        }

        /// <summary>
        /// onLogin and onError are called without a null check, so Setup must be given both. Only
        /// ErrorInfo is caught.
        /// </summary>
        async void RequestLogin(string email, string password, string code)
        {
            newCodeSent.Value = false;

            try
            {
                var loginResult = await RestCommunicationHelpers.UserCommunication.PostLocalAccountLoginAsync(new RestUserCommunication.LoginRequest
                {
                    email = email,
                    password = password,
                    mfaToken = code
                });

                CloseMenu();
                onLogin(loginResult);
            }
            catch (ErrorInfo errorInfo)
            {
                tokenField.text = "";
                errorActive.Value = true;
                onError(errorInfo);
            }
        }

        void CloseMenu()
        {
            onCloseDialog?.Invoke();
        }

        public void DialogSetup(Action closeDialog)
        {
            onCloseDialog = closeDialog;
        }
    }
}
