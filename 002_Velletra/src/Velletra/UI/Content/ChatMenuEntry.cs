/*
 * Renders one chat message row. Setup binds the text, with URLs turned into rich-text links, plus
 * the author name, time and day. It derives header flags by comparing the message with
 * NextChatEntry, the next older message set by the chat menu. The author photo follows the
 * ShowUser flag. A pointer event opens a copy context menu on secondary execute; any other button
 * clears unread state through the callback given to Setup.
 */
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.EngineConnector;
using Velletra.Comm.Comm.NotifyApi;
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Velletra.UI.Content
{
	public class ChatMenuEntry : MenuBindingsAttachment
    {
        [SerializeField] private UiColorSchemeHandler colorSchemeHandler;
        [SerializeField] private VelletraAvatarPhoto userPhoto;
        [SerializeField] private LayoutElement photoLayout;

        private MessageEntryObject message;
        private Action clearNewNotifications;
        
        public void Setup(MessageEntryObject message, Action clearNewNotifications)
        {
            this.message = message;
            this.clearNewNotifications = clearNewNotifications;

            if (userPhoto != null)
            {
                userPhoto.UpdateUser(message.CreatorId);
            }
                
            // ChatText is recomputed through SetupLinks whenever ModifiedText changes.
            strings["ChatText"] = message.ModifiedText.Translating(SetupLinks);
            strings["UserText"] = Singletons.NotifyController().Notify.UsersSystem.LookupUser(message.CreatorId)
                .SubSettingReadonly(ndu => ndu?.ResolvedDisplayName());

            strings["CreationTime"] = new Setting<string>(message.TimeCreated.ToLocalTime().ToString("h:mm tt"));

            strings["DayPosted"] = new Setting<string>(message.TimeCreated.ToLocalTime().ToPrettyDay());

            strings["ChatText"].ChangedEvent += delegate(string value, string oldValue)
            {
                Debug.Log("Chat changed " + value);
            };
            
            // True only when this message is new and the older neighbour is not, so the marker
            // appears once, at the oldest unread message.
            var showNew = new MultiTranslatingSetting<bool, bool,bool>(message.IsNew, message.NextChatEntry.SubSettingReadonly(c => c?.IsNew ?? new Setting<bool>(false)),(meNew,nextNew)=>meNew&&!nextNew);
            bools["ShowNew"] = showNew;
            
            // Headers compare against the older neighbour, and a null neighbour (the oldest loaded
            // message) always shows them. Days are compared in local time.
            var showDay = message.NextChatEntry.Translating(prev => prev == null || message.TimeCreated.ToLocalTime().Day != prev.TimeCreated.ToLocalTime().Day);
            var userChanged = message.NextChatEntry.Translating(prev => prev == null || prev.CreatorId != message.CreatorId);
            // Shows the time when more than 3 minutes separate this message from the older one.
            // Example: 10:00 then 10:04 shows it; 10:02 hides it unless the day or user changed.
            var timeGap = message.NextChatEntry.Translating(prev => prev == null || message.TimeCreated.Subtract(prev.TimeCreated).TotalMinutes > 3);

            var showUser = HelperFunctions.OrSetting(showDay, userChanged);

            bools["ShowDay"] = showDay;
            bools["ShowUser"] = showUser;
            bools["ShowTime"] = HelperFunctions.OrSetting(HelperFunctions.OrSetting(showDay,userChanged), timeGap);

            // The call can return null; only a non-null result is disposed together with this
            // object.
            var photoRefresh = HelperFunctions.RefreshPhoto(showUser, userPhoto, photoLayout);
            if (photoRefresh != null)
            {
                DisposableDestructionHelpers.DisposeOnDestroy(photoRefresh,this);
            }
            
        }

        public void Copy()
        {
            GUIUtility.systemCopyBuffer = message.ModifiedText.Value;
        }

        public void OpenCopyContextMenu(VelletraPointerEvent ev)
        {
            if (ev.ButtonState.Button.IsCategory(ButtonIdentifier.ButtonCategory.SecondaryExecute))
            {
                ev.Context.Get<IContextMenuPlacer>().PlaceContextMenu(ContextMenusLookup.ChatMenuEntry(message), false, true);
            }
            else
            {
                // A non-secondary click on an unread message runs the callback, which in the chat
                // menu clears every unread flag, not just this one.
                if (message.IsNew.Value)
                {
                    clearNewNotifications?.Invoke();
                }
            }
        }

        /// <summary>
        /// Splits on newline, return, tab and space in that nesting and rejoins with the same
        /// separators, so whitespace is kept exactly while each word goes through
        /// ResolveUnfurledChunk. Example: "see a.com\nok" gives the chunks "see", "a.com" and "ok".
        /// </summary>
        private string SetupLinks(string text)
		{
			if (string.IsNullOrEmpty(text))
				return "";

            var sb = new StringBuilder(text.Length);
            var lines = text.Split('\n');
            for (int lineCount = 0; lineCount < lines.Length; lineCount++)
            {
                var returns = lines[lineCount].Split('\r');
                for (int returnCount = 0; returnCount < returns.Length; returnCount++)
                {
                    var tabs = returns[returnCount].Split('\t');
                    for (int tabCount = 0; tabCount < tabs.Length; tabCount++)
                    {
                        var spaces = tabs[tabCount].Split(' ');
                        for (int spaceCount = 0; spaceCount < spaces.Length; spaceCount++)
                        {
                            sb.Append(ResolveUnfurledChunk(spaces[spaceCount]));
                            if (spaceCount < spaces.Length - 1)
                                sb.Append(" ");
                        }

                        if (tabCount < tabs.Length - 1)
                            sb.Append("\t");
                    }

                    if (returnCount < returns.Length - 1)
                        sb.Append("\r");
                }

                if (lineCount < lines.Length - 1)
                    sb.Append("\n");
            }

            return sb.ToString();
		}

		private string ResolveUnfurledChunk(string chunk)
		{
			// A non-null result is taken as the link part at the start of the chunk; the rest of
			// the chunk is kept as an unlinked postfix.
			var sub = UrlUnfurler.UnfurlUrl(chunk);
			if (sub != null)
			{
				//Is a link
				if (colorSchemeHandler != null)
					colorSchemeHandler.colorType = ElementColorType.Links;

				var url = sub;
				var postfix = chunk.Substring(sub.Length);
						
				//Ensure protocol
				var fulllink = url;
				if (!fulllink.StartsWith("https://", StringComparison.OrdinalIgnoreCase) && !fulllink.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
					fulllink = $"https://{fulllink}";
				// Percent-encodes quotes and angle brackets so the URL cannot end the link
				// attribute or start a tag.
				fulllink = fulllink.Replace("\"", "%22").Replace("<", "%3C").Replace(">", "%3E");
				
				// The link text and the postfix are escaped separately, and the whole chunk is
				// wrapped in weight 600.
				return $"<font-weight=\"600\"><link=\"{fulllink}\">{EscapeRichText(url)}</link>{EscapeRichText(postfix)}</font-weight>";
			}
					
			return EscapeRichText(chunk);
		}

		private static string EscapeRichText(string text)
		{
			// Wraps each "<" in noparse so TextMeshPro shows it literally instead of reading it as
			// the start of a tag; null and empty input come back unchanged.
			return string.IsNullOrEmpty(text) ? text : text.Replace("<", "<noparse><</noparse>");
		}
    }

}
