/*
 * Drives the switcher panel for choosing a server or entering a join code. Each input field writes
 * its text back to UserSettings when editing ends and clears its error flags while typing. Awake
 * also probes the configured server's metadata to set HasServer. Submitting a URL or a code checks
 * it through the REST helpers. On success it calls the callback given to Setup, passing false with
 * the server string or true with the code. On failure it raises an error flag for the UI. Until
 * Setup has run, a success is not passed on.
 */
using System;
using System.Threading.Tasks;
using ZalmeRio.Scripts.Misc;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.RestApi;
using Velletra.EngineConnector;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class LoginMenuDevServerSwitcherBindings : MenuBindingsAttachment
    {
        [SerializeField] private VelletraInputField domainInputField;
        [SerializeField] private VelletraInputField serverInputField;
        [SerializeField] private VelletraInputField localServerInputField;
        [SerializeField] private VelletraInputField codeInputField;

        /// <summary>
        /// Starts true so that no server warning shows before the Awake probe finishes;
        /// TestServerValid then sets the real result.
        /// </summary>
        private readonly ISetting<bool> hasServer = new Setting<bool>(true);
        private readonly ISetting<bool> urlError = new Setting<bool>(false);
        private readonly ISetting<bool> codeError = new Setting<bool>(false);
        private readonly ISetting<bool> codeBlank = new Setting<bool>(false);

        /// <summary>
        /// Arguments are (isGuestCode, value): true with a validated join code, false with the
        /// domain or local URL that passed validation.
        /// </summary>
        private Action<bool, string> devViewSelected;

        public void Setup(Action<bool, string> devViewSelected) 
        { this.devViewSelected = devViewSelected; }

        private Setting<bool> editingServer;
        private LoginMenuControllerBindings loginController;

        private void Awake()
        {
            var localModeLogin = UserSettings.Instance.LocalModeLogin;
            editingServer = new Setting<bool>(false);
            bools["EditingServer"] = editingServer;
            // Both values are fixed from the build flags at Awake.
            bools["CanEditServer"] = new Setting<bool>(AppInfo.DevOrStageBuild);
            bools["HasServer"] = hasServer;
            bools["IsLocalServer"] = localModeLogin;
            bools["LocalServer"] = new Setting<bool>(AppInfo.localServerBuild);
            bools["CodeError"] = codeError;
            bools["CodeBlank"] = codeBlank;
            bools["DomainError"] = urlError;
            strings["ServerText"] = UserSettings.Instance.ServerHostname;
            // The header text is picked from LocalModeLogin's value during Awake.
            strings["ServerHeaderText"] = new Setting<string>(localModeLogin.Value ? "Velletra URL" : "Server IP Address or URL");

            domainInputField.text = UserSettings.Instance.ServerCustomerSubdomain.Value;

            // Any typing clears the URL error; only a later failed submit raises it again.
            domainInputField.onValueChanged.AddListener(s => urlError.Value = false);

            domainInputField.onEndEdit.AddListener(s =>
            {
                UserSettings.Instance.ServerCustomerSubdomain.Value = s;

                // Clears the error on an emptied domain, but stores the empty value in settings
                // first.
                if (string.IsNullOrEmpty(s))
                    urlError.Value = false;
            });

            serverInputField.text = UserSettings.Instance.ServerHostname.Value;

            serverInputField.onValueChanged.AddListener(s => urlError.Value = false);

            serverInputField.onEndEdit.AddListener(s =>
            {
                UserSettings.Instance.ServerHostname.Value = s;
            });

            // Both the remote and local server fields start from, and write back to, the same
            // ServerHostname setting.
            localServerInputField.text = UserSettings.Instance.ServerHostname.Value;

            localServerInputField.onValueChanged.AddListener(s => urlError.Value = false);

            localServerInputField.onEndEdit.AddListener(s =>
            {
                UserSettings.Instance.ServerHostname.Value = s;
            });

            codeInputField.onValueChanged.AddListener(s =>
            {
                codeBlank.Value = false;
                codeError.Value = false;
            });

            // The returned task is not awaited; AttemptCodeConnect catches its own exceptions and
            // reports them through codeError.
            codeInputField.onSubmit.AddListener(s => AttemptCodeConnect(s));

            // The probe picks the endpoint form from LocalModeLogin, while SubmitUrl picks it from
            // the localServerBuild flag.
            if (UserSettings.Instance.LocalModeLogin.Value)
                TestServerValid(RestApiEndpoint.ParseFromHostname(localServerInputField.text));
            else
                TestServerValid(RestApiEndpoint.FromUserInterfacePair(domainInputField.text, serverInputField.text));
        }

        public void SubmitUrl()
        {
            if (AppInfo.localServerBuild)
                AttemptLocalUrlConnect(localServerInputField.text);
            else
                AttemptUrlConnect(domainInputField.text, serverInputField.text);
        }

        public void SubmitCode()
        { AttemptCodeConnect(codeInputField.text); }

        /// <summary>
        /// Any exception from the metadata request counts as no server; a completed request counts
        /// as a server.
        /// </summary>
        private async Task TestServerValid(RestApiEndpoint endpoint)
        {
            try
            {
                await new RestMetaCommunication(endpoint, Singletons.DeviceInitManager().Device.NetworkImplementation).GetServerMetadataGlobalAsync();

                hasServer.Value = true;
            }
            catch
            {
                hasServer.Value = false;
            }
        }

        /// <summary>
        /// A blank code sets codeBlank without any network call; a rejected code and a thrown
        /// exception both end in codeError.
        /// </summary>
        private async Task AttemptCodeConnect(string code)
        {
            if (string.IsNullOrEmpty(code))
            {
                codeBlank.Value = true;
                return;
            }

            codeBlank.Value = false;

            try
            {
                var valid = await RestCommunicationHelpers.ValidateRoomJoinCode(code);

                if (valid)
                    devViewSelected?.Invoke(true, code);
                else
                    codeError.Value = true;
            }
            catch (Exception)
            {
                codeError.Value = true;
            }
        }

        private async void AttemptLocalUrlConnect(string localUrl)
        {
            // On success the full local URL is passed on as the callback's string.
            var valid = await RestCommunicationHelpers.GetServerIsValid(RestApiEndpoint.ParseFromHostname(localUrl));

            if (valid)
                devViewSelected?.Invoke(false, localUrl);

            urlError.Value = !valid;
        }

        private async void AttemptUrlConnect(string domain, string server)
        {
            // The endpoint is built from both fields, but only the domain is passed to the
            // callback.
            var valid = await RestCommunicationHelpers.GetServerIsValid(RestApiEndpoint.FromUserInterfacePair(domain, server));

            if (valid)
                devViewSelected?.Invoke(false, domain);

            // The error flag mirrors the outcome, so a success also clears an earlier error.
            urlError.Value = !valid;
        }
    }
}
