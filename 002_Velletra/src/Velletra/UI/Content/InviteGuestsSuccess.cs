/*
 * Shows the result of a successful invite. Setup starts creating a room join code without awaiting
 * it. When the request returns, the code, a join link and an expiry line are stored in settings
 * that the Copy methods read.
 */
using System;
using ZalmeRio.Scripts.Misc;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.EngineConnector;
using System.Threading.Tasks;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class InviteGuestsSuccess : MenuBindingsAttachment
    {
        private readonly Setting<string> guestCode = new Setting<string>();
        private readonly Setting<string> guestLink = new Setting<string>();
        private readonly Setting<string> codeExpiration = new Setting<string>();

        private INotifyDataRoom roomData;

        public void Setup(INotifyDataRoom roomData)
        {
            this.roomData = roomData;

            // This call is not awaited, so Setup returns before the code exists, and copying
            // before then uses whatever the settings hold.
            DoMakeJoinKey(roomData.Id);
        }

        public void Close(VelletraPointerEvent cpe)
        {
            cpe.Context.Get<IPopupPlacer>().CloseAllPopups();
        }

        public void CopyGuestLink()
        {
            HelperFunctions.CopyTextToClipboard(guestLink.Value);
        }

        public void CopyGuestCode()
        {
            HelperFunctions.CopyTextToClipboard(guestCode.Value);
        }

        public void CopyGuestInfoAll()
        {
            // The room name, link, code and expiry line are joined into one tab-indented block,
            // separated by blank lines.
            HelperFunctions.CopyTextToClipboard($"{roomData.Name.Value} Guest Codes:\n\n" +
                                                $"\tGuest Link: {guestLink.Value}\n\n" +
                                                $"\tGuest Code: {guestCode.Value}\n\n" +
                                                $"\t{codeExpiration.Value}");
        }

        private async Task DoMakeJoinKey(string roomId)
        {
            try
            {
                var codeData = await RestCommunicationHelpers.MakeRoomJoinCode(roomId, null);

                guestCode.Value = HelperFunctions.HyphenateJoinCode(codeData.id);
                // The link is built from the hyphenated code, so the link and the displayed code
                // match.
                guestLink.Value =
                    $"{UserSettings.Instance.UserPortalServerEndpointRoot}/join/{guestCode.Value}";
                // Both the date and the time are formatted from expiresAt converted to local.
                codeExpiration.Value = $"Expires: {codeData.expiresAt.ToLocalTime():MMMM dd, yyyy} at {codeData.expiresAt.ToLocalTime():h:mm tt}";
            }
            catch (Exception e)
            {
                // On failure the error is only logged, and the three settings are left unchanged.
                DebugOutput.Error($"Failed to create join key: {e}");
            }
        }
    }
}
