// Stand-in for UnityEngine.AnimatorStateInfo: what a state machine callback is told about the state.
namespace UnityEngine
{
    /// <summary>The state an Animator layer is in.</summary>
    public struct AnimatorStateInfo
    {
    }
}
