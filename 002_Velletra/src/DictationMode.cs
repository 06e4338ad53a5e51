using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.LiveApi;
using Velletra.Comm.LiveJournal;
using System.Linq;
using UnityEngine;
/// <summary>
/// Dictation mode listens for microphone data and writes the data to a 2D input field
/// if the mouse is released this ends the mode and ends dictation writing
/// dictation listens to interim results and makes a temp op to write the temp data & commits it when the real data are finalized
/// </summary>
public class DictationMode : AMode
{
    /// <summary>
    /// When true, releasing the execute button also returns to the explicit mode.
    /// </summary>
    public bool ForceExit = false;

    PenStateData penData;
    private LiveOpHandler<Velletra.Comm.Comm.LocalTypes.OpText2dLive> text2dCmd;
    private LiveOpHandler<Velletra.Comm.Comm.LocalTypes.OpText3dLive> text3dCmd;

    private ISetting<CursorData> currentCursor = new Setting<CursorData>(WellKnownCursors.Instance.CrosshairDictate);

    public DictationMode(bool forceExit = false)
    {
        ForceExit = forceExit;
    }

    public override void SetupMode(IContextAccessor c)
    {
        base.SetupMode(c);
        penData = Context.Get<DisplaySpaceDataContainer>().Get<PenStateData>();
    }

    /// <summary>
    /// Dictation is stopped only when a text command is missing or already ended. A live command
    /// keeps dictation running across the mode change.
    /// </summary>
    public override void ShutdownMode(IContextAccessor c)
    {
        if (text2dCmd == null || text2dCmd.IsFinishedOrCancelled())
        {
            ShutdownDictation();
        }

        if (text3dCmd == null || text3dCmd.IsFinishedOrCancelled())
        {
            ShutdownDictation();
        }
    }

    void Dictate(PointingState state)
    {
        // Placeholder text that names the local user. It is shown in the field while interim
        // results arrive.
        string lt = $"{Singletons.SessionController().GetConn().LocalCommUser.Value.User.UserData.Value.GetVisibleName()} is dictating...";

        //if we hit an input field then write dictation pen state into it using ref
        text2dCmd = TextCommandHandlers.TryGet2dTextWriteCommand(state, lt, penData);
        // Either command may be null if the pointer is not on a matching text target. Later
        // handlers check each one for null.
        text3dCmd = TextCommandHandlers.TryGet3dTextWriteCommand(state, lt, penData.TextColor.Value);

        liveEditingTextEverWritten = false;
        //if we have a text height input box then write it into that perpetually until finger off
        Singletons.WrappedDictationHandler().ListenForDictation(RecieveText, null);
        // Subscribed on each dictate call and removed in ShutdownDictation. Dictating twice
        // without ending would subscribe twice.
        Context.Get<DisplaySpaceDataContainer>().Get<PenStateData>().TextColor.ChangedEvent += RecieveColorChange;
    }

    #region Inputs

    public override bool ReceiveInteractionAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        if (state.AltDown)
        {
            return false;
        }

        if (!TextCommandHandlers.GetTagCommandAllowed(state))
        {
            return false;
        }

        // Alt-clicks and targets where tag commands are not allowed never reach dictation.
        return button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute);
    }

    public override void ReceiveInteractionBegin(IContextAccessor c, ButtonState button, PointingState state)
    {
        if (button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute))
        {
            Dictate(state);
        }
    }

    public override void ReceiveInteractionEnd(IContextAccessor c, ButtonState button, PointingState state)
    {
        if (button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute))
        {
            ShutdownDictation();

            if (ForceExit)
            {
                Context.Get<ModeController>().ReturnToExplicitMode();
            }
        }
    }

    //stops dictation from being received
    void ShutdownDictation()
    {
        if (text2dCmd != null && !text2dCmd.IsFinishedOrCancelled())
        { 
            // The written flag tells the end call whether any real text arrived instead of only
            // the placeholder.
            TextCommandHandlers.EndTextWrite(text2dCmd, liveEditingTextEverWritten, penData.TextColor.Value);
            text2dCmd = null;
        }
        if (text3dCmd != null && !text3dCmd.IsFinishedOrCancelled())
        {
            TextCommandHandlers.EndTextWrite(text3dCmd, liveEditingTextEverWritten, penData.TextColor.Value);
            text3dCmd = null;
        }
        // Reset after ending the commands, so the next session starts with no text counted as
        // written.
        liveEditingTextEverWritten = false;
        Singletons.WrappedDictationHandler().StopListeningForDictation();
        Context.Get<DisplaySpaceDataContainer>().Get<PenStateData>().TextColor.ChangedEvent -= RecieveColorChange;
    }

    //this is called from the
    //NativeDictationHandler so it should be ok to assume
    //this will be on the main thread

    private bool liveEditingTextEverWritten;
    void RecieveText(string text)
    {
        // A null text result is ignored and does not count as written text.
        if (text == null)
        {
            return;
        }

        liveEditingTextEverWritten = true;

        if (text2dCmd != null)
        {
            TextCommandHandlers.HandleRecievedNewText(text, text2dCmd);
        }

        if (text3dCmd != null)
        {
            TextCommandHandlers.HandleRecievedNewText(text, text3dCmd);
        }
    }

    void RecieveColorChange(Color newColor, Color o)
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

    #endregion

    public override IReadonlySetting<CursorData> CurrentCursor
    {
        get { return currentCursor; }
    }
}
