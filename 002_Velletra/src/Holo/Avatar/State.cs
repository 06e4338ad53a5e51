/*
 * Base for avatar states. ChangeState sets avatar and PrevState before EnterState, and calls
 * ExitState on the state it replaces.
 */
using UnityEngine;

namespace Holo.Avatar
{
    public abstract class State
    {
        public AvatarAnimationController avatar;
        public State PrevState;

        public abstract void EnterState();

        public abstract void ExitState();

        public abstract void UpdateState();




    }
}
