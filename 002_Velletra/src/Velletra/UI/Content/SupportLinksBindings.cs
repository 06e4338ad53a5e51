using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;

namespace Velletra.UI.Content
{
	public class SupportLinksBindings : MenuBindingsAttachment
	{
		void Awake()
		{
			// Region follows the server metadata and shows empty text while there is no metadata.
			strings["Region"] = Singletons.NotifyController().Notify.ServerMetadata.Translating(sm => sm?.Region ?? "");
			strings["VersionNumber"] = new Setting<string>("Version 2025.1.22");  
			// Subdomain and hostname are joined with a dot: subdomain "a" and hostname "b.c" give
			// "a.b.c".
			strings["Server"] = new Setting<string>($"{UserSettings.Instance.ServerCustomerSubdomain}.{UserSettings.Instance.ServerHostname}");
			strings["Copyright"] = new Setting<string>($"©2024 Brightpath™");

			strings["SupportEmail"] = new Setting<string>($"support@brightpath.example");
			strings["SafetyEmail"] = new Setting<string>($"support@brightpath.example");
		}

		public void OpenPrivacyPolicy()
		{
			SessionActions.OpenUrl($@"https://www.brightpath.example/app-privacy-policy");
		}

		public void OpenTermsOfService()
		{
			SessionActions.OpenUrl($@"https://www.brightpath.example/terms-conditions");
		}

		public void OpenUsersGuide()
		{
			// The users guide path is appended to the portal endpoint root.
			SessionActions.OpenUrl(UserSettings.Instance.UserPortalServerEndpointRoot + @"/usersguide");
		}

		public void OpenEmailSupport()
		{
			SessionActions.OpenUrl(@"mailto:support@brightpath.example");
		}

		public void OpenEmailSafety()
		{
			SessionActions.OpenUrl(@"mailto:support@brightpath.example");
		}

		public void OpenArTracker()
		{
			// A null portal root opens an empty string instead of passing null.
			SessionActions.OpenUrl(UserSettings.Instance.UserPortalServerEndpointRoot ?? "");
		}

		public void OpenServer()
		{
			// Opens the same address as the Server text, with an https prefix.
			SessionActions.OpenUrl($@"https://{UserSettings.Instance.ServerCustomerSubdomain}.{UserSettings.Instance.ServerHostname}");
		}
	}
}
