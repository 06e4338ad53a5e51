/*
 * Turns a pen that Unity reports as the left mouse button into one-finger touch gestures, but only
 * on touch-capable devices in frames with no finger touches. Each Update rebuilds the pointer ray
 * from the mouse position. It then runs CheckAndroidPenPress for touch, long tap, double tap and
 * triple tap in that fixed order and adds a drag event while the button is held and moving.
 * Finally it hands the ray and each collected event to the UI pointing handler, falling back to
 * the desktop scene's touch handler when that returns false. The four gestures share
 * previousTapsCount and previousTapTime, and a count more than half a second old is cleared at the
 * start of each frame.
 */
using System;
using System.Collections.Generic;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;

public class AndroidPenUIInputHandler : ControllerAttachment, IInputHandler
{
    private ISetting<bool> sendingLongPress                                                                                                                  = new Setting<bool>();
    /// <summary>
    /// Start must seed all four gesture keys, because CheckAndroidPenPress indexes this dictionary
    /// directly and a missing key throws KeyNotFoundException. Members are assigned through the
    /// indexer, so ButtonPressState is a reference type and those writes change the stored object.
    /// </summary>
    private Dictionary<ButtonPressIdentifier.PressableButtons, MouseUIInputHandler.ButtonPressState> currentAndroidPenButtonStates                        = new Dictionary<ButtonPressIdentifier.PressableButtons, MouseUIInputHandler.ButtonPressState>();
    
    public RayPointingHandler                pointingHandler;
    /// <summary>
    /// Looked up on every access, so a TouchUIInputHandler must sit on the same GameObject; Update
    /// writes the new ray into its setting.
    /// </summary>
    public ISetting<Ray>                     CurrentPointerRay                               => GetComponent<TouchUIInputHandler>().CurrentPointerRay;

    /// <summary>
    /// Sum of mouse axis magnitudes while the button is held. It is cleared only on a frame that
    /// has movement with the button up, not on a new press, and a long tap needs it below 5.
    /// </summary>
    float totalPressedDownMovement;
    double initialPressDownTime;
    const float longPressTimerBuffer                  = 1;
    
    /// <summary>
    /// Taps released in the current sequence. At 0, touch and long tap pass; at 1, double tap
    /// passes; at 2, triple tap passes; at 3, nothing passes until the half-second reset.
    /// </summary>
    int previousTapsCount                             = 0;
    float previousTapTime;
    
    void Start()
    {
        // Setup pen button states
        currentAndroidPenButtonStates[ButtonPressIdentifier.PressableButtons.OneFingerTouch] = new MouseUIInputHandler.ButtonPressState(false, Vector2.zero);
        currentAndroidPenButtonStates[ButtonPressIdentifier.PressableButtons.OneFingerLongTap] = new MouseUIInputHandler.ButtonPressState(false, Vector2.zero);
        currentAndroidPenButtonStates[ButtonPressIdentifier.PressableButtons.OneFingerDoubleTap] = new MouseUIInputHandler.ButtonPressState(false, Vector2.zero);
        currentAndroidPenButtonStates[ButtonPressIdentifier.PressableButtons.OneFingerTripleTap] = new MouseUIInputHandler.ButtonPressState(false, Vector2.zero);

        pointingHandler = Context.Get<RayPointingHandler>();

        sendingLongPress.ChangedEvent += OnSendingLongPressChanged;
    }

    void Update()
    {
        // Skips the frame when the device reports no touch support or when finger touches exist,
        // leaving those to the touch handlers.
        if (!DeviceInfo.Info.HasTouch || Input.touches.Length > 0) return;

        // Always update the current pointer ray every frame regardless of what interactions there are.
        var pointerRay = Singletons.CurrentScreenViewCamera.ScreenPointToRay(Input.mousePosition);
        CurrentPointerRay.Value = pointerRay;
        
        List<ButtonState> penPresses = new List<ButtonState>();

        // Example: with the last release at 10.0 s, a frame at 10.6 s resets the count, so the
        // next press starts as a plain touch.
        if (Time.time - previousTapTime > 0.5f)
        {
            previousTapsCount = 0;            
        }
        
        // Lets check the pen button states
        CheckAndroidPenPress(ButtonPressIdentifier.PressableButtons.OneFingerTouch,penPresses, ButtonIdentifier.ButtonCategory.Execute);
        CheckAndroidPenPress(ButtonPressIdentifier.PressableButtons.OneFingerLongTap,penPresses, ButtonIdentifier.ButtonCategory.SecondaryExecute);
        CheckAndroidPenPress(ButtonPressIdentifier.PressableButtons.OneFingerDoubleTap,penPresses, ButtonIdentifier.ButtonCategory.Execute);
        CheckAndroidPenPress(ButtonPressIdentifier.PressableButtons.OneFingerTripleTap,penPresses, ButtonIdentifier.ButtonCategory.Execute);

        // Drag events use Unity's Mouse X/Y axis deltas and are queued after any press or release
        // collected above.
        Vector2 delta = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
        if (delta.magnitude > 0)
        {
            if (Input.GetMouseButton(0))
            {
                totalPressedDownMovement += delta.magnitude;
                penPresses.Add(new ButtonState(new ButtonPressIdentifier(ButtonPressIdentifier.PressableButtons.OneFingerTouch, ButtonIdentifier.ButtonCategory.Execute), ButtonState.CurrButtonState.Changed, new AxisStateData(delta, new Vector2(0, 0))));
            }
            else
            {
                totalPressedDownMovement = 0;
            }
        }
        
        // Feed the right hand beams into the input handlers
        if (!pointingHandler.ReceiveInputs(new InputState(null, pointerRay, pointerRay, Layers.ScreenUiLayerMask)))
        {
            Singletons.DesktopScenePointerContext().Get<TouchInputHandler>().ReceivePointingEvent(Input.mousePosition);
        }

        foreach (ButtonState press in penPresses)
        {
            // An event the UI handler returns false for reaches the desktop scene only while
            // ModeInteractor reports no mouse down; otherwise it is dropped.
            if (!pointingHandler.ReceiveButtonEvent(press))
            {
                // Send event to the 3d context, as we are in full screen mode. 
                if (!Context.Get<ModeInteractor>().MouseDown)
                {                
                    Singletons.DesktopScenePointerContext().Get<TouchInputHandler>().pointingHandler.ReceiveButtonEvent(press);
                }
            }
        }
    }

    /// <summary>
    /// Latched: once the pen has moved more than 4 (as HelperFunctions.FromTo measures) from
    /// StartDownPos, the flag stays true until the gesture's state object is replaced.
    /// </summary>
    bool AndroidPenButtonMovedBeyondDragDistance(ButtonPressIdentifier.PressableButtons button)
    {
        if (currentAndroidPenButtonStates[button].DragDistanceExceeded) return true;
        
        if (HelperFunctions.FromTo(Input.mousePosition, (Vector3)currentAndroidPenButtonStates[button].StartDownPos).magnitude > 4)
        {
            currentAndroidPenButtonStates[button].DragDistanceExceeded = true;
            return true;
        }
        return false;
    }

    
    // This recognizes a left mouse press.
    bool CheckAndroidPenPress(ButtonPressIdentifier.PressableButtons button, List<ButtonState> presses, ButtonIdentifier.ButtonCategory category = ButtonIdentifier.ButtonCategory.Other)
    {
        // The gesture logic runs only when the button differs from the state stored for this
        // gesture, so each gesture emits at most one event per transition; either path returns the
        // current button state.
        var mouseDown = Input.GetMouseButton(0);

        if (currentAndroidPenButtonStates[button].Down != mouseDown)
        {
            var pressState = new ButtonState(new ButtonPressIdentifier(button, category), (mouseDown ? ButtonState.CurrButtonState.Pressed : ButtonState.CurrButtonState.Released));
            // A release that stayed within the drag distance gets ClickStateData with no
            // modifiers, while a dragged release keeps the EmptyStateData default.
            if (!mouseDown)
            {
                if (!AndroidPenButtonMovedBeyondDragDistance(button))
                    pressState.StateData = new ClickStateData(false, false, false);
            }

            switch (button)
            {
                case ButtonPressIdentifier.PressableButtons.OneFingerTouch:
                    // A plain touch is reported only at the start of a sequence. Its press starts
                    // the long-tap clock and its release sets the count to 1.
                    if (previousTapsCount == 0)
                    {
                        presses.Add(pressState);
                        // The new state object also clears StartDownPos and DragDistanceExceeded.
                        currentAndroidPenButtonStates[button] = new MouseUIInputHandler.ButtonPressState(mouseDown, Vector2.zero);

                        if (mouseDown)
                        {
                            currentAndroidPenButtonStates[button].StartDownPos = Input.mousePosition;
                            initialPressDownTime = Time.time;
                        }
                        else
                        {
                            previousTapsCount++;
                            previousTapTime = Time.time;
                        }
                    }
                    break;
                case ButtonPressIdentifier.PressableButtons.OneFingerLongTap:
                    // Example: pressed at 5.0 s with total movement 2, the held pen sends a
                    // SecondaryExecute press at 6.1 s. The same conditions gate its release, so
                    // that release is sent only while the count is 0.
                    if (previousTapsCount == 0 && (Time.time - initialPressDownTime) > longPressTimerBuffer && totalPressedDownMovement < 5)
                    {
                        presses.Add(pressState);
                        currentAndroidPenButtonStates[button] = new MouseUIInputHandler.ButtonPressState(mouseDown, Vector2.zero);

                        if (mouseDown)
                        {
                            currentAndroidPenButtonStates[button].StartDownPos = Input.mousePosition;
                        }
                        else
                        {
                            previousTapsCount++;
                            previousTapTime = Time.time;
                        }
                    }
                    break;
                case ButtonPressIdentifier.PressableButtons.OneFingerDoubleTap:
                    // The second press must come within half a second of the previous release; its
                    // release sets the count to 2 and restarts the clock.
                    if (previousTapsCount == 1 && Time.time - previousTapTime < 0.5f)
                    {
                        presses.Add(pressState);
                        currentAndroidPenButtonStates[button] = new MouseUIInputHandler.ButtonPressState(mouseDown, Vector2.zero);

                        if (mouseDown)
                        {
                            currentAndroidPenButtonStates[button].StartDownPos = Input.mousePosition;
                        }
                        else
                        {
                            previousTapsCount++;
                            previousTapTime = Time.time;
                        }
                    }
                    break;
                case ButtonPressIdentifier.PressableButtons.OneFingerTripleTap:
                    // The second clause lets the release of an already sent triple press through
                    // even if the count was cleared while the pen was held.
                    if ((previousTapsCount == 2 && Time.time - previousTapTime < 0.5f) || (!mouseDown && currentAndroidPenButtonStates[button].Down))
                    {
                        presses.Add(pressState);
                        currentAndroidPenButtonStates[button] = new MouseUIInputHandler.ButtonPressState(mouseDown, Vector2.zero);

                        if (mouseDown)
                        {
                            currentAndroidPenButtonStates[button].StartDownPos = Input.mousePosition;
                        }
                        else
                        {
                            // Set to 3 so that no gesture matches until the half-second reset.
                            previousTapsCount = 3;
                            previousTapTime = Time.time;
                        }
                    }
                    break;
                default:
                    // Only the four seeded gestures are handled; any other button throws.
                    throw new ArgumentOutOfRangeException(nameof(button), button, null);
            }
            return mouseDown;
        }

        return mouseDown;
    }

    void OnSendingLongPressChanged(bool n, bool o)
    {
        if (n)
        {
            var pressState = new ButtonState(new ButtonPressIdentifier(ButtonPressIdentifier.PressableButtons.OneFingerLongTap, ButtonIdentifier.ButtonCategory.SecondaryExecute), ButtonState.CurrButtonState.Pressed);
        }
    }
}
