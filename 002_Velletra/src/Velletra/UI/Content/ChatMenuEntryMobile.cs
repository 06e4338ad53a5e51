/*
 * Binds one chat message to a mobile chat row. Setup fills the named string and bool settings that
 * the menu bindings read: the background, the sender name, the timestamps, and which headers to
 * show, worked out by comparing the message with its NextChatEntry. Message text goes through
 * SetupLinks, which splits on whitespace, turns each chunk the unfurler recognises into a
 * TextMeshPro link and escapes angle brackets everywhere else. Copy and OpenCopyContextMenu use
 * the message and callback that Setup stores, so Setup must run first.
 */
using System;
using System.Text;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.EngineConnector;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Velletra.UI.Content
{
    public class ChatMenuEntryMobile : MenuBindingsAttachment
    {
        [SerializeField] private UiColorSchemeHandler colorSchemeHandler;
        [SerializeField] private VelletraAvatarPhoto userPhoto;
        [SerializeField] private LayoutElement photoLayout;
        [SerializeField] private GameObject bg_user;
        [SerializeField] private GameObject bg_others;
        /// <summary>
        /// Stored by Setup for Copy and the pointer handler; both assume Setup has already run.
        /// </summary>
        private MessageEntryObject message;
        private Action clearNewNotifications;
        /// <summary>
        /// Null until the photo is first offset; after that it holds the photo's unshifted
        /// position.
        /// </summary>
        private Vector2? photoBasePosition;

        public void Setup(MessageEntryObject message, Action clearNewNotifications)
        {
            this.message = message;
            this.clearNewNotifications = clearNewNotifications;

            // May be null when the creator is not found; that case takes the other-user branch
            // below.
            var userWrapper = Singletons.SessionController().UsersController.FindUserBuUserId(message.CreatorId);

            if (userPhoto != null)
            {
                userPhoto.UpdateUser(message.CreatorId);
            }

            // The text setting is translated, so each new ModifiedText value is rebuilt with
            // links.
            strings["ChatText"] = message.ModifiedText
                .Translating((text) => SetupLinks(text));

            // Local user's messages use their own background; everyone else's use the other one.
            if (userWrapper != null && userWrapper.IsLocalUser)
            {
                // The local screen name is read once and wrapped in a fixed setting, so later name
                // changes do not show here.
                strings["UserText"] = new Setting<string>(userWrapper.User.User.UserData.Value.ScreenName);
                bg_user.SetActive(true);
                bg_others.SetActive(false);
            } else
            {
                // Other users' names stay live, read from the notify users dictionary under
                // CreatorId; a missing or null entry falls back to default.
                strings["UserText"] =
                    new NotifyDictionaryValueSetting<string, INotifyDataUser>(Singletons.NotifyController().Notify.UsersSystem.UsersInfo, message.CreatorId, null)
                    .SubSettingReadonly((ndu) => ndu?.ResolvedDisplayName(), default);
                bg_user.SetActive(false);
                bg_others.SetActive(true);
                // Moves the photo sideways for other users' messages. The offset is applied to the
                // first recorded position, so calling Setup again on the same row does not add up.
                if (userPhoto != null)
                {
                    var photoRect = userPhoto.gameObject.GetComponent<RectTransform>();
                    if (photoBasePosition == null)
                        photoBasePosition = photoRect.anchoredPosition;
                    photoRect.anchoredPosition = photoBasePosition.Value + new Vector2(700, 0);
                }
            }

            // Both values are formatted once in local time and are not refreshed later; for
            // example, 15:07 gives "3:07 PM" in an English culture.
            strings["CreationTime"] = new Setting<string>(message.TimeCreated.ToLocalTime().ToString("h:mm tt"));
            strings["DayPosted"] = new Setting<string>(PrettyString.ToPrettyDay(message.TimeCreated.ToLocalTime()));

            // Debug callback
            strings["ChatText"].ChangedEvent += (value, oldValue) =>
            {
                Debug.Log("Chat changed " + value);
            };

            // Each flag below is true when there is no next entry, so the last message always
            // shows its headers. Otherwise each is true when the next entry differs
            // (another day, another sender, more than three minutes apart).
            var showDay = message.NextChatEntry.Translating<MessageEntryObject, bool>((prev) =>
            {
                if (prev == null) return true;
                // Only the day-of-month numbers are compared, after conversion to local time.
                return !(message.TimeCreated.ToLocalTime().Day == prev.TimeCreated.ToLocalTime().Day);
            });

            var userChanged = message.NextChatEntry.Translating<MessageEntryObject, bool>((MessageEntryObject prev) =>
            {
                if (prev == null) return true;
                return prev.CreatorId != message.CreatorId;
            });

            var timeGap = message.NextChatEntry.Translating<MessageEntryObject, bool>((MessageEntryObject prev) =>
            {
                if (prev == null) return true;
                // Worked example: this message at 10:07 and the next entry at 10:03 differ by 4
                // minutes, so the result is true; if the next entry is later, the difference is
                // negative and the result is false.
                return message.TimeCreated.Subtract(prev.TimeCreated).TotalMinutes > 3f;
            });
            // ShowUser is a subset of ShowTime, since a new day or a new sender always shows the
            // time as well.
            var showUser = showDay.OrSetting(userChanged);

            bools["ShowDay"] = showDay;
            bools["ShowUser"] = showUser;
            bools["ShowTime"] = showDay.OrSetting(userChanged).OrSetting(timeGap);

            // When the result is not null, it is disposed when this component is destroyed.
            var photoDetail = HelperFunctions.RefreshPhoto(showUser, userPhoto, photoLayout);

            if (photoDetail != null)
                photoDetail.DisposeOnDestroy(this);

            // A missing next entry counts as not new. ShowNew is true only when this message is
            // new and the next is not: this new and next old gives true, both new gives false.
            var showNew = new MultiTranslatingSetting<bool, bool, bool>(message.NextChatEntry.SubSettingReadonly((c) => c?.IsNew ?? new Setting<bool>(false), false),
                message.IsNew,
                (nextNew, meNew) => meNew && !nextNew);
            bools["ShowNew"] = showNew;
        }

        public void Copy()
        {
            // Copies the plain modified text, not the rich-text markup that SetupLinks builds.
            GUIUtility.systemCopyBuffer = message.ModifiedText.Value;
        }

        public void OpenCopyContextMenu(VelletraPointerEvent ev)
        {
            // Secondary-execute buttons open the context menu for this message. Any other button
            // clears new notifications, but only while the message is still new.
            if (ev.ButtonState.Button.IsCategory(ButtonIdentifier.ButtonCategory.SecondaryExecute))
                ev.Context.Get<IContextMenuPlacer>().PlaceContextMenu(ContextMenusLookup.ChatMenuEntry(message));
            else if (message.IsNew.Value)
                clearNewNotifications?.Invoke();
        }

        /// <summary>
        /// Splits on newline, carriage return, tab and space, nested in that order, and rejoins
        /// with the same separators. Whitespace is kept exactly while each word goes through
        /// ResolveUnfurledChunk. Null or empty input yields an empty string.
        /// </summary>
        private string SetupLinks(string text)
        {
            if (string.IsNullOrEmpty(text))
                return "";

            var sb = new StringBuilder(text.Length);

            var lines = text.Split('\n');
            for (var i = 0; i < lines.Length; i++)
            {
                var carriageReturns = lines[i].Split('\r');
                for (var j = 0; j < carriageReturns.Length; j++)
                {
                    var tabs = carriageReturns[j].Split('\t');
                    for (var k = 0; k < tabs.Length; k++)
                    {
                        var words = tabs[k].Split(' ');
                        for (var l = 0; l < words.Length; l++)
                        {
                            sb.Append(ResolveUnfurledChunk(words[l]));
                            if (l < words.Length - 1)
                                sb.Append(" ");
                        }

                        if (k < tabs.Length - 1)
                            sb.Append("\t");
                    }

                    if (j < carriageReturns.Length - 1)
                        sb.Append("\r");
                }

                if (i < lines.Length - 1)
                    sb.Append("\n");
            }

            return sb.ToString();
        }

        private string ResolveUnfurledChunk(string chunk)
        {
            // A non-null result is used as a prefix of chunk; the rest of the chunk, such as a
            // trailing comma, becomes the delimiter shown after the link.
            var unfurlRes = UrlUnfurler.UnfurlUrl(chunk);
            if (unfurlRes != null)
            {
                if (colorSchemeHandler != null)
                    colorSchemeHandler.colorType = ElementColorType.Links;

                var url = unfurlRes;
                var delimiter = chunk.Substring(unfurlRes.Length);

                var linkTarget = url;
                if (!linkTarget.StartsWith("https://", StringComparison.InvariantCultureIgnoreCase) &&
                    !linkTarget.StartsWith("http://", StringComparison.InvariantCultureIgnoreCase))
                {
                    linkTarget = "https://" + linkTarget;
                }

                // Quotes and angle brackets are percent-encoded so the target cannot end the link
                // attribute or open a tag.
                linkTarget = linkTarget.Replace("\"", "%22").Replace("<", "%3C").Replace(">", "%3E");

                // Only the visible text and the delimiter are escaped here, because the target was
                // already encoded above.
                return "<font-weight=\"600\"><link=\"" + linkTarget + "\">" + EscapeRichText(unfurlRes) + "</link>" + EscapeRichText(delimiter) + "</font-weight>";
            }

            return EscapeRichText(chunk);
        }

        private static string EscapeRichText(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            // Wrapping each < in noparse makes TextMeshPro show it literally instead of reading it
            // as a tag; null or empty text is returned unchanged.
            return text.Replace("<", "<noparse><</noparse>");
        }
    }
}
