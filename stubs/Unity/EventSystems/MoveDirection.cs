// Stand-in for UGUI's UnityEngine.EventSystems.MoveDirection (com.unity.ugui).
namespace UnityEngine.EventSystems
{
    public enum MoveDirection
    {
        Left,
        Up,
        Right,
        Down,
        None
    }
}
