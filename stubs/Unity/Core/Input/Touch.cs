// Stand-in for UnityEngine.Touch, TouchPhase and TouchType (Unity engine): one finger on a touch screen.
namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4,
    }

    public enum TouchType
    {
        Direct = 0,
        Indirect = 1,
        Stylus = 2,
    }

    public struct Touch
    {
        public int fingerId { get; set; }

        public Vector2 position { get; set; }

        public Vector2 rawPosition { get; set; }

        public Vector2 deltaPosition { get; set; }

        public float deltaTime { get; set; }

        public int tapCount { get; set; }

        public TouchPhase phase { get; set; }

        public float pressure { get; set; }

        public float maximumPossiblePressure { get; set; }

        public TouchType type { get; set; }

        public float radius { get; set; }
    }
}
