// Stand-in for UnityEngine.YieldInstruction (Unity engine): the base of the built-in coroutine waits.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
