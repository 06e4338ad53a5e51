/*
 * Maps a Tilt Five wand's inputs onto the shared controller input values on each update, and turns
 * the camera while face buttons are held. The hand given by the context picks which wand is read.
 * Pressing X adds a left-turn rotate strategy to the camera manager and releasing X removes it; A
 * does the same for a right turn.
 */
using HTC.UnityPlugin.Vive;
using TiltFive;
using UnityEngine;
using AtmosphericHeightFog;

using Velletra.EngineConnector;
using Velletra.EngineConnector.CameraSystem;

public class Tilt5InputHandler : ControllerInputHandler
{
    /// <summary>
    /// Holds the strategy added on press so the same instance can be removed on release.
    /// </summary>
    private SpatialRotate leftTurnStrat;
    private SpatialRotate rightTurnStrat;
    protected override void UpdateInputValues()
    {
        ControllerIndex controllerIndex = this.Context.ControllerType == ContextIdentifier.ControllerType.LeftHand ? ControllerIndex.Left : ControllerIndex.Right;
        // The analog trigger is thresholded: 0.4 reads as up and 0.6 as down.
        TriggerDown.Value = TiltFive.Input.GetTrigger(controllerIndex) > 0.5f;
        MenuButtonDown.Value = TiltFive.Input.GetButton(TiltFive.Input.WandButton.One, controllerIndex);
        GripDown.Value = TiltFive.Input.GetButton(TiltFive.Input.WandButton.Two, controllerIndex);
        // Any non-zero stick tilt counts as touched, with no dead zone; the wand has no pad click,
        // so pressed is always false.
        TrackpadTouched.Value = !TiltFive.Input.GetStickTilt(controllerIndex).Equals(Vector2.zero);
        TrackpadPressed.Value = false;
        TrackpadPos.Value = TiltFive.Input.GetStickTilt(controllerIndex);

        bool menuPressed = TiltFive.Input.GetButtonDown(TiltFive.Input.WandButton.X, controllerIndex);
        bool menuUnpressed = TiltFive.Input.GetButtonUp(TiltFive.Input.WandButton.X, controllerIndex);
        
        SpatialCameraDataManager cam = Singletons.EyePosition().GetComponent<SpatialCameraStateContainer>().CameraManager;
        
        if (menuPressed)
        {
            // Turn degrees are read at press time, so a settings change takes effect from the next
            // press.
            leftTurnStrat = new SpatialRotate { DegreesToTurn = UserSettings.Instance.TurnDegrees.Value, TurnRight = false};
            cam.AddStrategy(leftTurnStrat);
        }
        else if (menuUnpressed)
        {
            cam.RemoveStrategy(leftTurnStrat);
        }
        
        bool trackPressed = TiltFive.Input.GetButtonDown(TiltFive.Input.WandButton.A, controllerIndex);
        bool trackUnpressed = TiltFive.Input.GetButtonUp(TiltFive.Input.WandButton.A, controllerIndex);

        if (trackPressed)
        {
            rightTurnStrat = new SpatialRotate { DegreesToTurn = UserSettings.Instance.TurnDegrees.Value, TurnRight = true};
            cam.AddStrategy(rightTurnStrat);
        }
        else if (trackUnpressed)
        {
            cam.RemoveStrategy(rightTurnStrat);
        }
    }
}
