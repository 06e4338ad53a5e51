namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>
    /// How VR input moves the user (teleport, walk or fly, steered by head or hand).
    /// </summary>
    public enum VrMoveState
    {
        Default,
        Teleport,
        TeleportToHit,
        TeleportAroundGround,
        WalkHand,
        WalkHead,
        WalkHeadGaze,
        WalkAroundGround,
        WalkAroundNoGround,
        FlyHand,
        FlyHead,
        FlyHeadGaze,
        FlyContinuous,
        HandWalk,
        HandFly,
        HeadWalk,
        HeadFly,
        HandMovement,
        CustomForward
    }
}
