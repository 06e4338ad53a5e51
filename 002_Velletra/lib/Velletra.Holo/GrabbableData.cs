namespace Velletra.Holo
{
    /// <summary>
    /// How users may move an object.
    /// </summary>
    public class GrabbableData : ComponentData
    {
        public enum MovementTypeEnum
        {
            None,
            CanGrabAndMove,
            Plane,
            Root,
            Ignored,
            Mirrored,
            BodyFollow,
            ControllerPull
        }

        public MovementTypeEnum MoveType = MovementTypeEnum.CanGrabAndMove;
    }
}
