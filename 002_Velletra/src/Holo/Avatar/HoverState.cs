/*
 * A hover state that re-enables the base collider on entry and reuses the falling movement type.
 * Its exit and update are empty.
 */
using UnityEngine;

namespace Holo.Avatar
{
    public class HoverState : State
    {
        public override void EnterState()
        {
            avatar.baseColl.enabled = true;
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
