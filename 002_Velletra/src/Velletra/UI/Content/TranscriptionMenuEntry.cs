/*
 * Builds one row of a transcription list. TranscriptionMenuOption is the data item the list holds;
 * when the list builds the row's object, it passes the message and a hide callback to that
 * object's TranscriptionMenuEntry. The entry binds its display tables to the message's live and
 * original text, author, timestamps, "new" state and next chat entry, plus user settings for font
 * size, colors and caption duration. Once the text no longer ends in an ellipsis, a coroutine
 * waits out the caption duration and then hands the row to the hide callback.
 */
using System;
using System.Collections;
using Velletra.Base.Collections;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.EngineConnector;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Velletra.UI.Content
{
    public class TranscriptionMenuOption : IVelletraElement
    {
        public MessageEntryObject Message;
        public Action<TranscriptionMenuEntry> OnTextUpdated;

        public TranscriptionMenuOption(MessageEntryObject message, Action<TranscriptionMenuEntry> onTextUpdated)
        {
            Message = message;
            OnTextUpdated = onTextUpdated;
        }

        /// <summary>
        /// The built object must carry a TranscriptionMenuEntry component, which receives the
        /// stored message and callback.
        /// </summary>
        public void ElementBuilt(GameObject element)
        {
            element.GetComponent<TranscriptionMenuEntry>().Setup(Message, OnTextUpdated);
        }

        /// <summary>
        /// Equality and hashing use Message alone, so two options wrapping the same message are
        /// equal even when their callbacks differ.
        /// </summary>
        protected bool Equals(TranscriptionMenuOption other)
        {
            return Equals(Message, other.Message);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires an exact runtime type match, so a subclass instance never equals a
            // base-class instance.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((TranscriptionMenuOption) obj);
        }

        public override int GetHashCode()
        {
            return (Message != null ? Message.GetHashCode() : 0);
        }
    }

    public class TranscriptionMenuEntry : MenuBindingsAttachment
    {
        [SerializeField] private VelletraAvatarPhoto userPhoto;
        [SerializeField] private LayoutElement photoLayout;
        private Action<TranscriptionMenuEntry> onHide;
        /// <summary>
        /// A trailing ellipsis marks text that is still being transcribed.
        /// </summary>
        const string ellipsisChar = "…";
        public void Setup(MessageEntryObject message, Action<TranscriptionMenuEntry> hideCallback)
        {
            onHide = hideCallback;

            // Phones use a separate font-size setting from other devices.
            var fontSizeUserSetting = DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Phone
                ? UserSettings.Instance.TranscriptionMobileUIFontSize
                : UserSettings.Instance.TranscriptionUIFontSize;

            //BUGFIX: When editing this value in the settings panel, it will set the stored value, and refresh 
            //Text size will do on load and crash
            //This will reject non-numbers by resorting to the original value, which will keep the editor from committing
            var fontSizeString = fontSizeUserSetting.Translating(
                s => s.ToString(),
                s => s.ParseInt() ?? fontSizeUserSetting.Value
            );

            if (userPhoto != null)
                userPhoto.UpdateUser(message.CreatorId);
            
            // TextSize is edited as text. Writes go through the reverse translation, where a null
            // from ParseInt keeps the current value, so typing "12x" leaves the stored size
            // unchanged.
            changeableStrings["TextSize"] = fontSizeString;
            // Uses the same fallback for display: a non-numeric string yields the stored user
            // value as a float.
            floats["TextSize"] = fontSizeString.Translating(v => int.TryParse(v, out var parsedInt) ? (float)parsedInt : fontSizeUserSetting.Value);
            
            colors["BgColor"] = UserSettings.Instance.TranscriptionBackgroundColor;
            colors["TextColor"] = UserSettings.Instance.TranscriptionFontColor;

            var showOriginal = message.ModifiedText.Translating(t => t.EndsWith(ellipsisChar));
            bools["TextInProgress"] = showOriginal;
            bools["TranscriptionShowOriginalText"] = UserSettings.Instance.TranscriptionShowOriginalText;
            
            bool alreadyBound = false;
            // The hide timer starts only when the text arrives without a trailing ellipsis, a
            // callback was supplied and the row still exists. alreadyBound stops later text
            // updates from starting a second timer, and the subscription is disposed with this
            // object.
            message.ModifiedText.Bind(s =>
            {
                if (s.EndsWith(ellipsisChar))
                    return;

                if (hideCallback == null)
                    return;

                if (!alreadyBound && !HelperFunctions.NullOrDestroyed(this))
                {
                    Singletons.Scheduler().ExecCoRoutine(VisibilityRoutine());
                    alreadyBound = true;
                }
            }).DisposeOnDestroy(this);

            strings["ChatText"] = message.ModifiedText.Translating(t => t);
            strings["OriginalText"] = message.OriginalText.Translating(t => t);
            // Follows the looked-up user, so a missing user gives a null display name.
            strings["UserText"] = Singletons.NotifyController().Notify.UsersSystem.LookupUser(message.CreatorId)
                .SubSettingReadonly(ndu => ndu?.ResolvedDisplayName());
            // Shown in local time, for example 14:05 becomes "2:05 PM" under an English culture.
            strings["CreationTime"] =
                new Setting<string>(message.TimeCreated.ToLocalTime().ToString("h:mm tt"));
            strings["DayPosted"] =
                new Setting<string>(message.TimeCreated.ToLocalTime().ToPrettyDay());
            
            // Each header part is compared with NextChatEntry, and with no next entry every part
            // is shown.
            var showTheDays = message.NextChatEntry.Translating(prev => prev == null || message.TimeCreated.ToLocalTime().Day != prev.TimeCreated.ToLocalTime().Day);
            var showTheUser = message.NextChatEntry.Translating(prev => prev == null || prev.CreatorId != message.CreatorId);
            // Shown only when this message is more than 3 minutes later than the next entry: a
            // 4-minute gap shows it, while exactly 3 minutes does not.
            var showTime = message.NextChatEntry.Translating(prev => prev == null || message.TimeCreated.Subtract(prev.TimeCreated).TotalMinutes > 3); // 3 Minutes

            // The user header appears on a day change or an author change. The time also appears
            // after a gap.
            var showUser = showTheDays.OrSetting(showTheUser);
            
            bools["ShowDay"] = showTheDays;
            bools["ShowUser"] = showUser;
            bools["ShowTime"] = showTheDays.OrSetting(showTheUser).OrSetting(showTime);

            {
                // RefreshPhoto may return no binding; one it does return is disposed when this
                // object is destroyed.
                var binding = HelperFunctions.RefreshPhoto(showUser, userPhoto, photoLayout);
                if (binding != null)
                    binding.DisposeOnDestroy(this);
            }
            
            // True only when this message is new and the next entry is not. A missing next entry
            // counts as not new.
            var displayShowingNew = new MultiTranslatingSetting<bool, bool, bool>(message.NextChatEntry.SubSettingReadonly(c => c?.IsNew ?? new Setting<bool>(false)), message.IsNew, (nextNew, meNew) => meNew && !nextNew);
            bools["ShowNew"] = displayShowingNew;
        }

        // Coroutine that waits until the caption duration has elapsed, then invokes the hide callback
        IEnumerator VisibilityRoutine() 
        {
            // The duration is read again on every frame, so changing the setting mid-wait
            // stretches or shortens the wait. Elapsed time adds up Unity's frame delta.
            var timeLimit = UserSettings.Instance.TranscriptionCaptionDuration;
            float elapsedTime = 0f;
            while (elapsedTime < timeLimit.Value) 
            {
                // Ends without calling back if the row has been destroyed.
                if (HelperFunctions.NullOrDestroyed(this)) 
                    yield break;

                elapsedTime += Time.deltaTime;
                yield return null;
            }
            
            // Passes this row to the callback stored by Setup, and does nothing if that callback
            // is null.
            onHide?.Invoke(this);
        }
    }
}
