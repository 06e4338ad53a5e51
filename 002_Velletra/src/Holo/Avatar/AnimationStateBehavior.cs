/*
 * Animator state hooks that find the avatar controller above the animator and cache it. Entering
 * the falling state switches the controller to FallingState, while the crawl idle hook only caches
 * the controller.
 */
using Velletra.Comm.Comm.LocalTypes;
using UnityEngine;

namespace Holo.Avatar
{
    public class FallingStateBehavior : StateMachineBehaviour
    {
        private AvatarAnimationController avatar;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Looked up only on the first entry; later entries reuse the cached controller.
            if (avatar == null)
                avatar = animator.gameObject.GetComponentInParent<AvatarAnimationController>();

            avatar.ChangeState<FallingState>();
        }
    }
}

namespace Holo.Avatar
{
    public class CrawlIdleStateBehavior : StateMachineBehaviour
    {
        private AvatarAnimationController avatar;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (avatar == null)
                avatar = animator.gameObject.GetComponentInParent<AvatarAnimationController>();
        }
    }
}
