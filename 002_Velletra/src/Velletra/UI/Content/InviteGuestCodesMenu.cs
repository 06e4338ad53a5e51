/*
 * Creates and shows a guest join code for one room and role. Setup binds the header, role, link,
 * code and expiry texts, then starts DoMakeJoinKey without awaiting it. When the request returns,
 * writing the three settings updates the bound texts; until then, or if it fails, they keep their
 * initial values and the copy buttons copy those. InviteGuestCreators reopens the invite menu for
 * the same room, and Done closes every popup.
 */
using System;
using System.Threading.Tasks;
using ZalmeRio.Scripts.Misc;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using Velletra.EngineConnector;

namespace Velletra.UI.Content
{
    public class InviteGuestCodesMenu : MenuBindingsAttachment
    {
        private readonly Setting<string> guestCode = new Setting<string>();
        private readonly Setting<string> guestLink = new Setting<string>();
        private readonly Setting<string> codeExpiration = new Setting<string>();

        private IContextAccessor context;
        private INotifyDataRoom roomData;
        private InviteGuestsMenu.RoleData roleData;

        public void Setup(IContextAccessor context, INotifyDataRoom roomData, InviteGuestsMenu.RoleData roleData)
        {
            this.context = context;
            this.roomData = roomData;
            this.roleData = roleData;
        
            // The header is derived from the room name setting, so it follows later renames.
            strings["PrimaryHeader"] = roomData.Name.Translating(n => $"Invite Guests: \"{n}\"");
            strings["ExpireText"] = codeExpiration;
            // The role label is built once from roleData and does not follow later changes.
            strings["RoleText"] = new Setting<string>("Space Role: " + roleData.Name);
            strings["GuestLinkText"] = guestLink.Translating(s => s);
            strings["GuestCodeText"] = guestCode.Translating(s => s);

            // The task is discarded because DoMakeJoinKey catches and logs its own exceptions.
            _ = DoMakeJoinKey(roomData.Id);
        }

        public void InviteGuestCreators(VelletraPointerEvent cpe)
        {
            // The new popup is set up with the caller's context and this menu's room once it has
            // been created.
            cpe.Context.Get<IPopupPlacer>()
                .CreatePopup(
                    Singletons.UiPrefabLookup().GetUiPrefabByName("Invite Guests Menu"), false, true,
                    go => { go.GetComponentInChildren<InviteGuestsMenu>().Setup(cpe.Context, roomData); }
                );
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
            // Combines room name, link, code and expiry text into one tab-indented block for a
            // single clipboard copy.
            HelperFunctions.CopyTextToClipboard(roomData.Name.Value + " Guest Codes:\n\n\tGuest Link: " + guestLink.Value + "\n\n\tGuest Code: " + guestCode.Value + "\n\n\t" + codeExpiration.Value);
        }

        public void Done(VelletraPointerEvent cpe)
        {
            cpe.Context.Get<IPopupPlacer>().CloseAllPopups();
        }

        private async Task DoMakeJoinKey(string roomId)
        {
            try
            {
                // Requests a code for this room that carries only the selected role's Id.
                var resp = await RestCommunicationHelpers.MakeRoomJoinCode(roomId, new[] { roleData.Id });

                // Put In Fields
                guestCode.Value = HelperFunctions.HyphenateJoinCode(resp.id);
                // The link is built from the already hyphenated code, so link and code text match.
                guestLink.Value = UserSettings.Instance.UserPortalServerEndpointRoot + "/join/" +
                                  guestCode.Value;
                // The date and the time are both formatted from expiresAt converted to local time.
                codeExpiration.Value =
                    $"Expires: {resp.expiresAt.ToLocalTime():MMMM dd, yyyy} at {resp.expiresAt.ToLocalTime():h:mm tt}";
            }
            catch (Exception e)
            {
                // On failure, the fields keep their previous values and only a log entry is
                // written.
                DebugOutput.Error("Failed to create join key: " + e);
            }
        }
    }
}
