/*
 * Builds touchpad menus whose buttons drive the spectator camera through strategies added to and
 * removed from the SpatialCameraDataManager on the eye position. Each menu passes five buttons in
 * the same order: the sliding toggle, then forward, right, backward and left actions. Hold-type
 * buttons keep the strategy created on touch in a per-button local, so release removes that same
 * instance; jump, toggle and teleport act once per touch or release.
 */
using Velletra.EngineConnector;
using System;
using TiltFive;
using UnityEngine;
using static Velletra.EngineConnector.CameraSystem.CameraTools;
using Velletra.EngineConnector.CameraSystem;
using Math = System.Math;

public static class TouchpadMenus
{
    /// <summary>
    /// Base speed in the movement vectors; backward and sideways moves use half of it, 1.25.
    /// </summary>
    private static float walkForwardSpeed = 2.5f;
    /// <summary>
    /// Looked up again on every access, so it follows the current eye-position object; it is null
    /// when no container is found.
    /// </summary>
    private static SpatialCameraDataManager cameraManager => Singletons.EyePosition()?.GetComponent<SpatialCameraStateContainer>()?.CameraManager;
    public static TouchPadMenuModel CreateTeleportTouchpadMenu() => new TouchPadMenuModel(
        SlidingToggleButton(), TeleportButton(), TurnRightButton(), OnlyJumpBackwardsButton(), TurnLeftButton());

    public static TouchPadMenuModel CreateWalkTouchpadMenu() => new TouchPadMenuModel(SlidingToggleButton(),
        WalkForwardButton(), TurnRightButton(), WalkBackwardsButton(), TurnLeftButton());

    public static TouchPadMenuModel CreateFlyTouchpadMenu() => new TouchPadMenuModel(SlidingToggleButton(),
        FlyForwardButton(), TurnRightButton(), FlyBackwardsButton(), TurnLeftButton());

    public static TouchPadMenuModel CreateEmptyTouchpadMenu() => new TouchPadMenuModel(EmptyButton(),
        EmptyButton(), EmptyButton(), EmptyButton(), EmptyButton());

    /// <summary>
    /// Hand-movement and custom-forward modes move along the head's forward; other modes use the
    /// controller of the hand that pressed.
    /// </summary>
    private static SpatialCameraForwardSource GetMoveSrc(IContextAccessor c)
    {
        if (UserSettings.Instance.VrMovementState.Value == VrMoveState.HandMovement ||
            UserSettings.Instance.VrMovementState.Value == VrMoveState.CustomForward)
        {
            return SpatialCameraForwardSource.Head;
        }
        
        return c.ControllerType == ContextIdentifier.ControllerType.LeftHand ?
        SpatialCameraForwardSource.LeftController : SpatialCameraForwardSource.RightController;
    }

    private static TouchPadMenuButtonModel EmptyButton() => new TouchPadMenuButtonModel
    {
        touchAction = (c) => { }
    };

    private static TouchPadMenuButtonModel SlidingToggleButton() => new TouchPadMenuButtonModel
    {
        touchAction = (c) => { UserSettings.Instance.SideButtonsSlide.Toggle(); }
    };

    /// <summary>
    /// Teleport aims while the pad is held and jumps on release.
    /// </summary>
    private static TouchPadMenuButtonModel TeleportButton() => new TouchPadMenuButtonModel
    {
        touchAction = (c) => { c.Get<TeleportHandler>().StartPollingTeleport(); },
        touchReleaseAction = (c) =>
        {
            var teleportHandler = c.Get<TeleportHandler>();
            // Jumps only when the aimed hit is valid and polling is still active; polling is
            // stopped in either case.
            if (teleportHandler.GetHitValid() && teleportHandler.Polling.Value)
            {
                if (UserSettings.Instance.JumpTeleport.Value)
                {
                    Singletons.PostProcessingManager().ExecuteSpatialBlink();
                }

                // Position and rotation are read here, before polling stops, so the delayed jump
                // uses the values from the moment of release.
                var pos = teleportHandler.GetHitPosition().Value;
                var rot = teleportHandler.GetHitRotation();

                // After a 0.1 second delay, the move to the point is added before the fixed
                // rotation.
                Singletons.Scheduler().ExecInMainThreadAfterDelay(.1f, () =>
                {
                    cameraManager.AddStrategy(new TeleportToPoint { PointToJumpTo = pos });
                    cameraManager.AddStrategy(new FixedRotate { DegreesToTurn = rot });
                });
            }

            teleportHandler.StopPollingTeleport();
        },
        changeAction = (c, pos, down) =>
        {
            // Without a joystick, pressing the pad itself starts aiming.
            if (!DeviceInfo.Info.HasJoystick & down)
            {
                c.Get<TeleportHandler>().StartPollingTeleport();
            }

            //Let's do some radian-normalization business to make these degrees
            var rads = Math.Atan2(pos.x, pos.y);
            // Atan2(x, y) measures from the pad's +y axis toward +x: (0,1) gives 0, (1,0) gives
            // 90, (-1,0) gives -90 and (0,-1) gives 180 degrees.
            var turn = Velletra.Base.Math.Angle.RadiansToDegrees((float) rads);
            c.Get<TeleportHandler>().SetRotation(turn);
        }
    };

    private static TouchPadMenuButtonModel WalkForwardButton()
    {
        // Captured by both lambdas, so release removes the strategy added on the latest touch.
        CameraMovementWalkStrategy walkStrat = null;
        return new TouchPadMenuButtonModel
        {
            touchAction = (c) =>
            {
                walkStrat = new CameraMovementWalkStrategy(true, GetMoveSrc(c))
                    { MovementVelocity = new Vector3(0, 0, walkForwardSpeed) };
                cameraManager.AddStrategy(walkStrat);
            },
            touchReleaseAction = (c) => { cameraManager.RemoveStrategy(walkStrat); }
        };
    }

    private static TouchPadMenuButtonModel WalkBackwardsButton()
    {
        CameraMovementWalkStrategy walkStrat = null;
        return new TouchPadMenuButtonModel
        {
            touchAction = (c) =>
            {
                walkStrat = new CameraMovementWalkStrategy(true, GetMoveSrc(c))
                    { MovementVelocity = new Vector3(0, 0, -walkForwardSpeed / 2) };
                cameraManager.AddStrategy(walkStrat);
            },
            touchReleaseAction = (c) => { cameraManager.RemoveStrategy(walkStrat); }
        };
    }

    private static TouchPadMenuButtonModel OnlyJumpBackwardsButton()
    {
        return new TouchPadMenuButtonModel
        {
            touchAction = (c) =>
            {
                // A one-off flat jump with distance -1; no release action removes it.
                var jumpStrat = new FixedJump
                {
                    Distance = -1, Flat = true, src = GetMoveSrc(c), 
                };

                cameraManager.AddStrategy(jumpStrat);
            },
        };
    }

    private static TouchPadMenuButtonModel FlyForwardButton()
    {
        SmoothForward walkStrat = null;
        return new TouchPadMenuButtonModel
        {
            touchAction = (c) =>
            {
                // Flying uses SmoothForward with Flat false at the base speed; backward flying
                // below uses -1.25.
                walkStrat = new SmoothForward { Speed = walkForwardSpeed, Flat = false, src = GetMoveSrc(c) };
                cameraManager.AddStrategy(walkStrat);
            },
            touchReleaseAction = (c) => { cameraManager.RemoveStrategy(walkStrat); }
        };
    }

    private static TouchPadMenuButtonModel FlyBackwardsButton()
    {
        SmoothForward walkStrat = null;
        return new TouchPadMenuButtonModel
        {
            touchAction = (c) =>
            {
                walkStrat = new SmoothForward 
                    {Speed = -walkForwardSpeed / 2, Flat = false, src = GetMoveSrc(c) };
                cameraManager.AddStrategy(walkStrat);
            },
            touchReleaseAction = (c) => { cameraManager.RemoveStrategy(walkStrat); }
        };
    }

    private static TouchPadMenuButtonModel TurnLeftButton()
    {
        ICameraMovementStrategy turnStrat = null;
        return new TouchPadMenuButtonModel
        {
            touchAction = (c) =>
            {
                // SideButtonsSlide, flipped by the sliding toggle, is read at each touch. When it
                // is set, the button strafes left at 1.25 along -X; otherwise it turns left by
                // TurnDegrees.
                if (UserSettings.Instance.SideButtonsSlide.Value)
                {
                    turnStrat = new CameraMovementWalkStrategy(true, GetMoveSrc(c))
                        { MovementVelocity = new Vector3(-walkForwardSpeed / 2, 0, 0) };
                }
                else
                {
                    turnStrat = new SpatialRotate { DegreesToTurn = UserSettings.Instance.TurnDegrees.Value, TurnRight = false };
                }

                cameraManager.AddStrategy(turnStrat);
            },
            touchReleaseAction = (c) => { cameraManager.RemoveStrategy(turnStrat); }
        };
    }

    private static TouchPadMenuButtonModel TurnRightButton()
    {
        ICameraMovementStrategy turnStrat = null;
        return new TouchPadMenuButtonModel
        {
            touchAction = (c) =>
            {
                // Mirrors TurnLeftButton with +X strafing and TurnRight set.
                if (UserSettings.Instance.SideButtonsSlide.Value)
                {
                    turnStrat = new CameraMovementWalkStrategy(true, GetMoveSrc(c))
                        { MovementVelocity = new Vector3(walkForwardSpeed / 2, 0, 0) };
                }
                else
                {
                    turnStrat = new SpatialRotate { DegreesToTurn = UserSettings.Instance.TurnDegrees.Value, TurnRight = true };
                }

                cameraManager.AddStrategy(turnStrat);
            },
            touchReleaseAction = (c) => { cameraManager.RemoveStrategy(turnStrat); }
        };
    }

}
