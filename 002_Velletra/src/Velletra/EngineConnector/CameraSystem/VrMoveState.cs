namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>
    /// How VR input moves the user: teleport, walk or fly, steered by head or hand. The callers name
    /// each mode in more than one way (the movement menus, the settings dropdown, the room policy
    /// fallback and the touchpad menus); those names are one mode each.
    /// </summary>
    public enum VrMoveState
    {
        Teleport,
        Default = Teleport,
        TeleportAroundGround = Teleport,
        WalkHeadGaze,
        WalkHead = WalkHeadGaze,
        HeadWalk = WalkHeadGaze,
        WalkAroundGround = WalkHeadGaze,
        HandMovement = WalkHeadGaze,
        WalkHand,
        HandWalk = WalkHand,
        WalkAroundNoGround = WalkHand,
        FlyHeadGaze,
        FlyHead = FlyHeadGaze,
        HeadFly = FlyHeadGaze,
        FlyContinuous = FlyHeadGaze,
        CustomForward = FlyHeadGaze,
        FlyHand,
        HandFly = FlyHand,
        TeleportToHit = FlyHand
    }
}
