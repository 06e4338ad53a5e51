/*
 * On entry, zeroes the base collider radius and the animator's Speed, then selects the hang
 * movement type. Exit and update are empty.
 */
using UnityEngine;

namespace Holo.Avatar
{
    public class HangState : State
    {

        //for animator
        float rightAxis;
        float upAxis;
        RaycastHit raycastDetectionHit;

        public override void EnterState()
        {
            avatar.baseColl.radius = 0;
            avatar.animator.SetFloat("Speed", 0);

            avatar.ChangeMovementType(States.hang);
        }

        public override void ExitState()
        {
        }

        public override void UpdateState()
        {
           
        }
    }
}
