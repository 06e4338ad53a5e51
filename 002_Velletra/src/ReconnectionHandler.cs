/*
 * Tracks the live server connection's reconnect cycle and feeds it to a reconnection dialog.
 * Initialize subscribes to the connection's failure, attempt, success, final-failure and
 * unsent-journal events, which write into settings the dialog observes. Update counts the retry
 * delay down each frame. A success resets everything and closes the dialog on screen and spatial
 * UIs after a delay.
 */
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveApi;
using static Velletra.UI.Content.CanvasContainers;
using UnityEngine;

public class ReconnectionHandler : MonoBehaviour
{
    private ISetting<ReconnectState> reconnectState= new Setting<ReconnectState>(ReconnectState.SuccessfullyConnected);
    private ISetting<int> reconnectionAttepmts = new Setting<int>(0);
    private ISetting<int> pendingOps = new Setting<int>(0);
    private ISetting<float> secondsToReconnect = new Setting<float>(0);

    public enum ReconnectState
    {
        ReconnectingInMessage,
        SuccessfullyConnected,
        FinalFailure,
        Connecting
    }

    /// <summary>
    /// Must be called before any state updates; the subscriptions are never removed here.
    /// </summary>
    public void Initialize()
    {
        Singletons.SessionController().conn.ServerMaintained.ConnectionFail += ServerMaintainedOnConnectionFail;
        Singletons.SessionController().conn.ServerMaintained.AttemptingToConnect += ServerMaintainedOnAttemptingToConnect;
        Singletons.SessionController().conn.ServerMaintained.ConnectionSuccess += ServerMaintainedOnConnectionSuccess;
        Singletons.SessionController().conn.ServerMaintained.ConnectionFinalAttemptFailed += ServerMaintainedOnConnectionFinalAttemptFailed;
        Singletons.SessionController().conn.ServerMaintained.UnsentJournalEntriesCountChanged += ServerMaintainedOnUnsentJournalEntriesCountChanged;
    }

    private void ServerMaintainedOnConnectionFail(float secondsToRetry)
    {
        secondsToReconnect.Value = secondsToRetry;
        reconnectState.Value = ReconnectState.ReconnectingInMessage;

        if (DeviceInfo.Info.HasScreen)
        {
            // Only screen devices open the dialog here. The countdown shows whole seconds rounded
            // up by truncating and adding one, so 2.4 displays 3 and 0.3 displays 1.
            Velletra.UI.Content.DialogHelper.CreateFor.Screen.ReconnectionDisplay("ReconnectionDisplay", reconnectState, reconnectionAttepmts, pendingOps, secondsToReconnect.Translating(s => (int)s + 1));
        }
    }

    private void ServerMaintainedOnUnsentJournalEntriesCountChanged(int numunsentjournalentries)
    {
        pendingOps.Value = numunsentjournalentries;
    }

    private void ServerMaintainedOnAttemptingToConnect(int attemptNumber)
    {
        DebugOutput.Log("Attempting to connect. Attempt Number:" + attemptNumber);
        reconnectionAttepmts.Value = attemptNumber;
    }

    private void ServerMaintainedOnConnectionSuccess()
    {
        DebugOutput.Log("Connection Successful.");
        reconnectState.Value = ReconnectState.SuccessfullyConnected;
        pendingOps.Value = 0;
        reconnectionAttepmts.Value = 0;
        secondsToReconnect.Value = 0;
        
        // The delay leaves the success state visible briefly before the dialog closes; the same
        // dialog id is closed on whichever UIs the device has.
        Singletons.Scheduler().ExecInMainThreadAfterDelay(3, () =>
        {
            if (DeviceInfo.Info.HasScreen)
            {
                Velletra.UI.Content.ScreenUi_Dialogs.Dialogs.CloseDialogById("ReconnectionDisplay");
            }

            if (DeviceInfo.Info.HasSpatial)
            {
                Velletra.UI.Content.SpatialUi_Dialogs.Dialogs.CloseDialogById("ReconnectionDisplay");
            }
        });
    }

    private void ServerMaintainedOnConnectionFinalAttemptFailed()
    {
        reconnectState.Value = ReconnectState.FinalFailure;
    }

    void Update()
    {
        // Decrementing every frame drives the dialog's countdown between failure events.
        secondsToReconnect.Value -= Time.deltaTime;
    }
}
