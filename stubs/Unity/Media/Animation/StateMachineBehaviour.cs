// Stand-in for UnityEngine.StateMachineBehaviour: a script attached to an animator state.
namespace UnityEngine
{
    /// <summary>Receives the callbacks of the animator state it is attached to.</summary>
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}
