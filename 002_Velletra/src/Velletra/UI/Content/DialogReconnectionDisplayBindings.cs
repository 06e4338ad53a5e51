/*
 * Exposes a reconnection state and three counters to a dialog as named flags and one status
 * string. It closes the dialog after a delay of 3 once the state reaches SuccessfullyConnected, or
 * at once when the session exits. DialogSetup supplies the close callback that the success path
 * uses, and TryReconnect asks the current connection for an immediate attempt.
 */
using System;
using Velletra.Base.Settings;

namespace Velletra.UI.Content
{
    public class DialogReconnectionDisplayBindings : MenuBindingsAttachment, IDialog
    {
        private Action onCloseDialog;
        
        public void Setup(IReadonlySetting<ReconnectionHandler.ReconnectState> reconnectionState,
            IReadonlySetting<int> numOfReconnects, IReadonlySetting<int> pendingOps, IReadonlySetting<int> secondsToReconnect)
        {
            bools["RegularReconnecting"] = reconnectionState.Translating(rs => rs == ReconnectionHandler.ReconnectState.ReconnectingInMessage);

            bools["SuccessfulReconnect"] = reconnectionState.Translating(rs =>
            {
                // The close is scheduled from inside the translation function, so it is scheduled
                // each time this function runs with the connected state. onCloseDialog is read
                // only when the delay ends, so it may be set after Setup.
                if(rs == ReconnectionHandler.ReconnectState.SuccessfullyConnected) 
                    Singletons.Scheduler().ExecInMainThreadAfterDelay(3, () => onCloseDialog?.Invoke());
                return rs == ReconnectionHandler.ReconnectState.SuccessfullyConnected;
            });

            bools["FinalFailure"] = reconnectionState.Translating(rs => rs == ReconnectionHandler.ReconnectState.FinalFailure);

            // Packs attempt count (x) and pending operations (y) into one value so that three
            // sources can feed a two-input translator. For example, 2 attempts, 5 pending and 10
            // seconds give "Attempting to reconnect in 10 seconds. (Attempt #2) (Pending
            // Operations: 5)".
            var multiSetting = new MultiTranslatingSetting<int, int, Base.Math.Int2>(numOfReconnects, pendingOps, (r, p) => new Base.Math.Int2(r, p));
            strings["ReconnectingMessage"] = new MultiTranslatingSetting<Base.Math.Int2, int, string>(multiSetting, secondsToReconnect, (rp, s) =>
                $"Attempting to reconnect in {s} seconds. (Attempt #{rp.x}) (Pending Operations: {rp.y})");


            void ShutdownMyDialog() => ScreenUi_Dialogs.Dialogs.CloseDialogById("ReconnectionDisplay");
            Singletons.SessionController().SessionExit += ShutdownMyDialog;
            // Removes the exit handler when the dialog is destroyed, so the session event no
            // longer refers to it.
            this.ExecOnDestroy(() => Singletons.SessionController().SessionExit -= ShutdownMyDialog);
        }
        
        /// <summary>
        /// The null-conditional calls make this do nothing when there is no connection or no
        /// ServerMaintained object.
        /// </summary>
        public void TryReconnect() => Singletons.SessionController().conn?.ServerMaintained?.ForceReconnectionAttempt();


        public void DialogSetup(Action closeDialog) => onCloseDialog = closeDialog;
    }
}
