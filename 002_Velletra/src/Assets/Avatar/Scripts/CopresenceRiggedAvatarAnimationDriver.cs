/*
 * Converts a live co-presence snapshot into an avatar pose sample whenever UpdateCoPresence is
 * called. The body root's position feeds a velocity smoother, and the body root's yaw alone sets
 * the sample's world orientation, so velocity is expressed relative to the direction the body
 * faces. Controller, head and view data fill the optional pose fields when present. A missing
 * snapshot or body root sets the published state to null.
 */
using Velletra.Base;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.EngineConnector;
using Velletra.EngineConnector.Content;
using UnityEngine;

namespace Assets.Avatar.Scripts
{
    public class CopresenceRiggedAvatarAnimationDriver : MonoBehaviour,
        IAvatarControllerDriver
    {
        //Local data / remote data
        private Setting<AvatarAnimationState> currentState = new Setting<AvatarAnimationState>(null);
        private HistoryBasedVelocitySmoothing velocitySmoothing = new HistoryBasedVelocitySmoothing();

        public IReadonlySetting<AvatarAnimationState> CurrentState => currentState;

        public void UpdateCoPresence(CoPresenceLive cp)
        {
            if (cp == null || cp.BodyRoot == null)
            {
                currentState.Value = null;
                return;
            }
            
            var pos = TypeConverters.ToVec3(cp.BodyRoot.transform.Position);
            float t = Time.time;

            var vel = velocitySmoothing.PresentPosition(pos, t);

            // Only the Y rotation is kept, so pitch and roll never tilt the orientation; for
            // example, a rotation of (10, 90, 5) becomes (0, 90, 0).
            var headOri = Quaternion.Euler(
                new Vector3(0, cp.BodyRoot.transform.Rotation.Y, 0));

            var sample = new AvatarAnimationState()
            {
                relativeVelocity = Quaternion.Inverse(headOri) * vel,
                currentOrientationWorld = headOri,

                state = cp.BodyRoot.animationState ?? new AvatarMovementState()
                {
                    State = "None"
                }
            };

            // The locals are named crosswise: cp.RightCtrl goes into the right-hand fields and
            // cp.LeftCtrl into the left-hand fields below.
            var leftCtrlLive = cp.RightCtrl;
            var rightCtrlLive = cp.LeftCtrl;

            if (leftCtrlLive != null)
            {
                sample.rightHandPos = TypeConverters.ToVec3(leftCtrlLive.transform.Position);
                sample.rightHandOri = Quaternion.Euler(TypeConverters.ToVec3(leftCtrlLive.transform.Rotation));
            }

            if (rightCtrlLive != null)
            {
                sample.leftHandPos = TypeConverters.ToVec3(rightCtrlLive.transform.Position);
                sample.leftHandOri = Quaternion.Euler(TypeConverters.ToVec3(rightCtrlLive.transform.Rotation));
            }
            
            if (cp.Head != null)
            {
                sample.headPos = TypeConverters.ToVec3(cp.Head.Position);
                sample.headOri = Quaternion.Euler(TypeConverters.ToVec3(cp.Head.Rotation));
            }

            // When view data is present, its rotation overrides the head orientation set just
            // above, while the head position still comes from cp.Head.
            if (cp.View != null)
            {
                sample.headOri = Quaternion.Euler(TypeConverters.ToVec3(cp.View.Rotation));
            }

            currentState.Value = sample;
        }
    }
}
