/*
 * Asks the current session's RTC context to restart voice and video; nothing happens when there is
 * no RTC context.
 */
using Assets.Scripts;
using Velletra.UI.Content;

namespace Velletra.UI.Widgets
{
    public class ResetVoiceAndVideoBindings : MenuBindingsAttachment
    {
        public void ResetVoiceAndVideo()
        {
            Singletons.SessionController().RtcContext?.ForceRestartSystem();
        }
    }

    
}
