/*
 * Turns Unity touch input each frame into button events and a screen-space pointer ray. Update
 * maps the current touches to a single ButtonState chosen by finger count or tap count, and casts
 * a pointing ray at the first finger's position. It then compares that state with the previous
 * frame's to send press, changed or released events. Each ray and event goes first to the
 * RayPointingHandler, and only when that handler does not take it, to the desktop scene's
 * TouchInputHandler. A single finger held nearly still for over a second also fires one long-tap
 * press and release. Start must run before Update, since it creates CurrentPointerRay and looks up
 * the pointing handler.
 */
using Velletra.Base.Settings;
using System;
using UnityEngine;

public class TouchUIInputHandler : ControllerAttachment, IInputHandler
{
    private RayPointingHandler pointingHandler;
    private ButtonState baseLivePress = null;
    private Vector2? livePressLocation = null;
    public ISetting<Ray> CurrentPointerRay { get; private set; }

    private float totalPressedDownMovement = 0;
    private double initialPressDownTime = 0;

    /// <summary>
    /// Long-press limits: accumulated movement below 40 touch-position units (pixels) and a hold
    /// above 1 second. After a fresh single touch, processing is held off for 0.025 seconds.
    /// </summary>
    const float longPressDistanceBuffer = 40;
    const float longPressTimerBuffer = 1f;
    const float numTouchBufferTime = 0.025f;

    bool longPressSent = false; //used for long press event trigger so it doesn't trigger multiple times

    void Start()
    {
        CurrentPointerRay = new Setting<Ray>();
        pointingHandler = Context.Get<RayPointingHandler>();
        baseLivePress = null;
        gameObject.AddComponent<AndroidPenUIInputHandler>().SetContext(Context);
    }

    double doNotProcessIfBeforeTime = double.MinValue;

    void Update()
    {
        // A new single touch resets the long-press tracking. If a second finger lands within the
        // buffer window, the first processed frame already sees two touches, so no one-finger
        // press is emitted.
        if (Input.touches.Length == 1 && Input.touches[0].phase == TouchPhase.Began) {
            doNotProcessIfBeforeTime = Time.time + numTouchBufferTime;
            totalPressedDownMovement = 0;
            initialPressDownTime = Time.time;
            longPressSent = false;
        }



        if (Time.time < doNotProcessIfBeforeTime)
            return;

        var livePress = convertTouchesToButtonPress(Input.touches);

        //process pointing events
        if (livePressLocation != null && livePressLocation.HasValue)
        {
            var pos = livePressLocation.Value;
            // A ray starting at z = -100 and pointing along +z through the touch's screen
            // position, tested against the screen UI layer.
            var r = new Ray(new Vector3(pos.x, pos.y, -100f), new Vector3(0f, 0f, 1f));
            CurrentPointerRay.Value = r;;
            var pointingReceived = pointingHandler.ReceiveInputs(new InputState(default, CurrentPointerRay.Value, CurrentPointerRay.Value, Layers.ScreenUiLayerMask, pos, rayCast: true));

            // Desktop projects need to be handled separately so send it along
            if (pointingReceived == false)
            {
                Singletons.DesktopScenePointerContext().Get<TouchInputHandler>().ReceivePointingEvent(pos);
            }
        }

        // baseLivePress holds the previous frame's press, so the next frame's diff can detect
        // release, change or swap.
        baseLivePress = GetLivePressAndSend(livePress, baseLivePress);
    }


    void ReceiveButtonEvent(ButtonState buttonState)
    {
        // Frames with no recognized press produce null, and nothing is routed for them.
        if (buttonState == null)
            return;

        // Give clients the first chance to use the touch inputs
        var buttonReceived = pointingHandler.ReceiveButtonEvent(buttonState);

        // Desktop projects need to be handled separately so send it along
        if (buttonReceived == false)
        {
            Singletons.DesktopScenePointerContext().Get<TouchInputHandler>().ReceiveButtonEvent(buttonState);
        }
    }

    private ButtonState convertTouchesToButtonPress(Touch[] touches)
    {
        switch (touches.Length)
        {
            case 1:
                // With one finger, tapCount 0 or 1 is an ordinary touch or drag, 2 is a double tap
                // and 3 or more a triple tap. Only the first case tracks movement and long
                // presses.
                var previousPressLocation = livePressLocation;
                livePressLocation = new Vector2(touches[0].position.x, touches[0].position.y);
                if (touches[0].tapCount <= 1)
                {
                    // Movement accumulates frame to frame; a null previous location means a new
                    // press, so the total restarts at zero.
                    if (previousPressLocation != null)
                        totalPressedDownMovement += (touches[0].position - previousPressLocation.Value).magnitude;
                    else
                        totalPressedDownMovement = 0;

                    // Example: held 1.2 s after moving 10 px gives 1.2 > 1, and the long tap fires
                    // once. After moving 50 px the time counts as 0, so it never fires for that
                    // press.
                    float timePressedDown = totalPressedDownMovement < longPressDistanceBuffer ? ((float)(Time.time - initialPressDownTime))  : 0f;
                    if (!longPressSent && timePressedDown > longPressTimerBuffer)
                    {
                        TriggerLongPressEvent();
                        longPressSent = true;
                    }


                    return new ButtonState(new ButtonPressIdentifier(ButtonPressIdentifier.PressableButtons.OneFingerTouch,
                                                                     ButtonIdentifier.ButtonCategory.Execute),
                                           ButtonState.CurrButtonState.Pressed,
                                           new TouchStateData(touches[0].deltaPosition,
                                                              totalPressedDownMovement > longPressDistanceBuffer));
                }
                else if(touches[0].tapCount == 2)
                {
                    return new ButtonState(new ButtonPressIdentifier(ButtonPressIdentifier.PressableButtons.OneFingerDoubleTap,
                                                                     ButtonIdentifier.ButtonCategory.Other),
                                           ButtonState.CurrButtonState.Pressed,
                                           null);
                }
                else if(touches[0].tapCount >= 3)
                {
                    return new ButtonState(new ButtonPressIdentifier(ButtonPressIdentifier.PressableButtons.OneFingerTripleTap,
                                                                  ButtonIdentifier.ButtonCategory.Other),
                                        ButtonState.CurrButtonState.Pressed,
                                        null);
                }
                return null;
            case 2:
                // Two fingers restart the long-press timer and movement total. The pointer follows
                // the first finger, and the event carries both positions and deltas.
                livePressLocation = new Vector2(touches[0].position.x, touches[0].position.y);
                initialPressDownTime = Time.time;
                totalPressedDownMovement = 0;
                var twoData = new TwoTouchStateData(Input.touches[0].position, Input.touches[0].deltaPosition, Input.touches[1].position, Input.touches[1].deltaPosition);
                return new ButtonState(new ButtonPressIdentifier(ButtonPressIdentifier.PressableButtons.TwoFingerTouch, ButtonIdentifier.ButtonCategory.Other), ButtonState.CurrButtonState.Pressed, twoData);
            case 3:
                livePressLocation = new Vector2(touches[0].position.x, touches[0].position.y);
                return new ButtonState(new ButtonPressIdentifier(ButtonPressIdentifier.PressableButtons.ThreeFingerTouch, ButtonIdentifier.ButtonCategory.Other), ButtonState.CurrButtonState.Pressed, null);
            case 4:
                livePressLocation = new Vector2(touches[0].position.x, touches[0].position.y);
                return new ButtonState(new ButtonPressIdentifier(ButtonPressIdentifier.PressableButtons.FourFingerTouch, ButtonIdentifier.ButtonCategory.Other), ButtonState.CurrButtonState.Pressed, null);
        }

        // Zero or more than four touches clear the location, so no ray is cast, and the diff
        // releases any live press.
        livePressLocation = null;
        return null;
    }

    /// <summary>
    /// Example: a one-finger press sends Pressed; moving it sends Changed; adding a finger sends
    /// the one-finger Released then the two-finger Pressed; lifting all fingers sends the
    /// two-finger Released. Button identity decides whether a press counts as continuing, so a
    /// touch that turns into a double tap is also released and re-pressed.
    /// </summary>
    ButtonState GetLivePressAndSend(ButtonState newPress, ButtonState oldlivePress)
    {
        if (newPress == null)
        {
            if (oldlivePress != null)
            {
                oldlivePress.State = ButtonState.CurrButtonState.Released;
                this.ReceiveButtonEvent(oldlivePress);
            }
            return null;
        }
        else
        {
            if (oldlivePress == null)
            {
                this.ReceiveButtonEvent(newPress);
                return newPress;
            }

            // With the same button and no movement, nothing is sent, but the new press is still
            // returned so its latest data is kept.
            if (newPress.Button.Equals(oldlivePress.Button))
            {
                //check to call "Changed" if there where touch position changes
                if ((newPress?.StateData is TouchStateData && (newPress.StateData as TouchStateData).Delta.magnitude > 0) ||
                    (newPress?.StateData is TwoTouchStateData && ((newPress.StateData as TwoTouchStateData).DeltaPosA.magnitude > 0 || (newPress.StateData as TwoTouchStateData).DeltaPosB.magnitude > 0)))
                {
                    newPress.State = ButtonState.CurrButtonState.Changed;
                    this.ReceiveButtonEvent(newPress);
                }

                return newPress;
            }
            else
            {
                // The old press is always released before the new one is sent, so receivers never
                // see two live touch buttons at once.
                oldlivePress.State = ButtonState.CurrButtonState.Released;
                this.ReceiveButtonEvent(oldlivePress);
                this.ReceiveButtonEvent(newPress);
                return newPress;
            }
        }
    }

    void TriggerLongPressEvent()
    {
        // Sent as an immediate press and release through the same routing, separate from the
        // one-finger press that stays held.
        var longPress = new ButtonState(new ButtonPressIdentifier(ButtonPressIdentifier.PressableButtons.OneFingerLongTap, ButtonIdentifier.ButtonCategory.SecondaryExecute), ButtonState.CurrButtonState.Pressed, null);
        ReceiveButtonEvent(longPress);
        longPress.State = ButtonState.CurrButtonState.Released;
        ReceiveButtonEvent(longPress);
    }
}
