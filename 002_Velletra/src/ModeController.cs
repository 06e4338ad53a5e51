/*
 * Owns the active mode of one controller and the explicit mode that transient modes return to.
 * Setup needs a ModeInteractor, which SetMode uses, and the default mode, which becomes both the
 * explicit and the active mode. Each switch runs a fixed sequence. It cancels buttons the new mode
 * wants, shuts down the old mode, sets up the new one, replays the last pointing state and
 * re-presses the cancelled buttons. Mode changes and toggles of interactions-enabled are raised
 * through ModeChangeEvent.
 */
using Velletra.Base.Collections;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;
using HelperFunctions = Velletra.EngineConnector.HelperFunctions;

public class ModeController : ControllerAttachment
{
    /// <summary>
    /// Starts as an EmptyMode, so the first SetMode can call ShutdownMode on a non-null mode.
    /// </summary>
    public ISetting<IMode> Mode = new Setting<IMode>(new EmptyMode());
    public ISetting<IMode> ExplicitMode = new Setting<IMode>();  //The mode we return to after doing something transient

    private ModeInteractor modeInteractor;
    private IMode defaultMode;

    public event SettingChangeEvent<IMode> ModeChangeEvent;
    /// <summary>
    /// When interactions are disabled, a new EmptyMode is reported while Mode keeps its real value.
    /// </summary>
    public IMode CurrentMode => UserSettings.Instance.InteractionsEnabled.Value ? Mode?.Value : new EmptyMode();
    public TranslatingSetting<IMode, bool> CreateModeWatcherSetting<T>() where T : IMode => new TranslatingSetting<IMode, bool>(Mode, b => b is T);
    /// <summary>
    /// True when either the active mode or the explicit mode is of type T.
    /// </summary>
    public IReadonlySetting<bool> CreateModeOrExplicitWatcherSetting<T>() where T : IMode => HelperFunctions.OrSetting(CreateModeWatcherSetting<T>(), new TranslatingSetting<IMode, bool>(ExplicitMode, b => b is T));
    public TranslatingSetting<IMode, bool> CreateInvertedModeWatcherSetting<T>() where T : IMode => new TranslatingSetting<IMode, bool>(Mode, b => b is not T);

    public void Setup(ModeInteractor mi, IMode defaultMode)
    {
        modeInteractor = mi;
        this.defaultMode = defaultMode;
        ExplicitMode.Value = defaultMode;
        // The handlers below are added after this first switch, so the initial mode is not raised
        // through ModeChangeEvent.
        ReturnToExplicitDefaultMode();

        Mode.ChangedEvent += (n, o) =>
        {
            ModeChangeEvent?.Invoke(n, o);
        };

        UserSettings.Instance.InteractionsEnabled.ChangedEvent += (n, o) =>
        {
            // Both arguments are CurrentMode because the underlying mode did not change, only
            // whether it is reported.
            ModeChangeEvent?.Invoke(CurrentMode, CurrentMode);
        };
    }

    public bool CheckModeType<T>() where T : IMode => Mode.Value is T;

    public void SetNewExplicitMode(IMode newMode)
    {
        this.ExplicitMode.Value = newMode;
        SetMode(newMode);
    }

    public void SetTransientMode(IMode newMode)
    {
        // Only the active mode changes, so ReturnToExplicitMode can later restore the previous
        // explicit mode.
        SetMode(newMode); 
    }

    public void ReturnToExplicitDefaultMode()
    {
        SetNewExplicitMode(defaultMode);
    }

    public void ReturnToExplicitMode()
    {
        // The comparison is by reference, so a mode that is already active is not shut down and
        // set up again.
        if (Mode.Value != ExplicitMode.Value)
            SetMode(ExplicitMode.Value);
    }

    private void SetMode(IMode newMode)
    {
        // These are held inputs that the new mode wants. They are cancelled for the old mode and
        // pressed again after the switch, so the new mode receives them as fresh presses.
        var btnsToCancel = modeInteractor.GetInputsUsedByRecieverAndUiInteractionsThatAreDesiredByNewMode(Mode.Value,
            newMode);

        foreach (var btn in btnsToCancel)
            modeInteractor.ReceiveButtonEvent(new ButtonState(btn, ButtonState.CurrButtonState.Canceled));

        // The old mode is shut down before it is replaced, and the new one is set up only after
        // Mode holds it, because the Mode change event fires between the two.
        Mode.Value.ShutdownMode(Context);
        Mode.Value = newMode;
        Mode.Value.SetupMode(Context);

        // The last pointing state is replayed so the new mode has current hit data before any
        // further input.
        if (modeInteractor.LastPointingState != null)
            Mode.Value.ReceivePointing(Context, modeInteractor.LastPointingState);
        foreach (var btn in btnsToCancel)
            modeInteractor.ReceiveButtonEvent(new ButtonState(btn, ButtonState.CurrButtonState.Pressed));

        // The haptic pulse is skipped when no executor is registered.
        Context.Get<IHapticPulseExecutor>()?.HapticPulse(HapticPulseType.ShortBurst);
    }

    public void Shutdown()
    {
        Mode.Value.ShutdownMode(Context);
        // No mode is active after shutdown.
        Mode.Value = null;
    }
}
