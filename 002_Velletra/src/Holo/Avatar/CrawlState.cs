/*
 * A crawl state whose enter, exit and update methods are empty, so switching to it only runs the
 * previous state's ExitState.
 */
using UnityEngine;

namespace Holo.Avatar
{
    public class CrawlState : State
    {
        //for animator
        float inputRight;
        float inputUp;
        float movementAxisInputs;
        Vector3 targetDirection;
        Quaternion targetRotation;

        public override void EnterState()
        {
            
        }

        public override void ExitState()
        {
        }

        public override void UpdateState()
        {
        }
    }
}
