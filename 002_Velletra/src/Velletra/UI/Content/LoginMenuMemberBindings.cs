/*
 * Binds the login menu's input fields and buttons to observable settings stored in the inherited
 * keyed tables (strings, bools, elementLists, dropdown tables), so UI elements react to validation
 * and login state. Awake wires field listeners: domain and server edits start background
 * validation, which sets failedServerConnect and loads customer settings, and a change of customer
 * settings rebuilds the OIDC provider dropdown. A password submit or the SignIn handler leads into
 * ExecuteLogin, which posts credentials and sends errors to MFA dialogs or LoginFailure; success
 * stores the token and switches to the session selection menu. Setup must run before a password
 * submit or BackToMethodPicker, which read isVR and viewingMethodPicker.
 */
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.RestApi;
using Velletra.EngineConnector;
using ZalmeRio.Scripts.Misc;
using static DeviceInfo;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Velletra.UI.Content
{
    /// <summary>
    /// Holds no login logic of its own beyond wiring; every UI-visible state is published once in
    /// Awake under a LoginMenuElementKeys key and then changed only through the setting objects.
    /// </summary>
    public class LoginMenuMemberBindings : MenuBindingsAttachment
    {
        [SerializeField] private VelletraInputField domainInputField;
        [SerializeField] private VelletraInputField serverInputField;
        [SerializeField] private VelletraInputField localServerInputField;
        [SerializeField] private VelletraInputField emailInputField;
        [SerializeField] private VelletraInputField passwordInputField;
        [SerializeField] private VelletraInputField oktaInputField;

        private ISetting<string> emailErrorMessage = new Setting<string>();
        private ISetting<string> passwordErrorMessage = new Setting<string>();
        /// <summary>
        /// Null means no login error; any non-null value drives DomainErrorMessage, ErrorMsg,
        /// FailedLogin and PasswordErrorExists at once.
        /// </summary>
        private ISetting<string> errorMsg = new Setting<string>(null);

        private ISetting<bool> passwordBlank = new Setting<bool>(false);
        private ISetting<bool> emailBlank = new Setting<bool>(false);
        private ISetting<bool> emailInvalid = new Setting<bool>(false);
        /// <summary>
        /// Guards ExecuteLogin against a second request while one is awaiting; cleared in its
        /// finally block.
        /// </summary>
        private ISetting<bool> loginInProgress = new Setting<bool>(false);
        /// <summary>
        /// Derived in Awake from the comma-joined PreviousUserEmails string, so it updates whenever
        /// that setting changes.
        /// </summary>
        private IReadonlySetting<List<string>> emailAutofillOptions;
        /// <summary>
        /// Set by the validation methods, cleared by any keystroke in the domain, server or local
        /// server fields, and checked by ExecuteLogin before it sends a request.
        /// </summary>
        private ISetting<bool> failedServerConnect = new Setting<bool>(false);
        private Setting<bool> editingServer;
        /// <summary>
        /// Refers to the shared LocalModeLogin user setting, so LocalServer and UrlServer write
        /// straight into the stored preference.
        /// </summary>
        private ISetting<bool> isLocalServer;
        private ISetting<string> oktaCodeErrorMsg = new Setting<string>(null);

        /// <summary>
        /// Null when the last validation failed; every change is routed to
        /// CustomerSettingsOnChangedEvent through the binding made in Awake.
        /// </summary>
        private ISetting<RestMetaCommunication.CustomerSettings> customerSettings = new Setting<RestMetaCommunication.CustomerSettings>();
        private ISetting<string> openSsoTextSetting = new Setting<string>();

        private NotifyList<DropdownOption> ssoDropdownOptions = new NotifyList<DropdownOption>();
        /// <summary>
        /// Holds the Id of the selected dropdown option, which SignInWithOpenSso sends as the
        /// provider.
        /// </summary>
        private ISetting<string> currSsoValue = new Setting<string>();

        private Setting<bool> viewingMethodPicker;
        private bool isVR;

        private bool canEditDomain;

        /// <summary>
        /// Called by the owner to supply the shared method-picker flag and whether the scene uses
        /// spatial or desktop pointer contexts.
        /// </summary>
        public void Setup(Setting<bool> viewingMethodPicker, bool isVR)
        {
            this.viewingMethodPicker = viewingMethodPicker;
            this.isVR = isVR;

        }
        /// <summary>
        /// Runs all binding setup once, then starts a background server check if a domain is
        /// already present.
        /// </summary>
        private void Awake()
        {
            // True on builds that are neither dev nor stage; used only to hide the edit-server
            // toggle.
            Setting<bool> buildRestrictsLocalServerUse = new Setting<bool>(!AppInfo.DevOrStageBuild);

            strings[LoginMenuElementKeys.DomainErrorMessage] = errorMsg;
            bools[LoginMenuElementKeys.DomainError] = failedServerConnect;

            //String website setup
            var domain = AppInfo.IsWhitelabelledBuild ? AppInfo.whitelabelForSubdomain : UserSettings.Instance.ServerCustomerSubdomain.Value;

            // Whitelabelled builds start with the fixed subdomain; others start with the last
            // stored one.
            domainInputField.text = domain;
            domainInputField.onValueChanged.AddListener(s =>
            {
                failedServerConnect.Value = false;
            });
            // Stores the subdomain even when empty; an empty value clears the connection error and
            // skips validation.
            domainInputField.onEndEdit.AddListener(s =>
            {
                UserSettings.Instance.ServerCustomerSubdomain.Value = s;
                
                if (string.IsNullOrEmpty(s))
                {
                    failedServerConnect.Value = false;
                    return;
                }
                
                // Validates against the server field's current text rather than the stored
                // hostname.
                TryValidateServer(s, serverInputField.text);
            });
            
            serverInputField.text = UserSettings.Instance.ServerHostname.Value;
            editingServer = new Setting<bool>(AppInfo.localServerBuild);
            bools[LoginMenuElementKeys.EditingServer] = editingServer;
            serverInputField.onValueChanged.AddListener(s =>
            {
                failedServerConnect.Value = false;
            });
            serverInputField.onEndEdit.AddListener(s =>
            {
                // Validation reads the typed value directly, so it does not depend on the hostname
                // being saved first.
                TryValidateServer(domainInputField.text, s);
                UserSettings.Instance.ServerHostname.Value = s;
            });
            
            // Display form of the hostname: a stored "host" shows as ".host", and an empty one
            // shows the placeholder text.
            var serverDisplay = UserSettings.Instance.ServerHostname.Translating(serv => (string.IsNullOrEmpty(serv) ? ".(no server selected)" : "." + serv));
            strings[LoginMenuElementKeys.Server] = serverDisplay;


            //Local Server setup
            isLocalServer = UserSettings.Instance.LocalModeLogin;
            bools[LoginMenuElementKeys.IsLocalServer] = isLocalServer;

            // Shares ServerHostname with the regular server field, so an edit in either field
            // changes what the other starts with next time.
            localServerInputField.text = UserSettings.Instance.ServerHostname.Value;
            localServerInputField.onValueChanged.AddListener(s =>
            {
                failedServerConnect.Value = false;
            });

            // Empty input clears the error and returns early; otherwise the host is validated
            // without a subdomain and then stored as the hostname.
            localServerInputField.onEndEdit.AddListener(s =>
            {
                if (string.IsNullOrEmpty(s))
                {
                    failedServerConnect.Value = false;
                    UserSettings.Instance.ServerCustomerSubdomain.Value = s ;
                    return;
                }
                
                TryValidateLocalServer(s);
                UserSettings.Instance.ServerHostname.Value = s;
            });

            //Email Setup
            var emailFieldError = HelperFunctions.OrSetting(emailBlank, emailInvalid);
            // The email field shows an error when either emailBlank or emailInvalid is true.
            strings[LoginMenuElementKeys.EmailErrorMessage] = emailErrorMessage;
            bools[LoginMenuElementKeys.EmailFieldError] = emailFieldError;

            emailInputField.text = UserSettings.Instance.LastValidUserEmail.Value;

            //Autofill for email
            autocompleteFuncs[LoginMenuElementKeys.EmailAutoFill] = AutoFillEmailGenerator;
            emailAutofillOptions = UserSettings.Instance.PreviousUserEmails
                .Translating(emails => emails.Split(',', System.StringSplitOptions.None)
                    .Where(s => !string.IsNullOrWhiteSpace(s))
                    .Select(s => s.Trim())
                    .ToList());

            // Any typing clears the blank flag and message, so an error stays visible only until
            // the user edits again.
            emailInputField.onValueChanged.AddListener(s =>
            {
                emailBlank.Value = false;
                emailErrorMessage.Value = "";
            });

            // Checked when editing ends: whitespace-only input sets the required message and the
            // blank flag, and a non-empty invalid address sets the format message.
            emailInputField.onEndEdit.AddListener(s =>
            {
                if (string.IsNullOrWhiteSpace(s))
                {
                    emailErrorMessage.Value = "Email is required";
                    emailBlank.Value = true;
                }
                else if (!HelperFunctions.IsValidEmail(s))
                {
                    emailErrorMessage.Value = !HelperFunctions.IsValidEmail(s) ? "Please enter your email in format: email@example.com" : "";
                }
            });

            //Password Setup;
            bools[LoginMenuElementKeys.PasswordFieldError] = passwordBlank;
            strings[LoginMenuElementKeys.PasswordErrorMessage] = passwordErrorMessage;

            // Focusing the password field clears both the server's login error and the field's own
            // message.
            passwordInputField.onSelect.AddListener(s => {
                errorMsg.Value = null;
                passwordErrorMessage.Value = "";
            });
  
            passwordInputField.onEndEdit.AddListener(s => {
                if (string.IsNullOrEmpty(s))
                    passwordErrorMessage.Value = "Password is required";
                // The blank flag follows the final text each time editing ends, so re-entering a
                // password clears it.
                passwordBlank.Value = string.IsNullOrEmpty(s);
            });

            // Submitting from the password field logs in with the current email and domain text
            // and the stored hostname, picking the pointer context from isVR.
            passwordInputField.onSubmit.AddListener(s => {
                var context = isVR ? Singletons.GetOneSpatialContext() : Singletons.DesktopScenePointerContext();
                ExecuteLogin(context, emailInputField.text, s, domainInputField.text, UserSettings.Instance.ServerHostname.Value);
            });

            // True while the password is blank or a login error is present.
            bools[LoginMenuElementKeys.PasswordErrorExists] = HelperFunctions.OrSetting(passwordBlank, errorMsg.Translating(e => e != null));

            //Okta setup
            strings[LoginMenuElementKeys.OktaCodeErrorMessage] = oktaCodeErrorMsg;
            // Read once here, so later device changes are not reflected.
            bools[LoginMenuElementKeys.OktaRequiresCode] = new Setting<bool>(DeviceInfo.Info.RequiresSpecialSsoCodeInput);
            bools[LoginMenuElementKeys.OktaCodeFailed] = oktaCodeErrorMsg.Translating(msg => !string.IsNullOrEmpty(msg));
            oktaInputField.onSubmit.AddListener(s => {
                OktaCodeLogin();
            });

            // Maps each allowed login method string to an element that configures its
            // LoginMenuSsoEntry when the UI builds it.
            NotifyListTranslator<string, LoginMenuSssOptionNew> res = new NotifyListTranslator<string, LoginMenuSssOptionNew>(
                Singletons.GlobalDataContainer().Get<SessionStateData>().AllowedLoginMethods,
                ssoOption => new LoginMenuSssOptionNew(ssoOption));

            elementLists[LoginMenuElementKeys.SsoOptions] = res.Result;

            // The SSO options list is visible only when at least one allowed method exists.
            bools[LoginMenuElementKeys.SsoOptionsVisible] = res.Result.CountSetting.Translating(c => c > 0);

            // Bind a destruction call for the list.
            res.DisposeOnDestroy(this);


            // Focus hints are fixed values computed from the stored settings at Awake time and do
            // not track later edits.
            bools[LoginMenuElementKeys.FocusDomain] = new Setting<bool>(string.IsNullOrEmpty(UserSettings.Instance.ServerCustomerSubdomain.Value));
            bools[LoginMenuElementKeys.FocusServer] = new Setting<bool>(string.IsNullOrEmpty(UserSettings.Instance.ServerHostname.Value));
            bools[LoginMenuElementKeys.FocusEmail] = new Setting<bool>(string.IsNullOrEmpty(UserSettings.Instance.LastValidUserEmail.Value));

            strings[LoginMenuElementKeys.ErrorMsg] = errorMsg;
            // True when an error message exists and the password is not blank, so a blank-password
            // error shows only the field error.
            bools[LoginMenuElementKeys.FailedLogin] = HelperFunctions.AndSetting(errorMsg.Translating(e => e != null), passwordBlank.Inverse(), null);

            bools[LoginMenuElementKeys.EmailLoginAllowed] = Singletons.GlobalDataContainer().Get<SessionStateData>().EmailLoginAllowed;
            bools[LoginMenuElementKeys.SsoLoginAllowed] = Singletons.GlobalDataContainer().Get<SessionStateData>().AllowedLoginMethods.CountSetting.Translating(c => c > 0);
            bools[LoginMenuElementKeys.OktaLoginAllowed] = Singletons.GlobalDataContainer().Get<SessionStateData>().OktaLoginAllowed;

            bools[LoginMenuElementKeys.LoginInProgress] = loginInProgress;

            textures[LoginMenuElementKeys.Loading] = AssetsAccessor.GetLoadingSpinner();

            // Whitelabelled builds lock the domain, and EditServer checks this flag before
            // enabling server editing.
            canEditDomain = !AppInfo.IsWhitelabelledBuild;
            bools[LoginMenuElementKeys.CanEditDomain] = new Setting<bool>(canEditDomain);

            bools[LoginMenuElementKeys.EditingServer] = editingServer;

            // The edit-server toggle appears only on dev or stage builds while the local-server
            // mode is off.
            bools[LoginMenuElementKeys.EditServerToggleVisible] = HelperFunctions.AndSetting(buildRestrictsLocalServerUse.Inverse(), isLocalServer.Inverse(), null);//show button to edit server on dev or stage builds while not using local server

            bools[LoginMenuElementKeys.EditingServerAndNotLocalServer] = HelperFunctions.AndSetting(editingServer, isLocalServer.Inverse(), null);

            // With no customer settings the interpolation of a null name yields "Login with "
            // followed by nothing.
            strings[LoginMenuElementKeys.SsoButtonText] = customerSettings.Translating(cs => $"Login with {cs?.saml2Config?.idp?.name}");

            // Counts of 0, 1 and 2 options give (false, false, true) for single, (true, false,
            // true) for open... see the next two bindings: 0 hides all, 1 sets OpenSsoOptionsExist
            // and SingleSsoOptionExist, 2 or more sets OpenSsoOptionsExist and
            // MultipleSsoOptionsExist.
            bools[LoginMenuElementKeys.OpenSsoOptionsExist] = ssoDropdownOptions.CountSetting.Translating(c => (c > 0));
            bools[LoginMenuElementKeys.MultipleSsoOptionsExist] = ssoDropdownOptions.CountSetting.Translating(c => (c > 1));
            bools[LoginMenuElementKeys.SingleSsoOptionExist] = ssoDropdownOptions.CountSetting.Translating(c => (c == 1));

            //Get our saml
            var csHook = customerSettings.Bind(CustomerSettingsOnChangedEvent);

            //Set our oidc
            var ssoValHook = currSsoValue.Bind(s => {
                // Finds the option whose Id matches the selection; with no match the label becomes
                // null.
                var option = ssoDropdownOptions.FirstOrDefault(option => option.Id == s);//the following is used to display the SSO provider name beside the dropdown button in the UI
                openSsoTextSetting.Value = option != null ? option.Name : null;
            });

            // Both hooks are released when this component is destroyed, so no callbacks reach it
            // afterwards.
            this.ExecOnDestroy(() => {
                csHook.Dispose();
                ssoValHook.Dispose();
            });

            //Bind our OIDC callbacks
            strings[LoginMenuElementKeys.OpenSsoText] = openSsoTextSetting;
            dropdownItemLists[LoginMenuElementKeys.SsoOption] = ssoDropdownOptions;
            dropdownValues[LoginMenuElementKeys.SsoOption] = currSsoValue;

            //Check connection in the background
            if (!string.IsNullOrEmpty(domainInputField.text))
            {
                // Repeats the end-of-edit validation for a domain restored from settings, so
                // customer settings and the SSO dropdown load without user input.
                TryValidateServer(domainInputField.text, serverInputField.text);
            }
        }

        /// <summary>
        /// Rebuilds the OIDC dropdown from the new settings: it always clears first, returns with
        /// an empty list when there are no providers, and otherwise adds one option per provider
        /// keyed by the provider key.
        /// </summary>
        private void CustomerSettingsOnChangedEvent(RestMetaCommunication.CustomerSettings newValue, RestMetaCommunication.CustomerSettings oldValue)
        {
            //Re-generate our dropdown items
            ssoDropdownOptions.Clear();

            if (newValue?.oidcConfig?.providers == null)
            {
                return;
            }

            var providers = newValue.oidcConfig.providers;

            if (providers.Count > 0)
            {
                foreach (var provider in providers)
                {
                    ssoDropdownOptions.Add(new DropdownOption(provider.Key, $"Login with {provider.Value.name}"));
                }

                //Force a configuration of the display text
                currSsoValue.Value = ssoDropdownOptions[0].Id;
                openSsoTextSetting.Value = ssoDropdownOptions[0].Name;
            }
        }

        /// <summary>
        /// Pointer handler for the code-entry button; same path as submitting the code field.
        /// </summary>
        public void OktaCodeEnter(VelletraPointerEvent cpe)
        {
            OktaCodeLogin();
        }

        public void SsoSignIn(VelletraPointerEvent cpe)
        {
            OpenOktaWeb();
        }

        /// <summary>
        /// Fetches the SSO address for the typed domain and the stored session file, then opens it
        /// in the browser.
        /// </summary>
        async void OpenOktaWeb()
        {
            SessionActions.OpenBrowserSSO(await RestCommunicationHelpers.UserCommunication.GetSsoUrlAsync(domainInputField.text, UserSettings.Instance.LoadSessionFromFile.Value));
        }

        /// <summary>
        /// Builds the OIDC sign-in address from the typed domain and server plus the selected
        /// provider Id.
        /// </summary>
        public void SignInWithOpenSso()
        {
            var domainText = domainInputField.text;
            var serverText = serverInputField.text;

            // Whitespace and then dots are trimmed from both ends, so " acme. " and ".host " join
            // as "acme.host".
            var em = domainText.Trim().Trim('.');
            var sv = serverText.Trim().Trim('.');

            var domainPlusServer = em + "." + sv;

            SessionActions.OpenBrowserSSO($"https://{domainPlusServer}/sso/oidc?provider={currSsoValue.Value}&client=native");
        }

        /// <summary>
        /// Uses the pointer event's context, which the MFA dialogs are created in.
        /// </summary>
        public void SignIn(VelletraPointerEvent cpe)
        {
            ExecuteLogin(cpe.Context, emailInputField.text, passwordInputField.text, domainInputField.text, UserSettings.Instance.ServerHostname.Value);
        }

        public void ForgotPassword(VelletraPointerEvent cpe)
        {
            // Phone and undefined device types open a fixed external page; other devices open the
            // user portal's forgot page.
            if (Info.DeviceType == ClientDeviceTypeEnum.Phone ||
                Info.DeviceType == ClientDeviceTypeEnum.Undefined)
            {
                SessionActions.OpenUrl("https://auth.partner.example/password/forgot");
            }
            else
            {
                SessionActions.OpenUrl(UserSettings.Instance.UserPortalServerEndpointRoot + "/forgot");
            }
        }

        public void ContactAdmin(VelletraPointerEvent cpe)
        {
            SessionActions.OpenUrl(UserSettings.Instance.UserPortalServerEndpointRoot + "/contact/");
        }

        public void EditServer(VelletraPointerEvent cpe)
        {
            // No effect on whitelabelled builds, where the domain is locked.
            if (canEditDomain)
            {
                editingServer.Value = true;
            }
        }

        public void BackToMethodPicker(VelletraPointerEvent cpe)
        {
            viewingMethodPicker.Value = true;
        }

        public void LocalServer(VelletraPointerEvent cpe)
        {
            isLocalServer.Value = true;
        }

        public void UrlServer(VelletraPointerEvent cpe)
        {
            isLocalServer.Value = false;
        }

        /// <summary>
        /// Each ranked email becomes an option whose value and label are the same string.
        /// </summary>
        private List<AutocompleteOption> AutoFillEmailGenerator(string s)
        {
            List<AutocompleteOption> res = new List<AutocompleteOption>();
            foreach (var user in RankAutofillStrings(s))
            {
                res.Add(new AutocompleteOption(user, user));
            }
            return res;
        }

        /// <summary>
        /// Clears any previous code error before posting, so a retry starts without the old
        /// message; success stores the token and leaves the login menu.
        /// </summary>
        private async void OktaCodeLogin()
        {
            var code = oktaInputField.text;
            oktaCodeErrorMsg.Value = null;
            try
            {
                var result = await RestCommunicationHelpers.UserCommunication.PostSsoTokenAccountLoginAsync(code);
                UserSettings.Instance.Token.Value = result.token;
                Singletons.SessionSelectionController().SetInSelectionMenu();
            }
            catch (ErrorInfo error)
            {
                // Any ErrorInfo from the code request shows the same fixed message.
                oktaCodeErrorMsg.Value = "Invalid SSO Code";
            }
        }

        /// <summary>
        /// Checks the domain and server pair; when valid it also loads customer settings, and when
        /// invalid or on any exception it marks the connection failed and sets customer settings to
        /// null, which empties the SSO dropdown.
        /// </summary>
        private async void TryValidateServer(string domain, string server)
        {
            try
            {
                var endpoint = RestApiEndpoint.FromUserInterfacePair(domain, server);
                var isValid = await RestCommunicationHelpers.GetServerIsValid(endpoint);

                failedServerConnect.Value = !isValid;
                
                if (isValid)
                {
                    customerSettings.Value = await RestCommunicationHelpers.GetCustomerSettings();

                }
                else
                {
                    customerSettings.Value = null;
                }
            }
            catch (System.Exception e)
            {
                failedServerConnect.Value = true;
                customerSettings.Value = null;

            }
        }

        /// <summary>
        /// Checks a bare hostname; unlike TryValidateServer it loads no customer settings.
        /// </summary>
        private async void TryValidateLocalServer(string localServer)
        {
            try
            {
                var endpoint = RestApiEndpoint.ParseFromHostname(localServer);
                var isValid = await RestCommunicationHelpers.GetServerIsValid(endpoint);

                failedServerConnect.Value = !isValid;

            }
            catch (System.Exception e)
            {
                failedServerConnect.Value = true;
            }
        }

        public void UpdateDomain(string d)
        {
            // Local-server builds write into the local server field; other builds write into the
            // domain field.
            if (AppInfo.localServerBuild)
                localServerInputField.text = d;
            else
                domainInputField.text = d;
        }


        /// <summary>
        /// Sends an email and password login, then routes the result to success, an MFA dialog or
        /// an error message.
        /// </summary>
        private async void ExecuteLogin(IContextAccessor context, string email, string password, string domain, string server)
        {
            // Returns silently while the server check has failed or another login is in flight.
            if (failedServerConnect.Value || loginInProgress.Value) { return; }
            
            // Local-server builds use the server alone; otherwise domain "acme" and server "host"
            // give "acme.host".
            string domainPlusServer = AppInfo.localServerBuild ? server : domain + "." + server;
            
            // A stored link for a different host clears the saved room information before logging
            // in.
            if (!System.String.Equals(UserSettings.Instance.LinkHostname.Value, domainPlusServer))
            {
                Debug.LogWarning($"Unsetting Room Open Info because stored link '{UserSettings.Instance.LinkHostname.Value}' != '{domainPlusServer}'");
                UserSettings.Instance.LoadSessionFromFile.Value = null; //Clear our room open information.  Users can't use a file saved
                    //   from one server and load a room URL to there.
            }
            
            errorMsg.Value = null;
            // Domain and server are stored before the credential check, so even an attempt with
            // blank credentials saves them.
            UserSettings.Instance.ServerCustomerSubdomain.Value = domain;
            UserSettings.Instance.ServerHostname.Value = server;
            
            // Blank email or empty password ends here without a request and without setting
            // loginInProgress.
            if (System.String.IsNullOrWhiteSpace(email) || string.IsNullOrEmpty(password))
            {
                return;
            }
            
            loginInProgress.Value = true;

            try
            {
                var r = await RestCommunicationHelpers.UserCommunication.PostLocalAccountLoginAsync(new RestUserCommunication.LoginRequest()
                {
                    email = email,
                    password = password
                });

                LoginSuccess(email, r);
            }
            catch (ErrorInfo error)
            {
                // A 401 with code TokenRequired opens the MFA token dialog, which calls
                // LoginSuccess or LoginFailure itself.
                if (error.status == 401 && error.code == "TokenRequired")
                {
                    DialogHelper.Create.MfaToken(context, "MfaToken",
                        email, password, error.additionalData,
                        (t) =>
                        {
                            // login success
                            LoginSuccess(email, t);
                        }, LoginFailure);
                }
                else if (error.status == 403 && error.code == "MfaSetupRequired")
                {
                    // A 403 with code MfaSetupRequired opens the setup dialog and sets no error
                    // message.
                    DialogHelper.Create.MfaSetup(context, "MfaSetup", error.additionalData);
                }
                else
                {
                    LoginFailure(error);
                }
            }
            catch (RestUserCommunication.VelletraAuthMfaTokenRequiredException mtre)
            {
                // The same token dialog as the 401 branch, fed from the exception's MFA method
                // instead of the error's extra data.
                DialogHelper.Create.MfaToken(context, "MfaToken",
                    email, password, mtre.MfaMethod,
                    (t) =>
                    {
                        // login success
                        LoginSuccess(email, t);
                    }, LoginFailure);
            }
            catch (RestUserCommunication.VelletraAuthMfaSetupRequiredException mser)
            {
                DialogHelper.Create.MfaSetup(context, "MfaSetup", mser.ExtraInfo);
            }
            finally
            {
                // The dialogs are not awaited, so the in-progress flag clears as soon as a dialog
                // is created.
                loginInProgress.Value = false;
            }
        }
    
        /// <summary>
        /// Clears the password, records the email as last used and in the autofill list, stores the
        /// token in both token settings, then switches to session selection.
        /// </summary>
        private void LoginSuccess(string emailUsed, TokenResult token)
        {
            passwordInputField.text = "";
            UserSettings.Instance.LastValidUserEmail.Value = emailUsed;
            SaveEmailToAutofillList(emailUsed);
            UserSettings.Instance.Token.Value = token.token;
            UserSettings.Instance.SavedToken.Value = token.token;

            Singletons.SessionSelectionController().SetInSelectionMenu();
        }

        /// <summary>
        /// Clearing passwordBlank while setting errorMsg makes FailedLogin true, since it needs an
        /// error and a non-blank password.
        /// </summary>
        private void LoginFailure(ErrorInfo error)
        {
            passwordInputField.text = "";
            errorMsg.Value = error.message;
            passwordBlank.Value = false;
            DebugOutput.Info($"Error connecting to {UserSettings.Instance.ServerHostname.Value}: {error.message} Code = {error.code}");
        }

        private void SaveEmailToAutofillList(string email)
        {
            if (!emailAutofillOptions.Value.Contains(email))
            {
                UserSettings.Instance.PreviousUserEmails.Value = UserSettings.Instance.PreviousUserEmails.Value + "," + email;
            }
        }

        /// <summary>
        /// Keeps emails with a positive rank, highest first, and returns at most five; ties keep
        /// their stored order because LINQ ordering is stable.
        /// </summary>
        private List<string> RankAutofillStrings(string inputText)
        {
            var options = from u in emailAutofillOptions.Value select new { User = u, Rank = RankUser(u, inputText) };
            return (from r in options where r.Rank > 0 orderby r.Rank descending select r.User).Take(5).ToList();
        }

        /// <summary>
        /// Empty input ranks every email 1, so all are offered; otherwise a case-insensitive prefix
        /// scores 10 and any other email 0.
        /// </summary>
        private static int RankUser(string user, string inputString)
        {
            if (string.IsNullOrEmpty(inputString))
            {
                return 1;
            }

            inputString = inputString.ToLowerInvariant();

            int res = 0;
            
            // 10pts for the username starting with the search string
            if (user.ToLowerInvariant().StartsWith(inputString)) res += 10;

            // no suggestion for an exact match
            if (user.Equals(inputString)) res = 0;

            return res;
        }

        public void OpenSignUp()
        {
            // Opens a fixed sign-up page directly through Unity rather than through
            // SessionActions.
            Application.OpenURL("https://www.partner.example/collectibles/en/sign-up");
        }

        /// <summary>
        /// Carries one allowed login method string and passes it to the LoginMenuSsoEntry on the
        /// element once the UI has built it.
        /// </summary>
        private class LoginMenuSssOptionNew : IVelletraElement
        {
            private readonly string ssoOption;

            public LoginMenuSssOptionNew(string ssoOption)
            {
                this.ssoOption = ssoOption;
            }
            public void ElementBuilt(GameObject element)
            {
                element.GetComponent<LoginMenuSsoEntry>().Setup(ssoOption);
            }
        }
    }
}
