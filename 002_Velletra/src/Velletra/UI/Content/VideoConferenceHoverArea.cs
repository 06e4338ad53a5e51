/*
 * Drives the "ShowingUserOptions" binding from recent pointer movement. A loop polls the context's
 * pointer ray every frame and stamps lastMovedTime whenever the ray changes. A polled setting then
 * reports true while less than moveHoverTimeout seconds have passed since that stamp. Setup must
 * be called first, to store the context and start the loop.
 */
using System;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class VideoConferenceHoverArea : MenuBindingsAttachment
    {
        [SerializeField] private float moveHoverTimeout = 2.0f;
        
        private float lastMovedTime;
        private IContextAccessor context;
        private PointingState lastPointingState;
        
        public event Action DoubleClick;
        
        
        public void Setup(IContextAccessor currentContext)
        {
            context = currentContext;
            
            // If the pointer last moved at Time.time 10.0 with the default timeout of 2.0, this
            // stays true until 12.0.
            var recentMouseMovement = new PolledSetting<bool>(Singletons.Scheduler().BaseScheduler, 0.5f,
                () => Time.time < lastMovedTime + moveHoverTimeout);

            var isPointed = new CountedBool();
            
            bools["ShowingUserOptions"] = isPointed.IsSetSetting.OrSetting(recentMouseMovement);
            
            Singletons.Scheduler().ExecInMainThread(PollContextPointing);
        }

        private void PollContextPointing()
        {
            // The loop reschedules itself each frame, so this check is what ends it once the
            // component is destroyed.
            if(HelperFunctions.NullOrDestroyed(this)) return;
            
            var contextPointing = context.Get<ModeInteractor>().LastPointingState;

            // The first poll has no earlier state, so it always counts as movement.
            if (lastPointingState == null || !lastPointingState.PointerRay.Equals(contextPointing.PointerRay))
            {
                lastMovedTime = Time.time;
            }
            
            lastPointingState = contextPointing;

            Singletons.Scheduler().ExecInMainThreadAfterFrames(1, PollContextPointing);
        }
    }
}
