using System;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Screen UI pointer for desktop: reads mouse buttons, drags, double clicks and scroll, and decides
/// whether the screen UI or the 3D scene gets each event.
/// </summary>
public class MouseUIInputHandler : ControllerAttachment, IInputHandler
{
    public enum ButtonIdEnum
    {
        Left = 0,
        Right = 1,
        Center = 2,
    }

    /// <summary>
    /// Per button press data; StartDownPos is where the press began and DragDistanceExceeded stays
    /// true for the rest of that press once set.
    /// </summary>
    public class ButtonPressState
    {
        public bool Down;
        public Vector2 StartDownPos;
        public bool DragDistanceExceeded;

        public ButtonPressState(bool down, Vector2 startDownPos)
        {
            Down = down;
            StartDownPos = startDownPos;
        }
    }

    private RayPointingHandler pointingHandler;

    private Dictionary<ButtonPressIdentifier.PressableButtons, ButtonPressState> currentButtonStates =
        new Dictionary<ButtonPressIdentifier.PressableButtons, ButtonPressState>();

    public Vector2 previousScreenPos = Vector2.zero;
    /// <summary>
    /// Initialised to the start time in Start so the very first click cannot be read as the second
    /// half of a double click.
    /// </summary>
    private TimeSpan lastLeftButtonPressCompleteTime;
    private Vector2 lestLeftButtonPressLocation;
    
    public ISetting<Ray> CurrentPointerRay { get; private set; }
    
    public bool ButtonLocked(ButtonIdentifier button)
    {
        return Context.Get<ModeInteractor>().ButtonIsDown(button);
    }

    private void Start()
    {
        lastLeftButtonPressCompleteTime = TimeSpan.FromSeconds(Time.time);
        CurrentPointerRay = new Setting<Ray>();
        pointingHandler = Context.Get<RayPointingHandler>();
		
        // Every button used by CheckPress and ButtonMovedBeyondDragDistance must have an entry
        // here, or the dictionary lookup throws.
        currentButtonStates[ButtonPressIdentifier.PressableButtons.LeftMouse] = new ButtonPressState(false, Vector2.zero);
        currentButtonStates[ButtonPressIdentifier.PressableButtons.RightMouse] = new ButtonPressState(false, Vector2.zero);
        currentButtonStates[ButtonPressIdentifier.PressableButtons.MiddleMouse] = new ButtonPressState(false, Vector2.zero);
    }

    private bool init = false;
    
    private void Update()
    {
        //composition is to do with the ime, for example when writing an asian character on the keyboard. if the ime is on and users starts typing
        //committing the first string for IME will be 0
        if (Input.imeCompositionMode == IMECompositionMode.On && Input.compositionString != "")
        {
            // While an IME composition is open all mouse handling is skipped for the frame,
            // matching the keyboard handler.
            return;
        }
        
        if (!init)
        {
            // Seeds the previous position on the first frame so the first delta is not the whole
            // distance from the origin.
            previousScreenPos = Input.mousePosition;
            init = true;
        }

        // Screen UI ray runs straight along +z from the cursor's pixel position at z = -100, so it
        // hits screen space UI under the cursor.
        CurrentPointerRay.Value = new Ray(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -100), new Vector3(0,0,1));

        var buttonEvents = new List<ButtonState>();

        // Press and release events are collected first and sent only after pointing input is
        // updated below, so UI hover state is current when the click is handled.
        CheckPress(ButtonIdEnum.Left, ButtonPressIdentifier.PressableButtons.LeftMouse, buttonEvents);
        CheckPress(ButtonIdEnum.Right, ButtonPressIdentifier.PressableButtons.RightMouse, buttonEvents);
        CheckPress(ButtonIdEnum.Center, ButtonPressIdentifier.PressableButtons.MiddleMouse, buttonEvents);
        

        //mouse delta is reset every frame
        var mouseDelta = (new Vector2(Input.mousePosition.x, Input.mousePosition.y) - previousScreenPos) * .1f;
        var mouseAxisDelta = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
        
        previousScreenPos = Input.mousePosition;
        //send mouse delta to trigger drag commands
        // axis and delta seems to be the same
        // not 0 and has exceeded threshold, 4 pixels
        if (mouseDelta.magnitude > 0)
        {
            // Drag events only begin once the button has moved more than 4 pixels from where it
            // went down, so a slightly shaky click is not a drag.
            if (Input.GetMouseButton((int)ButtonIdEnum.Left)
                && ButtonMovedBeyondDragDistance(ButtonPressIdentifier.PressableButtons.LeftMouse))
            {
                buttonEvents.Add(new ButtonState(
                    new ButtonPressIdentifier(ButtonPressIdentifier.PressableButtons.LeftMouse,
                        ButtonIdentifier.ButtonCategory.Execute),
                    ButtonState.CurrButtonState.Changed,
                    new AxisStateData(mouseDelta)));
            }

            if (Input.GetMouseButton((int)ButtonIdEnum.Right)
                && ButtonMovedBeyondDragDistance(ButtonPressIdentifier.PressableButtons.RightMouse))
            {
                buttonEvents.Add(new ButtonState(
                    new ButtonPressIdentifier(ButtonPressIdentifier.PressableButtons.RightMouse,
                        ButtonIdentifier.ButtonCategory.SecondaryExecute),
                    ButtonState.CurrButtonState.Changed,
                    new AxisStateData(mouseDelta)));
            }

            if (Input.GetMouseButton((int)ButtonIdEnum.Center)
                && ButtonMovedBeyondDragDistance(ButtonPressIdentifier.PressableButtons.MiddleMouse))
            {
                buttonEvents.Add(new ButtonState(
                    new ButtonPressIdentifier(ButtonPressIdentifier.PressableButtons.MiddleMouse,
                        ButtonIdentifier.ButtonCategory.Other),
                    ButtonState.CurrButtonState.Changed,
                    new AxisStateData(mouseDelta)));
            }
        }

        var validScreenUiPointerEvent = false;
        //if 3D MouseInputHandler does not have the mouse_down, do not pass a ScreenPointerEvent
        var currPointerPress = Singletons.DesktopScenePointerContext().Get<MouseInputHandler>();
        // While a scene click is held, the screen UI is not tested, so dragging across UI does not
        // steal the scene's interaction.
        if (!currPointerPress.MouseDown())
        {
            validScreenUiPointerEvent = pointingHandler.ReceiveInputs(
                new InputState(null, CurrentPointerRay.Value, CurrentPointerRay.Value, Layers.ScreenUiLayerMask,
                    Input.mousePosition, true));
        }

        //check if theres significant movement to add onto the event
        if (!Context.Get<ModeInteractor>().MouseDown && !validScreenUiPointerEvent && !DeviceInfo.Info.HasTouch)
            Singletons.DesktopScenePointerContext().Get<MouseInputHandler>().ReceivePointingEvent();
        else
        {
            //dont pass a pointing state if theres a ui element being hovered over. empty pointing state clears inspector tooltips
            Singletons.DesktopScenePointerContext().Get<ModeInteractor>().ReceivePointingInputs(new PointingState());
        }

        foreach (var evt in buttonEvents)
        {
            HandleButtonEvent(evt);
        }
    }

    //check if the button needs a change state
    private void CheckPress(ButtonIdEnum buttonId, ButtonPressIdentifier.PressableButtons button, List<ButtonState> presses)
    {
        int buttonNum = (int) buttonId; //this happens to be the same as our button connect layer

        bool down = Input.GetMouseButton(buttonNum);
        
        ButtonIdentifier.ButtonCategory category = ButtonIdentifier.ButtonCategory.Other;

        if (button == ButtonPressIdentifier.PressableButtons.LeftMouse)
        {
            // buttonNum is always 0 for LeftMouse here, so the left button always gets Execute.
            category = (buttonNum == 0) ? ButtonIdentifier.ButtonCategory.Execute : ButtonIdentifier.ButtonCategory.None;
        }
        else if (button == ButtonPressIdentifier.PressableButtons.RightMouse)
        {
            category = ButtonIdentifier.ButtonCategory.SecondaryExecute;
        }

        //get current value,
        if (currentButtonStates[button].Down != down)
        {
            //change in state, the buttons values are different
            var buttonState = new ButtonState(new ButtonPressIdentifier(button, category),
                down ? ButtonState.CurrButtonState.Pressed : ButtonState.CurrButtonState.Released) ;
            
            //figure out key modifiers
            var shift = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
            var control = DeviceInfo.Info.IsMacOS() ? Input.GetKey(KeyCode.LeftApple) || Input.GetKey(KeyCode.RightApple) : Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);
            var alt = Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt);
            
            buttonState.StateData = new ClickStateData(shift, control, alt);
            
            presses.Add(buttonState);
            // A new state object each transition also resets DragDistanceExceeded for the next
            // press.
            currentButtonStates[button] = new ButtonPressState(down, Vector2.zero);

            //check if the mouse has moved between the beginning press and the drag button, this lets drag events initialize at a lower threshold of the transition to drag time
            if (down)
            {
                currentButtonStates[button].StartDownPos = Input.mousePosition;
            }

            //track for the double click event
            if (!down && buttonId == ButtonIdEnum.Left)
            {
                //if time between current press up - old up < 0.5 seconds and mousepos thats 15 pixels within double click pos
                if (Time.time - lastLeftButtonPressCompleteTime.TotalSeconds < .5
                    && lestLeftButtonPressLocation.FromTo(Input.mousePosition).magnitude < 15f)
                {
                    // The time is refreshed but the location is not, so a third quick release
                    // still compares with the first one's position.
                    lastLeftButtonPressCompleteTime = TimeSpan.FromSeconds(Time.time);

                    var buttons = new ButtonState[2]
                    {
                        new ButtonState(
                            new ButtonPressIdentifier(ButtonPressIdentifier.PressableButtons.LeftDoubleClick,
                                ButtonIdentifier.ButtonCategory.Other),
                            ButtonState.CurrButtonState.Pressed),
                        
                        new ButtonState(
                            new ButtonPressIdentifier(ButtonPressIdentifier.PressableButtons.LeftDoubleClick,
                                ButtonIdentifier.ButtonCategory.Other),
                            ButtonState.CurrButtonState.Released)
                    };
                    presses.Add(buttons[0]);
                    presses.Add(buttons[1]);
                    // Returns before storing a new location, and the Pressed/Released pair of
                    // LeftDoubleClick follows the plain left release in the list.
                    return;
                }

                lastLeftButtonPressCompleteTime = TimeSpan.FromSeconds(Time.time);
                lestLeftButtonPressLocation = Input.mousePosition;
            }
        }
    }

    //has the button already exceeded the threshold to start a drag command
    private bool ButtonMovedBeyondDragDistance(ButtonPressIdentifier.PressableButtons button)
    {
        //exit early if the value has already been exceeded. dont run the distance operation since this needs to happen every frame, this should be faster
        if (currentButtonStates[button].DragDistanceExceeded)
            return true;

        // Compares against StartDownPos, so the threshold is distance from the press point, not
        // total travel.
        if (Input.mousePosition.FromTo(currentButtonStates[button].StartDownPos).magnitude > 4)
        {
            currentButtonStates[button].DragDistanceExceeded = true;
            return true;
        }

        return false;
    }

    //mouse scroll event
    private void OnGUI()
    {
        Event e = Event.current;
        if (e.type == EventType.ScrollWheel)
        {
            // Scroll is sent as a Changed axis event with the wheel delta; it has no press or
            // release.
            var pressState = new ButtonState(
                new ButtonPressIdentifier(ButtonPressIdentifier.PressableButtons
                    .MouseScroll, ButtonIdentifier.ButtonCategory.Other), ButtonState.CurrButtonState.Changed,
                new AxisStateData(e.delta)); ;
            
            HandleButtonEvent(pressState);
        }
    }

    public void ReceiveButtonEvent(ButtonState buttonState)
    {
        HandleButtonEvent(buttonState);
    }

    //delegate a button press either the PointingHandler or the MouseInput Handler since they compete for input axis
    void HandleButtonEvent(ButtonState button)
    {
        //if the PointingHandler is already under ownership, protect it
        if (Singletons.DesktopUIPointerContext().Get<MouseUIInputHandler>().ButtonLocked(button.Button))
        {
            pointingHandler.ReceiveButtonEvent(button);
            return;
        }

        //if the MouseInput Handler has the mouse down, it has a click command already under way that it needs to receive
        if (Singletons.DesktopScenePointerContext().Get<MouseInputHandler>().ButtonLocked(button.Button))
        {
            Singletons.DesktopScenePointerContext().Get<MouseInputHandler>().ReceiveButtonEvent(button);
            return;
        }

        //if the MouseInput Handler has the mouse down, it has a click command already under way that it needs to receive
        if (Singletons.DesktopScenePointerContext().Get<MouseInputHandler>().MouseDown())
        {
            Singletons.DesktopScenePointerContext().Get<MouseInputHandler>().ReceiveButtonEvent(button);
            return;
        }

        //if PointingHandler fails to take the input, pass it to the MouseInputHandler
        if (!pointingHandler.ReceiveButtonEvent(button))
        {
            Singletons.DesktopScenePointerContext().Get<MouseInputHandler>().ReceiveButtonEvent(button);
        }
    }

}
