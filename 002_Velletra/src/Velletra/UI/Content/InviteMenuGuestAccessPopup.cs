/*
 * Requests a guest join code for a room and shows the code, a join link and a web-only link, with
 * the code's expiry. Setup binds the display settings and starts the request without awaiting it.
 * The texts stay empty until the request finishes, and stay empty if it fails, because the error
 * is only logged. The three main copy buttons each raise a "copied" flag, which a delayed check
 * clears unless the same button was pressed again.
 */
using System;
using System.Threading.Tasks;
using ZalmeRio.Scripts.Misc;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.EngineConnector;

namespace Velletra.UI.Content
{
    public class InviteMenuGuestAccessPopup : MenuBindingsAttachment
    {
        private readonly ISetting<string> keyText = new Setting<string>();
        private readonly ISetting<string> linkText = new Setting<string>();
        private readonly ISetting<string> webOnlyLinkText = new Setting<string>();
        private readonly ISetting<string> codeExpirationString = new Setting<string>();
        private readonly ISetting<bool> linkCopied = new Setting<bool>(false);
        private readonly ISetting<bool> codeCopied = new Setting<bool>(false);
        private readonly ISetting<bool> bothCopied = new Setting<bool>(false);
        
        private string displayJoinKey;
        private string displayLink;
        
        private string joinKey;
        private string joinLink;
        private string webOnlyLink;

        private string keyExpiration;

        /// <summary>
        /// Each copy increments its own counter, and the delayed reset compares it with the value
        /// captured at click time.
        /// </summary>
        private int linkCopyCount;
        private int codeCopyCount;
        private int bothCopyCount;

        private string roomName;

        
        public void Setup(string roomName, string roomId)
        {
            this.roomName = roomName;
            // Identity translations expose the private settings to the bindings without handing
            // out the writable settings themselves.
            bools["KeyCopied"] = codeCopied.Translating(b => b);
            bools["LinkCopied"] = linkCopied.Translating(b => b);
            bools["BothCopied"] = bothCopied.Translating(b => b);
            
            strings["Header"] = new Setting<string>("Guest Codes to " + roomName);
            
            strings["KeyText"] = keyText.Translating(s => s);
            strings["LinkText"] = linkText.Translating(s => s);
            strings["WebOnlyLinkText"] = webOnlyLinkText.Translating(s => s);
            strings["KeyExpirationText"] = codeExpirationString.Translating(s => s);
            
            DoMakeJoinKey(roomId);
        }

        public void CopyLinkAndKey(VelletraPointerEvent pointerEvent)
        {
            // Before DoMakeJoinKey finishes, joinLink, joinKey and keyExpiration are null, and
            // interpolation inserts them as empty text.
            HelperFunctions.CopyTextToClipboard($"{roomName} Guest Codes:\n\n\tGuest Link: {joinLink}\n\n\tGuest Code: {joinKey}\n\n\t{keyExpiration}");
            bothCopied.Value = true;
            
            bothCopyCount++;
            // With clicks at counts 1 and then 2, the first reset sees 2 ≠ 1 and leaves the flag
            // on. Only the reset from the last click clears it, after a delay of 5.
            var currCopyCount = bothCopyCount;
            Singletons.Scheduler().ExecInMainThreadAfterDelay(5, () =>
            {
                if (bothCopyCount == currCopyCount)
                {
                    bothCopied.Value = false;
                }
            });
        }

        public void CopyLink(VelletraPointerEvent pointerEvent)
        {
            HelperFunctions.CopyTextToClipboard(joinLink);
            linkCopied.Value = true;
            
            linkCopyCount++;
            var currCopyCount = linkCopyCount;
            Singletons.Scheduler().ExecInMainThreadAfterDelay(5, () =>
            {
                if (linkCopyCount == currCopyCount)
                {
                    linkCopied.Value = false;
                }
            });
        }
        
        public void CopyKey(VelletraPointerEvent pointerEvent)
        {
            HelperFunctions.CopyTextToClipboard(joinKey);
            codeCopied.Value = true;
            
            codeCopyCount++;
            var currCopyCount = codeCopyCount;
            Singletons.Scheduler().ExecInMainThreadAfterDelay(5, () =>
            {
                if (codeCopyCount == currCopyCount)
                {
                    codeCopied.Value = false;
                }
            });
        }

        public void CopyWebOnlyLink(VelletraPointerEvent pointerEvent)
        {
            // Unlike the other copy buttons, this one has no copied flag or timer.
            HelperFunctions.CopyTextToClipboard(webOnlyLink);
        }
        
        private async Task DoMakeJoinKey(string roomId)
        {
            try
            {
                var res = await RestCommunicationHelpers.MakeRoomJoinCode(roomId);
                // The hyphenated code is used for display, for copying and in both link paths.
                joinKey = HelperFunctions.HyphenateJoinCode(res.id);
                // Both links share the user portal root and differ only in their path.
                joinLink = UserSettings.Instance.UserPortalServerEndpointRoot + "/join/" + joinKey;
                webOnlyLink = UserSettings.Instance.UserPortalServerEndpointRoot + "/join-presentation/" + joinKey;
                
                linkText.Value = joinLink;
                webOnlyLinkText.Value = webOnlyLink;
                keyText.Value = joinKey;
                // The date and the time are both formatted in local time.
                keyExpiration = $"Code expires on {res.expiresAt.ToLocalTime():MMMM dd, yyyy} at {res.expiresAt.ToLocalTime():h:mm tt}";
                codeExpirationString.Value = keyExpiration;
            }
            catch (Exception e)
            {
                // On failure no field is assigned, so the displays and copied texts remain empty.
                DebugOutput.Error("Failed to get room info: " + e);
            }
        }
    }
}
