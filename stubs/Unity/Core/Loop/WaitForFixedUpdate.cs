// Stand-in for UnityEngine.WaitForFixedUpdate (Unity engine): resumes after the next FixedUpdate step.
namespace UnityEngine
{
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }
}
