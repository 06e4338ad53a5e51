/*
 * Interaction mode for placing typed text. An execute press opens a typing dialog and starts live
 * 2D and 3D text operations at the pointed spot, and their content follows the dialog's edits. The
 * two live handlers are shared by the press handler, the dialog callbacks and the pen-setting
 * listeners. Each callback ends and clears a handler only while it is still running. SetupMode
 * subscribes to pen text color and size changes and ShutdownMode unsubscribes, so the two calls
 * must pair up.
 */
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;
using Velletra.UI.Content;
using UnityEngine;
using UnityEngine.UI;

public class TypeTextMode : AMode
{
    /// <summary>
    /// Live 2D text operation; null when none was started or after a dialog callback has ended it.
    /// </summary>
    LiveOpHandler<Velletra.Comm.Comm.LocalTypes.OpText2dLive> text2dCmd;
    LiveOpHandler<Velletra.Comm.Comm.LocalTypes.OpText3dLive> text3dCmd;

    ISetting<CursorData> currentCursor = new Setting<CursorData>(WellKnownCursors.Instance.CrosshairType);
    public override IReadonlySetting<CursorData> CurrentCursor => currentCursor;

    PenStateData penData;

    public override void SetupMode(IContextAccessor c)
    {
        base.SetupMode(c);
        // Makes selection in this controller's context pick root objects instead of their
        // children.
        ContextHelpers.ControllerDataContainer(c).Get<SelectionModeState>().SelectingRootObjects.Value = true;
        penData = Context.Get<DisplaySpaceDataContainer>().Get<PenStateData>();

        penData.TextColor.ChangedEvent += RecieveColorChange;
        penData.TextSize.ChangedEvent += RecieveSizeChange;
    }

    public override void ShutdownMode(IContextAccessor c)
    {
        penData.TextColor.ChangedEvent -= RecieveColorChange;
        penData.TextSize.ChangedEvent -= RecieveSizeChange;
    }

    public override bool ReceiveInteractionAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        // No new text can start while either live operation is still running.
        if ((text2dCmd != null && !text2dCmd.IsFinishedOrCancelled()) || (text3dCmd != null && !text3dCmd.IsFinishedOrCancelled()))
        {
            return false;
        }

        // The content policy is checked against the id of the root object above the hit, found by
        // climbing to its RootObjectIdentifier.
        if (!RoleAndPermissionHelpers.QuickEvaluateContentPolicy("space:addComment", Singletons.SessionObjectTracker().FindIdWithGameObject(state.ObjectRaycastedTo?.GetComponentInAllParents<RootObjectIdentifier>()?.gameObject)))
        {
            return false;
        }

        bool objectLocked = (state.ObjectRaycastedTo?.GetComponentInAllParents<RootObjectIdentifier>()).ObjectLocked().Value;
        bool isHoloRoot = state.ObjectRaycastedTo?.GetComponentInAllParents<HoloRootIdentifier>() != null;
        // Since & binds tighter than ||, this refuses when Alt is held, or when the root object is
        // locked and the hit also sits under a holo root.
        if (state.AltDown || objectLocked & isHoloRoot) 
        { 
            return false; 
        }

        if (!TextCommandHandlers.GetTagCommandAllowed(state))
        {
            return false;
        }

        // After all checks pass, only execute-category buttons begin an interaction.
        return button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute);
    }

    public override void ReceiveInteractionBegin(IContextAccessor c, ButtonState button, PointingState state)
    {
        if (button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute))
        {
            OpenNewTypingMenu(c);

            // The live caption reads "<visible name> is typing..." and stays empty when any link
            // in the local user chain is missing.
            string text = Singletons.SessionController()?.GetConn()?.LocalCommUser?.Value?.User?.UserData?.Value?.GetVisibleName() == null ? "" : Singletons.SessionController()?.GetConn()?.LocalCommUser?.Value?.User?.UserData?.Value?.GetVisibleName() + " is typing...";
            // Both a 2D and a 3D operation are requested from the same pointing state; either
            // field may end up null, and the callbacks and listeners check each one.
            text2dCmd = TextCommandHandlers.TryGet2dTextWriteCommand(state, text, penData);
            text3dCmd = TextCommandHandlers.TryGet3dTextWriteCommand(state, text, penData.TextColor.Value);
        }
    }

    void OpenNewTypingMenu(IContextAccessor c)
    {

        // In the first callback, both running operations are ended and the text is kept only when
        // it is not blank. The second pushes each new text to any live operation. The third ends
        // both without keeping the text. Ended handlers are set to null so later color and size
        // events skip them.
        DialogHelper.Create.TypeText(c, "typing", "", true,
            (text) =>
            {
                if (text2dCmd != null && !text2dCmd.IsFinishedOrCancelled())
                {
                    TextCommandHandlers.EndTextWrite(text2dCmd, !string.IsNullOrWhiteSpace(text), penData.TextColor.Value);
                    text2dCmd = null;
                }
                if (text3dCmd != null &&  !text3dCmd.IsFinishedOrCancelled())
                {
                    TextCommandHandlers.EndTextWrite(text3dCmd, !string.IsNullOrWhiteSpace(text), penData.TextColor.Value);
                    text3dCmd = null;
                }
            },
            (text) =>
            {
                if (text2dCmd != null)
                {
                    TextCommandHandlers.HandleRecievedNewText(text, text2dCmd);
                }
                if (text3dCmd != null)
                {
                    TextCommandHandlers.HandleRecievedNewText(text, text3dCmd);
                }
            },
            () =>
            {
                if (text2dCmd != null && !text2dCmd.IsFinishedOrCancelled())
                {
                    TextCommandHandlers.EndTextWrite(text2dCmd, false, penData.TextColor.Value);
                    text2dCmd = null;
                }
                if (text3dCmd != null &&  !text3dCmd.IsFinishedOrCancelled())
                {
                    TextCommandHandlers.EndTextWrite(text3dCmd, false, penData.TextColor.Value);
                    text3dCmd = null;
                }
            });
    }

    /// <summary>
    /// A pen color change is sent to both live operations, so text being typed takes on the new
    /// color.
    /// </summary>
    public void RecieveColorChange(Color n, Color o)
    {
        if (text2dCmd != null)
        {
            TextCommandHandlers.HandleRecievedColorChange(n, text2dCmd);
        }
        if (text3dCmd != null)
        {
            TextCommandHandlers.HandleRecievedColorChange(n, text3dCmd);
        }
    }

    /// <summary>
    /// A size change reaches only the 2D operation; the 3D one ignores it here.
    /// </summary>
    public void RecieveSizeChange(float n, float o)
    {
        if (text2dCmd != null)
        {
            TextCommandHandlers.HandleRecievedSizeChange(n, text2dCmd);
        }
    }
}
