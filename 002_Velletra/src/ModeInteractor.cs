using Velletra.Base.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Velletra.EngineConnector;


/// <summary>
/// The midpoint between specific, single-use input handlers and controller-level modality
/// </summary>
public class ModeInteractor : ControllerAttachment
{
    /// <summary>
    /// Holds the last pointing state so button events, which carry no ray, are handled against
    /// where the controller last pointed.
    /// </summary>
    public PointingState LastPointingState { get; private set; } = new PointingState();

    IMode overridingMode, uiInteractionMode, inputModuleMode, underridingMode;
    /// <summary>
    /// Maps each held button to the receiver that took its press, so change and release go to that
    /// same receiver even if modes switch meanwhile.
    /// </summary>
    Dictionary<ButtonIdentifier, RecievedInputData> recievedInputs = new Dictionary<ButtonIdentifier, RecievedInputData>();

    private ModeController modeController;

    public bool MouseDown
    {
        get
        {
            return recievedInputs.Keys.Any(k => k.IsKey(ButtonPressIdentifier.PressableButtons.LeftMouse) ||
                                                k.IsKey(ButtonPressIdentifier.PressableButtons.RightMouse) ||
                                                k.IsKey(ButtonPressIdentifier.PressableButtons.MiddleMouse));
        }
    }

    public bool ButtonIsDown(ButtonIdentifier button)
    {
        return recievedInputs.ContainsKey(button);
    }

    private class RecievedInputData
    {
        public IInputReceiver InputReciever;
        public bool WasDragged = false;

        public RecievedInputData(IInputReceiver inputReciever, bool wasDragged)
        {
            InputReciever = inputReciever;
            WasDragged = wasDragged;
        }
    }

    public IMode DefaultInteractionMode { get; private set; }

    /// <summary>
    /// Overriding, default and underriding modes may be null. The input-module and UI modes are
    /// used without null checks and must always be given.
    /// </summary>
    public void Setup(IMode overMode,
                      IMode inputModuleMode,
                      IMode uiMode,
                      ModeController mc,
                      IMode defaultMode = null,
                      IMode underMode = null)
    {
        this.modeController = mc;
        this.overridingMode = overMode;
        this.overridingMode?.SetupMode(Context);

        this.inputModuleMode = inputModuleMode;
        this.inputModuleMode.SetupMode(Context);

        this.uiInteractionMode = uiMode;
        this.uiInteractionMode.SetupMode(Context);

        this.DefaultInteractionMode = defaultMode;
        this.DefaultInteractionMode?.SetupMode(Context);

        this.underridingMode = underMode;
        this.underridingMode?.SetupMode(Context);
    }

    public bool ReceivePointingInputs(PointingState pointingState)
    {
        LastPointingState = pointingState;
        // Beam data is updated only for hand controllers and only while teleport is not polling.
        // Modes that disable UI hide the beam unless they are movement or eye-dropper modes.
        if ((Context.ControllerType == ContextIdentifier.ControllerType.LeftHand ||
                Context.ControllerType == ContextIdentifier.ControllerType.RightHand) &&
           !Context.Get<TeleportHandler>().Polling.Value)
        {
            if (modeController != null && pointingState.InputState != null)
            {
                if (!modeController.CurrentMode.DisablesUiInteractions || modeController.CurrentMode is MovementMode || modeController.CurrentMode is EyeDropperMode)
                {
                    Context.Get<ControllerDataContainer>().Get<LocalBeamData>().BeamLength.Value = Velletra.EngineConnector.HelperFunctions.FromTo(pointingState.PointerRay.origin, pointingState.HitPos).magnitude;
                }
                else
                {
                    Context.Get<ControllerDataContainer>().Get<LocalBeamData>().BeamLength.Value = 0;
                }
            }
            else
            {
                Context.Get<ControllerDataContainer>().Get<LocalBeamData>().BeamLength.Value = 0;
            }
            Context.Get<ControllerDataContainer>().Get<LocalBeamData>().BeamHitPoint.Value = pointingState.HitPos;
            if (pointingState.InputState != null)
                Context.Get<ControllerDataContainer>().Get<LocalBeamData>().BeamAcceleration.Value = pointingState.InputState.BeamAcceleration;
        }

        // The overriding mode always sees pointing first and cannot block the others.
        overridingMode?.ReceivePointing(Context, pointingState);

        // The input-module and UI modes can stop pointing from reaching lower modes. A true return
        // tells the caller the pointing was consumed.
        if (UiInteractionsAllowed)
        {
            inputModuleMode.ReceivePointing(Context, pointingState);
            if (inputModuleMode.BlocksPointing)
                return true;

            uiInteractionMode.ReceivePointing(Context, pointingState);
            if (uiInteractionMode.BlocksPointing)
                return true;
        }

        modeController?.CurrentMode.ReceivePointing(Context, pointingState);
        DefaultInteractionMode?.ReceivePointing(Context, pointingState);
        underridingMode?.ReceivePointing(Context, pointingState);

        return false;
    }


    public IMode GetOverridingInteractionMode()
    {
        return overridingMode;
    }

    public IMode GetUiInteractionMode()
    {
        return this.inputModuleMode;
    }

    public bool ReceiveButtonEvent(ButtonState button)
    {
        if (button.Down)
        {
            return HandlePressDown(button, LastPointingState);
        }
        else if (button.UpOrCanceled)
        {
            return HandlePressUp(button, LastPointingState);
        }
        else if (button.Changed)
        {
            return HandlePressChange(button, LastPointingState);
        }
        return false;
    }

    bool UiInteractionsAllowed
    {
        get
        {
            return modeController == null || !modeController.CurrentMode.DisablesUiInteractions;
        }
    }

    bool IsTouchpadInteraction(ButtonState bs)
    {
        return bs.Button.IsKey(ButtonPressIdentifier.PressableButtons.DPadTouch) || bs.Button.IsKey(ButtonPressIdentifier.PressableButtons.DPadPress);
    }


    /// <summary>
    /// Press priority is overriding (always notified, never claims), input module, UI, current
    /// mode, default, then underriding (notified only when no one else claims).
    /// </summary>
    bool HandlePressDown(ButtonState button, PointingState pointingState)
    {
        if (overridingMode != null && overridingMode.ReceiveInteractionAllowed(Context, button, pointingState))
        {
            overridingMode.ReceiveInteractionBegin(Context, button, pointingState);
            //intentionally do not return, for simul-cast to be expected
        }

        // A button already held by a receiver is not claimed again; a repeated down event only
        // reaches the overriding mode.
        if (recievedInputs.ContainsKey(button.Button))
            return false;

        if (UiInteractionsAllowed && inputModuleMode.ReceiveInteractionAllowed(this.Context, button, pointingState))
        {
            recievedInputs[button.Button] = new RecievedInputData(inputModuleMode, false);
            inputModuleMode.ReceiveInteractionBegin(this.Context, button, pointingState);
            return true;
        }

        // Touchpad interactions will exist any time the local user is in a meeting, want to be able to use teleport at the same time
        else if ((UiInteractionsAllowed || IsTouchpadInteraction(button)) && uiInteractionMode.ReceiveInteractionAllowed(this.Context, button, pointingState))
        {
            recievedInputs[button.Button] = new RecievedInputData(uiInteractionMode, false);
            uiInteractionMode.ReceiveInteractionBegin(this.Context, button, pointingState);
            return true;
        }
        else if (modeController != null && modeController.CurrentMode.ReceiveInteractionAllowed(this.Context, button, pointingState))
        {
            recievedInputs[button.Button] = new RecievedInputData(modeController.CurrentMode, false);
            modeController.CurrentMode.ReceiveInteractionBegin(this.Context, button, pointingState);
            return true;
        }
        else if (DefaultInteractionMode != null && DefaultInteractionMode.ReceiveInteractionAllowed(this.Context, button, pointingState))
        {
            recievedInputs[button.Button] = new RecievedInputData(DefaultInteractionMode, false);
            DefaultInteractionMode.ReceiveInteractionBegin(this.Context, button, pointingState);
            return true;
        }
        else if (underridingMode != null && underridingMode.ReceiveInteractionAllowed(this.Context, button, pointingState))
        {
            underridingMode.ReceiveInteractionBegin(this.Context, button, pointingState);
            //intentionally do not return, for simul-cast to be expected
        }

        return false;
    }

    bool HandlePressUp(ButtonState button, PointingState pointingState)
    {
        // A release with no recorded press returns false, which lets the caller pass it on to
        // another handler.
        if (!recievedInputs.ContainsKey(button.Button))
            return false;

        var data = recievedInputs[button.Button];

        // The drag flag gathered from changes is copied onto the release, so receivers can tell a
        // drag from a click.
        button.WasDragged = data.WasDragged;
        recievedInputs.Remove(button.Button);

        //Interested parties may get up event even if interaction is allowed now
        if (overridingMode != null && overridingMode.ReceiveInteractionAllowed(this.Context, button, pointingState))
            overridingMode.ReceiveInteractionEnd(this.Context, button, pointingState);

        // The release always reaches the receiver that took the press, even if it would now refuse
        // the interaction.
        data.InputReciever.ReceiveInteractionEnd(this.Context, button, pointingState);

        return true;
    }

    bool HandlePressChange(ButtonState button, PointingState pointingState)
    {
        if (recievedInputs.ContainsKey(button.Button))
        {
            //false because we are only tracking detached dragging of the controller. Allow the backedup input to guide the rest
            if (button.StateData is AxisStateData || 
                (button.StateData is TouchStateData && (button.StateData as TouchStateData).WasDraggedInInputHandler))
            {
                recievedInputs[button.Button].WasDragged = true;
            }
        }

        if (UiInteractionsAllowed && inputModuleMode.ReceiveChangeAllowed(Context, button, pointingState))
        {
            // A change goes to a mode only if no one holds the button or that mode is the holder,
            // so a held press cannot be taken over partway through.
            if (!recievedInputs.ContainsKey(button.Button) || recievedInputs[button.Button].InputReciever == inputModuleMode)
            {
                inputModuleMode.ReceiveChange(Context, button, pointingState);
                return true;
            }
        }
        
        // Touchpad interactions will exist any time the local user is in a meeting, want to be able to use teleport at the same time
        if ((UiInteractionsAllowed || IsTouchpadInteraction(button)) && uiInteractionMode.ReceiveChangeAllowed(Context, button, pointingState))
        {
            if (!recievedInputs.ContainsKey(button.Button) || recievedInputs[button.Button].InputReciever == uiInteractionMode)
            {
                uiInteractionMode.ReceiveChange(Context, button, pointingState);
                return true;
            }
        }
        if (modeController != null && modeController.CurrentMode.ReceiveChangeAllowed(Context, button, pointingState))
        {
            if (!recievedInputs.ContainsKey(button.Button) || recievedInputs[button.Button].InputReciever == modeController.CurrentMode)
            {
                modeController.CurrentMode.ReceiveChange(Context, button, pointingState);
                return true;
            }
        }
        if (DefaultInteractionMode != null && DefaultInteractionMode.ReceiveChangeAllowed(Context, button, pointingState))
        {
            if (!recievedInputs.ContainsKey(button.Button) || recievedInputs[button.Button].InputReciever == DefaultInteractionMode)
            {
                DefaultInteractionMode.ReceiveChange(Context, button, pointingState);
                return true;
            }
        }

        return false;
    }

    public Pair<T, GameObject> GetOverridingInteractedObject<T>() where T : class
    {
        //It's somewhat awkward that for this case, in contrast to the *_InteractionAllowed checks, we always defer
        //to the ui mode over the interaction mode. This is very harmless for our current ui mode behavior involving
        //tickers and keyboards, however, which are incompatible with the stylus and other links, making this a non-problem.
        if (uiInteractionMode != null && uiInteractionMode.GetOverridingInteractedObject<T>() != null)
            return uiInteractionMode.GetOverridingInteractedObject<T>();

        return modeController?.CurrentMode?.GetOverridingInteractedObject<T>();
    }

    // Return only inputs used by a reciever (or the ui handler) that could possibly be used by a new mode
    // For example, if triggerpress is taken by the ui period, we can return it (because all modes could override the ui behavior)
    // but if grip is being used by interaction with an object and the new mode only cares about triggerpress, it won't be returned.
    // A mode requesting this wants to be able to wrest-away control of controller inputs from the mode that produced the event
    public List<ButtonIdentifier> GetInputsUsedByRecieverAndUiInteractionsThatAreDesiredByNewMode(IInputReceiver reciever, IMode newMode)
    {
        var result = new List<ButtonIdentifier>();
        foreach (var kvp in recievedInputs)
        {
            if (kvp.Value.InputReciever == reciever ||
                kvp.Value.InputReciever == uiInteractionMode ||
                kvp.Value.InputReciever == inputModuleMode)
            {
                if (newMode.ReceiveInteractionAllowed(Context, new ButtonState(kvp.Key, ButtonState.CurrButtonState.Pressed, null), LastPointingState))
                {
                    result.Add(kvp.Key);
                }
            }
        }
        return result;
    }
}
