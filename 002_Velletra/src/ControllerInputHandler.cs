/*
 * Turns one controller's buttons, trackpad and motion into pointing input for the
 * RayPointingHandler that Start takes from the context. Subclasses write the protected button and
 * trackpad settings in UpdateInputValues, and each setting's change event is forwarded as a
 * pressed, released or changed ButtonState. Each frame, Update builds the controller ray, sends an
 * InputState and refreshes those values. It then raises synthetic events: a pen tap when the last
 * raycast hit is very close, and Jerk or SnapDown gestures computed from the last three stored
 * positions. Start must run before Update, because it creates BeamAcceleration and resolves the
 * pointing handler.
 */
using Velletra.Base.Settings;
using UnityEngine;
public abstract class ControllerInputHandler : ControllerAttachment, IInputHandler
{
    /// <summary>
    /// Built in Start from BeamAcceleration1 and BeamAcceleration2, with a selector that keeps
    /// whichever vector has the larger magnitude; Update passes its value into every InputState.
    /// </summary>
    public IReadonlySetting<Vector3> BeamAcceleration;

    public ISetting<Ray> CurrentPointerRay { get; protected set; } = new Setting<Ray>();
    public ISetting<Vector3> BeamAcceleration1 = new Setting<Vector3>();
    public ISetting<Vector3> BeamAcceleration2 = new Setting<Vector3>();

    protected ISetting<bool> TriggerDown = new Setting<bool>(false);
    protected ISetting<bool> GripDown = new Setting<bool>(false);
    protected ISetting<bool> MenuButtonDown = new Setting<bool>(false);
    protected ISetting<bool> TrackpadPressed = new Setting<bool>(false);
    protected ISetting<bool> TrackpadTouched = new Setting<bool>(false);
    protected ISetting<Vector2> TrackpadPos = new Setting<Vector2>(Vector2.zero);

    /// <summary>
    /// Object the pen currently touches; changes to it drive PenTap released and pressed events in
    /// TappedObjectOnChangedEvent.
    /// </summary>
    private ISetting<GameObject> TappedObject = new Setting<GameObject>(null);

    RayPointingHandler pointingHandler;

    /// <summary>
    /// Local positions from the previous three frames, oldest first, used to take finite
    /// differences for velocity, acceleration and jerk.
    /// </summary>
    Vector3 posMinus3;
    Vector3 posMinus2;
    Vector3 posMinus1;
    /// <summary>
    /// Accumulated jerk magnitude; it decays by 0.005 each frame and fires a Jerk gesture once it
    /// passes 0.25.
    /// </summary>
    float totalJerk = 0;
    /// <summary>
    /// Set on the trackpad's touch-down edge so the next position change reports the new position
    /// as its own previous value; release does not clear it, only the next position change does.
    /// </summary>
    bool onTouchDown;
    /// <summary>
    /// Distance the ray origin is moved back along the controller's forward axis.
    /// </summary>
    public const float beamPushback = 0.04f;
    /// <summary>
    /// Time.time of the last registered tap; tap state is re-evaluated only after more than 0.2 s
    /// have passed since then.
    /// </summary>
    float lastTapTime = 0;

    void Start()
    {
        // Ties go to b2; for example, b1=(0,0.3,0) and b2=(0.1,0,0) yields b1.
        BeamAcceleration = new MultiTranslatingSetting<Vector3, Vector3, Vector3>(BeamAcceleration1, BeamAcceleration2, (Vector3 b1, Vector3 b2) =>
        {
            return b1.magnitude > b2.magnitude ? b1 : b2;
        });
        pointingHandler = Context.Get<RayPointingHandler>();

        // Each subscription here is paired with a removal in OnDestroy, so no handler stays
        // attached to the settings after the component is destroyed.
        TriggerDown.ChangedEvent += TriggerDownOnChangedEvent;
        GripDown.ChangedEvent += GripDownOnChangedEvent;
        MenuButtonDown.ChangedEvent += MenuButtonDownOnChangedEvent;
        TrackpadPressed.ChangedEvent += TrackpadPressedOnChangedEvent;
        TrackpadPos.ChangedEvent += TrackpadPosOnChangedEvent;
        TappedObject.ChangedEvent += TappedObjectOnChangedEvent;
        TrackpadTouched.ChangedEvent += TrackpadTouchedOnChangedEvent;
    }
    private void OnDestroy()
    {
        TriggerDown.ChangedEvent -= TriggerDownOnChangedEvent;
        GripDown.ChangedEvent -= GripDownOnChangedEvent;
        MenuButtonDown.ChangedEvent -= MenuButtonDownOnChangedEvent;
        TrackpadPressed.ChangedEvent -= TrackpadPressedOnChangedEvent;
        TrackpadPos.ChangedEvent -= TrackpadPosOnChangedEvent;
        TappedObject.ChangedEvent -= TappedObjectOnChangedEvent;
        TrackpadTouched.ChangedEvent -= TrackpadTouchedOnChangedEvent;
    }
    void TriggerDownOnChangedEvent (bool down, bool oldDown)
    {
        // Trigger maps to the Execute category and the menu button to SecondaryExecute; grip and
        // trackpad use Other.
        var triggeridentifier = new ButtonPressIdentifier(ButtonPressIdentifier.PressableButtons.Trigger, ButtonIdentifier.ButtonCategory.Execute);
        pointingHandler.ReceiveButtonEvent(new ButtonState(triggeridentifier, down ? ButtonState.CurrButtonState.Pressed : ButtonState.CurrButtonState.Released));
    }
    void MenuButtonDownOnChangedEvent(bool down, bool oldDown)
    {
        var triggeridentifier = new ButtonPressIdentifier(ButtonPressIdentifier.PressableButtons.AppMenu, ButtonIdentifier.ButtonCategory.SecondaryExecute);
        pointingHandler.ReceiveButtonEvent(new ButtonState(triggeridentifier, down ? ButtonState.CurrButtonState.Pressed : ButtonState.CurrButtonState.Released));
    }
    void GripDownOnChangedEvent(bool down, bool oldDown)
    {
        var triggeridentifier = new ButtonPressIdentifier(ButtonPressIdentifier.PressableButtons.Grip, ButtonIdentifier.ButtonCategory.Other);
        pointingHandler.ReceiveButtonEvent(new ButtonState(triggeridentifier, down ? ButtonState.CurrButtonState.Pressed : ButtonState.CurrButtonState.Released));
    }
    void TrackpadPressedOnChangedEvent(bool down, bool oldDown)
    {
        var triggeridentifier = new ButtonPressIdentifier(ButtonPressIdentifier.PressableButtons.DPadPress, ButtonIdentifier.ButtonCategory.Other);
        pointingHandler.ReceiveButtonEvent(new ButtonState(triggeridentifier, down ? ButtonState.CurrButtonState.Pressed : ButtonState.CurrButtonState.Released));
    }
    void TrackpadTouchedOnChangedEvent(bool down, bool oldDown)
    {
        var triggeridentifier = new ButtonPressIdentifier(ButtonPressIdentifier.PressableButtons.DPadTouch, ButtonIdentifier.ButtonCategory.Other);
        pointingHandler.ReceiveButtonEvent(new ButtonState(triggeridentifier, down ? ButtonState.CurrButtonState.Pressed : ButtonState.CurrButtonState.Released));

        if (down)
            onTouchDown = true;
    }
    void TrackpadPosOnChangedEvent(Vector2 newvalue, Vector2 oldvalue)
    {
        var triggeridentifier = new ButtonPressIdentifier(ButtonPressIdentifier.PressableButtons.DPadTouch, ButtonIdentifier.ButtonCategory.Other);
        // Example: a touch begins at (0.5,0.2), and the previous touch ended at (-0.4,0); the
        // first change reports (0.5,0.2) as both new and old, so no movement is reported across
        // the lift.
        pointingHandler.ReceiveButtonEvent(new ButtonState(triggeridentifier, ButtonState.CurrButtonState.Changed, new AxisStateData(newvalue, onTouchDown ? newvalue : oldvalue)));
        onTouchDown = false;
    }
    void TappedObjectOnChangedEvent(GameObject newvalue, GameObject oldvalue)
    {
        // A switch straight from one object to another sends Released and then Pressed, so the
        // handler sees a fresh tap; a switch to or from null sends only one of the two.
        if (oldvalue != null)
        {
            var triggeridentifier = new ButtonPressIdentifier(ButtonPressIdentifier.PressableButtons.PenTap, ButtonIdentifier.ButtonCategory.Other);
            pointingHandler.ReceiveButtonEvent(new ButtonState(triggeridentifier, ButtonState.CurrButtonState.Released));
        }

        if (newvalue != null)
        {
            var triggeridentifier = new ButtonPressIdentifier(ButtonPressIdentifier.PressableButtons.PenTap, ButtonIdentifier.ButtonCategory.Other);
            pointingHandler.ReceiveButtonEvent(new ButtonState(triggeridentifier, ButtonState.CurrButtonState.Pressed));
        }
    }
    void Update()
    {
        // The ray starts at the controller and points along its forward axis, with its origin then
        // pulled 0.04 behind the controller position.
        Ray currWandRay = new Ray(transform.position, transform.forward);
        currWandRay.origin -= transform.forward * beamPushback;
        CurrentPointerRay.Value = currWandRay;

        // Same direction as the main ray, with the origin raised 0.02 along the controller's up
        // axis.
        var currWandFlatRay = new Ray(currWandRay.origin + transform.up * 0.02f, currWandRay.direction);

        // Without an eye-position camera, cam is null and the mask falls back to 0.
        Camera cam = Singletons.EyePosition()?.GetComponentInChildren<Camera>(true);
        int extraMask = cam?.cullingMask ?? 0;
        // On spatial AR devices the camera mask is replaced: the calibration masks while floor
        // picking is ManuallyCalibrating, and the AR raycasting layer mask otherwise.
        if (DeviceInfo.Info.HasSpatialAr)
        {
            extraMask = Singletons.GlobalDataContainer().Get<ARDataContainer>().FloorPickingState.Value == ARDataContainer.FloorCalibrationState.ManuallyCalibrating ?
                Singletons.GlobalDataContainer().Get<ARDataContainer>().ArCalibrationMasks : Layers.ArRaycastingLayerMask;
        }
        pointingHandler.ReceiveInputs(new InputState(cam, currWandRay, currWandFlatRay, extraMask, transform.position, transform.eulerAngles, BeamAcceleration.Value));

        UpdateInputValues();

        // Within 0.2 s of the last tap, TappedObject keeps its value, so a tap lasts at least that
        // long. After that, a hit closer than 0.076 sets it and re-stamps lastTapTime; any other
        // result clears it to null.
        if (Time.time - lastTapTime > 0.2f)
        {
            var lastPointingState = Context.Get<ModeInteractor>().LastPointingState;
            if (lastPointingState.ObjectRaycastedTo != null && lastPointingState.HitDistance < 0.076f)
            {
                lastTapTime = Time.time;
                TappedObject.Value = lastPointingState.ObjectRaycastedTo;
            }
            else
            {
                TappedObject.Value = null;
            }
        }

        #region Jerking up/down motion

        // Decay is applied before this frame's jerk is added, and the total is clamped so it never
        // goes below zero.
        totalJerk = Mathf.Max(0, totalJerk - 0.005f);
        Vector3 pos = transform.localPosition;
        // With positions p3, p2, p1 and pos, the jerk works out to pos - 3·p1 + 3·p2 - p3, the
        // third difference per frame rather than per second.
        var v1 = posMinus2 - posMinus3;
        var v2 = posMinus1 - posMinus2;
        var currDiff = pos - posMinus1;
        var acceleration = v2 - v1;
        var jerk = currDiff - v2 - acceleration;
        totalJerk += jerk.magnitude;

        // Example: a single-frame jerk of 0.3 exceeds 0.25, fires the gesture and resets the
        // total; Pressed and Released are sent in the same frame.
        if (totalJerk > 0.25f)
        {
            totalJerk = 0;
            var triggeridentifier = new ButtonPressIdentifier(ButtonPressIdentifier.PressableButtons.Jerk, ButtonIdentifier.ButtonCategory.Other);
            pointingHandler.ReceiveButtonEvent(new ButtonState(triggeridentifier, ButtonState.CurrButtonState.Pressed));
            pointingHandler.ReceiveButtonEvent(new ButtonState(triggeridentifier, ButtonState.CurrButtonState.Released));
        }
        // SnapDown needs an upward step of more than 0.1 this frame, a downward step of more than
        // 0.1 two steps earlier (v1), and the ray pointing mostly upward.
        if (currDiff.y > .1f && v1.y < -.1f)
        {
            if (currWandRay.direction.y > .5f)
            {
                var triggeridentifier = new ButtonPressIdentifier(ButtonPressIdentifier.PressableButtons.SnapDown, ButtonIdentifier.ButtonCategory.Other);
                pointingHandler.ReceiveButtonEvent(new ButtonState(triggeridentifier, ButtonState.CurrButtonState.Pressed));
                pointingHandler.ReceiveButtonEvent(new ButtonState(triggeridentifier, ButtonState.CurrButtonState.Released));
            }

        }

        // History is shifted only after every check, so the next frame's differences include this
        // frame's position.
        posMinus3 = posMinus2;
        posMinus2 = posMinus1;
        posMinus1 = pos;

        #endregion
    }
    /// <summary>
    /// Hook where subclasses write the protected button and trackpad settings each frame; the
    /// default does nothing.
    /// </summary>
    protected virtual void UpdateInputValues() { }

}
