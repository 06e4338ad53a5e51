// Stand-in for UnityEngine.WaitForEndOfFrame (Unity engine): resumes after LateUpdate, at the end of the frame.
namespace UnityEngine
{
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
