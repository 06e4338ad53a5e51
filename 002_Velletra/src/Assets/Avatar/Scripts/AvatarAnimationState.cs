/*
 * Holds one sampled avatar pose: optional head and hand poses, a movement state, the root's world
 * orientation and its velocity in local space.
 */
using Velletra.Comm.Comm.LocalTypes;
using UnityEngine;

namespace Assets.Avatar.Scripts
{
    public class AvatarAnimationState
    {
        /// <summary>
        /// Null means that point had no data for this sample; both drivers leave a position and
        /// orientation pair unset unless the source supplies it.
        /// </summary>
        public Vector3? headPos;
        public Quaternion? headOri;
        
        public Vector3? leftHandPos;
        public Quaternion? leftHandOri;
        
        public Vector3? rightHandPos;
        public Quaternion? rightHandOri;
        
        public AvatarMovementState state;
        
        public Quaternion currentOrientationWorld;
        public Vector3 relativeVelocity;
    }
}
