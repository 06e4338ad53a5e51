/*
 * On entry, resets the jump time to 0 both locally and in the animator, clears canLand, and
 * selects the jump movement type. ExitState clears the animator's canLand again, and UpdateState
 * is empty.
 */
using UnityEngine;

namespace Holo.Avatar
{
    public class JumpState : State
    {
        bool canLand;
        float jumpTime;
        float currentJumpFowardVel;
        RaycastHit wallpointDetectionHit;

        public override void EnterState()
        {
            canLand = false;
            avatar.ChangeMovementType(States.jump);
            jumpTime = 0;
            avatar.animator.SetFloat("jumpTime", jumpTime);
            avatar.animator.SetBool("canLand", false);
        }

        public override void ExitState()
        {
            avatar.animator.SetBool("canLand", false);
        }

        public override void UpdateState()
        {
          
        }
    }
}
