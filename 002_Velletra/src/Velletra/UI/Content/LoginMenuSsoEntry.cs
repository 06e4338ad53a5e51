/*
 * Shows one single sign-on option as "Sign In With" plus its name with the first letter
 * capitalised (e.g. "abc" → "Sign In With Abc"), and opens the matching oauth route on the user
 * domain in a browser.
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector;

namespace Velletra.UI.Content
{
    public class LoginMenuSsoEntry : MenuBindingsAttachment
    {
        private string ssoOption;

        public void Setup(string ssoOption)
        {
            this.ssoOption = ssoOption;

            strings["SsoOptionName"] = new Setting<string>("Sign In With " + ssoOption.Substring(0, 1).ToUpper() + ssoOption.Substring(1, ssoOption.Length - 1));
        }

        public void SsoSignIn()
        {
            // The raw, uncapitalised option string forms the final path segment.
            SessionActions.OpenBrowserSSO("https://" + UserSettings.Instance.ApiEndpoint.ToUserDomainString() + "/oauth/" + ssoOption);
        }
    }
}
