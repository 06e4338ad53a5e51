/*
 * Binds a version-check screen to the shared session state: whether the client must update,
 * whether a download link exists, and the text naming the required minimum version. One handler
 * opens the download link and quits the app. The other clears both stored tokens and the server
 * hostname.
 */
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.LiveJournal;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class ForceUpdateMenuBindings : MenuBindingsAttachment
    {
        void Awake()
        {
            bools["ForceUpdate"] = Singletons.GlobalDataContainer().Get<SessionStateData>().InvalidVersionNumber;
            // Follows the live link value and is true only for a non-empty string.
            bools["ShowLink"] = Singletons.GlobalDataContainer().Get<SessionStateData>().LinkToCurrVersion.Translating(l => !string.IsNullOrEmpty(l));

            // Fixed once in Awake; the change-server option shows only in dev, stage or
            // local-server builds.
            bools["ShowChangeServer"] = new Setting<bool>(AppInfo.DevOrStageBuild || AppInfo.localServerBuild);

            strings["InvalidVersionString"] = Singletons.GlobalDataContainer().Get<SessionStateData>().MinimumVersionNumber.Translating(v => $"The minimum required client version is {v}. Your version is 2025.1.22. Please download and install the latest version!");
        }

        public void DownloadNewAppVersion(VelletraPointerEvent cpe)
        {
            SessionActions.OpenUrl(Singletons.GlobalDataContainer().Get<SessionStateData>().LinkToCurrVersion.Value);
            Application.Quit();
        }

        public void ResetServer(VelletraPointerEvent cpe)
        {
            UserSettings.Instance.Token.Value = null;
            UserSettings.Instance.SavedToken.Value = null;
            UserSettings.Instance.ServerHostname.Value = "";
        }
    }
}
