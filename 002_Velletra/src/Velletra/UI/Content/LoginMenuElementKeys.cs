/*
 * String keys shared by the login menu's bindings and its view. Each constant's value is spelled
 * exactly like its name.
 */
namespace Velletra.UI.Content
{
    /// <summary>
    /// Names of the login menu's bound elements: the keys of the bindings' bool, string and list
    /// dictionaries, matched by name in the login menu view.
    /// </summary>
    public static class LoginMenuElementKeys
    {
        /// <summary>
        /// The view matches these strings, so changing a value needs the same change in the view.
        /// </summary>
        public const string CanEditDomain = "CanEditDomain";
        public const string DomainError = "DomainError";
        public const string DomainErrorMessage = "DomainErrorMessage";
        public const string EditServerToggleVisible = "EditServerToggleVisible";
        public const string EditingServer = "EditingServer";
        /// <summary>
        /// One flag for a combined condition, so the view tests a single key.
        /// </summary>
        public const string EditingServerAndNotLocalServer = "EditingServerAndNotLocalServer";
        public const string EmailAutoFill = "EmailAutoFill";
        public const string EmailErrorMessage = "EmailErrorMessage";
        public const string EmailFieldError = "EmailFieldError";
        public const string EmailLoginAllowed = "EmailLoginAllowed";
        public const string ErrorMsg = "ErrorMsg";
        public const string FailedLogin = "FailedLogin";
        /// <summary>
        /// The Focus keys name which input field gets focus.
        /// </summary>
        public const string FocusDomain = "FocusDomain";
        public const string FocusEmail = "FocusEmail";
        public const string FocusServer = "FocusServer";
        public const string IsLocalServer = "IsLocalServer";
        public const string Loading = "Loading";
        public const string LoginInProgress = "LoginInProgress";
        public const string MultipleSsoOptionsExist = "MultipleSsoOptionsExist";
        public const string OktaCodeErrorMessage = "OktaCodeErrorMessage";
        public const string OktaCodeFailed = "OktaCodeFailed";
        public const string OktaLoginAllowed = "OktaLoginAllowed";
        public const string OktaRequiresCode = "OktaRequiresCode";
        public const string OpenSsoOptionsExist = "OpenSsoOptionsExist";
        public const string OpenSsoText = "OpenSsoText";
        public const string PasswordErrorExists = "PasswordErrorExists";
        public const string PasswordErrorMessage = "PasswordErrorMessage";
        public const string PasswordFieldError = "PasswordFieldError";
        public const string Server = "Server";
        /// <summary>
        /// Kept as spelled, since matching is by exact string.
        /// </summary>
        public const string SingleSsoOptionExist = "SingleSsoOptionExist";
        public const string SsoButtonText = "SsoButtonText";
        public const string SsoLoginAllowed = "SsoLoginAllowed";
        public const string SsoOption = "SsoOption";
        public const string SsoOptions = "SsoOptions";
        /// <summary>
        /// Like every key here, it must stay identical on the bindings side and the view side.
        /// </summary>
        public const string SsoOptionsVisible = "SsoOptionsVisible";
    }
}
