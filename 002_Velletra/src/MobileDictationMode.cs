/*
 * Handles dictated text input on mobile. A one-finger touch opens a dictation text dialog once the
 * tag command is allowed for the touched state, and subscribes to pen text colour changes. Colour
 * changes are forwarded to any live 2D or 3D text operations. Shutdown finishes unfinished text
 * writes, stops dictation listening and removes the colour subscription. With ForceExit set,
 * lifting the touch returns to the explicit mode.
 */
using Velletra.Base.Settings;
using Velletra.Comm.LiveJournal;
using Velletra.UI.Content;
using static Velletra.UI.Content.AssetsAccessor;
using UnityEngine;
using ComLocal = Velletra.Comm.Comm.LocalTypes;

public class MobileDictationMode : AMode
{
    /// <summary>
    /// When true, releasing the one-finger touch leaves this mode for the mode controller's
    /// explicit mode.
    /// </summary>
    public bool ForceExit;

    PenStateData penData;
    LiveOpHandler<ComLocal.OpText2dLive> text2dCmd;
    LiveOpHandler<ComLocal.OpText3dLive> text3dCmd;
    /// <summary>
    /// Passed to EndTextWrite when a write is finished, and reset on each new touch and at
    /// shutdown.
    /// </summary>
    bool liveEditingTextEverWritten;

    public MobileDictationMode(bool forceExit = false)
    {
        this.ForceExit = forceExit;
    }

    public override void SetupMode(IContextAccessor c)
    {
        base.SetupMode(c);
        // Pen data is cached at setup so that shutdown can read the text colour.
        penData = Context.Get<DisplaySpaceDataContainer>().Get<PenStateData>();
    }

    public override void ShutdownMode(IContextAccessor c)
    {
        // ShutdownDictation runs once for each handler that is null or already finished, so with
        // both null it runs twice.
        if (text2dCmd == null || text2dCmd.IsFinishedOrCancelled())
        {
            ShutdownDictation();
        }
        if (text3dCmd == null || text3dCmd.IsFinishedOrCancelled())
        {
            ShutdownDictation();
        }
    }

    public override bool ReceiveInteractionAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        return button.Button.IsKey(ButtonPressIdentifier.PressableButtons.OneFingerTouch);
    }

    public override void ReceiveInteractionBegin(IContextAccessor c, ButtonState button, PointingState state)
    {
        if (button.Button.IsKey(ButtonPressIdentifier.PressableButtons.OneFingerTouch))
        {
            // The touch is ignored when the tag command is not allowed for this pointing state.
            if (!TextCommandHandlers.GetTagCommandAllowed(state))
                return;

            // Opens the "dictation" dialog with empty starting text, and none of its callbacks do
            // anything here.
            DialogHelper.Create.TypeText(c,
                "dictation",
                "",
                true,
                _ => { },
                dictatedString => { },
                () => { });

            liveEditingTextEverWritten = false;
            // A handler is added on each accepted touch and removed in ShutdownDictation.
            Context.Get<DisplaySpaceDataContainer>().Get<PenStateData>().TextColor.ChangedEvent += RecieveColorChange;
        }
    }

    public override void ReceiveInteractionEnd(IContextAccessor c, ButtonState button, PointingState state)
    {
        if (button.Button.IsKey(ButtonPressIdentifier.PressableButtons.OneFingerTouch) && ForceExit)
        {
            Context.Get<ModeController>().ReturnToExplicitMode();
        }
    }

    void ShutdownDictation()
    {
        if (text2dCmd != null && !text2dCmd.IsFinishedOrCancelled())
        {
            // Each unfinished write is ended with the current pen text colour, and its handler is
            // then dropped.
            TextCommandHandlers.EndTextWrite(text2dCmd, liveEditingTextEverWritten, penData.TextColor.Value);
            text2dCmd = null;
        }
        if (text3dCmd != null && !text3dCmd.IsFinishedOrCancelled())
        {
            TextCommandHandlers.EndTextWrite(text3dCmd, liveEditingTextEverWritten, penData.TextColor.Value);
            text3dCmd = null;
        }

        liveEditingTextEverWritten = false;
        Singletons.WrappedDictationHandler().StopListeningForDictation();
        Context.Get<DisplaySpaceDataContainer>().Get<PenStateData>().TextColor.ChangedEvent -= RecieveColorChange;
    }

    /// <summary>
    /// The new colour is forwarded to whichever text handlers exist, and the old colour is ignored.
    /// </summary>
    public void RecieveColorChange(Color newColor, Color o)
    {
        if (text2dCmd != null)
        {
            TextCommandHandlers.HandleRecievedColorChange(newColor, text2dCmd);
        }
        if (text3dCmd != null)
        {
            TextCommandHandlers.HandleRecievedColorChange(newColor, text3dCmd);
        }
    }
}
