namespace Velletra.Holo
{
    /// <summary>
    /// How users may move an object.
    /// </summary>
    public class GrabbableData : ComponentData
    {
        /// <summary>
        /// The default (what every root object gets) pulls the object along the pointer, as
        /// CanGrabAndMove does: MovementStrategyPicker gives ControllerPull its movers.
        /// </summary>
        public enum MovementTypeEnum
        {
            ControllerPull,
            CanGrabAndMove = ControllerPull,
            None,
            Plane,
            Root,
            Ignored,
            Mirrored,
            BodyFollow
        }

        public MovementTypeEnum MoveType = MovementTypeEnum.CanGrabAndMove;
    }
}
