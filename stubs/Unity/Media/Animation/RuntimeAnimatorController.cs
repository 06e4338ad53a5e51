// Stand-in for UnityEngine.RuntimeAnimatorController: an animator controller asset (its state machine is not run).
namespace UnityEngine
{
    /// <summary>The state machine asset an Animator plays; an asset, so there is no public constructor.</summary>
    public class RuntimeAnimatorController : Object
    {
        internal RuntimeAnimatorController()
        {
        }
    }
}
