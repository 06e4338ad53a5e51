/*
 * A vault state that disables the base collider on entry and selects the vault movement type.
 * HoverState is the shown state that enables it again.
 */
using UnityEngine;
using UnityEngine.AI;

namespace Holo.Avatar
{
    public class VaultState : State
    {
        public override void EnterState()
        {
            avatar.baseColl.enabled = false;
            avatar.ChangeMovementType(States.vault);
        }

        public override void ExitState()
        {
         
        }

        public override void UpdateState()
        {
         
      
         }

    }
}
