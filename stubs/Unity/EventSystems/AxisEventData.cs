// Stand-in for UGUI's UnityEngine.EventSystems.AxisEventData (com.unity.ugui).
namespace UnityEngine.EventSystems
{
    /// <summary>Navigation event data: the raw axis and the direction it maps to.</summary>
    public class AxisEventData : BaseEventData
    {
        public Vector2 moveVector { get; set; }

        public MoveDirection moveDir { get; set; }

        public AxisEventData(EventSystem eventSystem) : base(eventSystem)
        {
            moveVector = Vector2.zero;
            moveDir = MoveDirection.None;
        }
    }
}
