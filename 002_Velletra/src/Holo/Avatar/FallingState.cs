/*
 * A falling state that sets the avatar's movement type to falling on entry; its exit and update do
 * nothing.
 */
using UnityEngine;

namespace Holo.Avatar
{
    public class FallingState : State
    {
        public override void EnterState()
        {
             avatar.ChangeMovementType(States.falling);
        }

        public override void ExitState()
        {
         
        }

        public override void UpdateState()
        {
         
      
         }

    }
}
