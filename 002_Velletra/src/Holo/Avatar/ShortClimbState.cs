/*
 * On entry, shrinks the base collider radius to 0.02, zeroes the animator's Speed and selects the
 * shortClimb movement type.
 */
using UnityEngine;

namespace Holo.Avatar
{
    public class ShortClimbState : State
    {
        public override void EnterState()
        {
            avatar.baseColl.radius = 0.02f;
            avatar.animator.SetFloat("Speed", 0);

            avatar.ChangeMovementType(States.shortClimb);
        }

        public override void ExitState()
        {
        }

        public override void UpdateState()
        {
        }
    }
}
