/*
 * Lets the user spin the shared avatar preview by dragging horizontally. Awake binds the slider
 * and the preview render texture and hooks the realtime display. Each active drag passes the x
 * change since the previous drag event to SpinAroundAvatar.
 */
using Velletra.Base.Core; 
using Velletra.Base.Settings; 
using Velletra.Comm.Comm.LocalTypes; 
using Velletra.EngineConnector; 
using UnityEngine;

namespace Velletra.UI.Content
{
    public class RotateAvatarBindings : MenuBindingsAttachment
    {
        private readonly Setting<Vector2> avatarSlider = new(Vector2.zero);
        private float prevPos;

        private void Awake()
        {
            changeableVec2s["AvatarSlider"] = avatarSlider;
            textures["AvatarPreview"] = new Setting<Texture>(Singletons.AvatarRealTimeDisplayHelper().RenderTexture);

            Singletons.AvatarRealTimeDisplayHelper().HookRealtimeAvatarDisplay();
        }

        public void AvatarDragBegin(VelletraPointerEvent cpe, Vector2 value)
        {
            prevPos = value.x;
        }

        public void AvatarDragActive(VelletraPointerEvent cpe, Vector2 newValue)
        {
            // Only the step since the last event is applied. For example, with prevPos 0.20 and
            // newValue.x 0.35 the avatar spins by 0.15.
            Singletons.AvatarRealTimeDisplayHelper().SpinAroundAvatar(newValue.x - prevPos);
            prevPos = newValue.x;
        }
    }
}
