/*
 * Switches a chat menu between a chat view and a caption view. One private enum setting drives
 * both visibility bools, so exactly one of them is true at any time.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.NotifyApi;

namespace Velletra.UI.Content
{
    public class ChatMenuViewController : MenuBindingsAttachment
    {
        private enum ViewEnum
        {
            Chat,
            Caption,
        }

        private readonly Setting<ViewEnum> viewSetting = new Setting<ViewEnum>(ViewEnum.Chat);

        private void Awake()
        {
            bools["ChatViewVisible"] = viewSetting.Translating((v) => v == ViewEnum.Chat);
            bools["TranscriptionViewVisible"] = viewSetting.Translating((v) => v == ViewEnum.Caption);
            // This flag does not depend on the selected view; bindings read it separately from the
            // two visibility flags.
            bools["TranscriptionExists"] = TranscriptionHelper.ExistsSetting();
        }

        public void SelectChatView()
        {
            viewSetting.Value = ViewEnum.Chat;
        }

        public void SelectTranscriptionView()
        {
            viewSetting.Value = ViewEnum.Caption;
        }
    }
}
