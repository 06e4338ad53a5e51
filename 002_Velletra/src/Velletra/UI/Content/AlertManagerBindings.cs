/*
 * Drives the alert window. It mirrors the shared alert dictionary from AlertMessage.ErrorHandler
 * into a list of menu options and shows the details of one selected alert through named bindings.
 * It also offers copy, delete and send actions. Each list entry calls back into AlertSelected or
 * AlertDeleted, which rewrite the Setting fields the view reads. currentErrorData is the state
 * that selection, deletion, Copy and SendToVelletra share. Deleting the last alert, or a send
 * whose post completes, ends the display through ErrorHandler.Shutdown.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using Assets.Scripts;
using ZalmeRio.Scripts.Misc;
using Velletra.Base.Settings;
using static Velletra.Comm.Comm.RestApi.RestMetaCommunication;
using Velletra.EngineConnector;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class AlertManagerBindings : MenuBindingsAttachment
    {
        private readonly Setting<bool> canExpand = new Setting<bool>(false);

        private readonly Setting<string> titleText = new Setting<string>();
        private readonly Setting<string> errorText = new Setting<string>();
        private readonly Setting<string> expandedErrorText = new Setting<string>();
        private readonly Setting<string> errorSourceLocationSetting = new Setting<string>();
        private readonly Setting<bool> errorSourceLocationVisible = new Setting<bool>();
        private readonly Setting<bool> errorCallStackVisible = new Setting<bool>();
        private readonly Setting<string> errorCallStack = new Setting<string>();
        private readonly Setting<string> errorThreadDescription = new Setting<string>();
        private readonly Setting<bool> errorThreadDescriptionVisible = new Setting<bool>();
        private readonly Setting<Texture> icon = new Setting<Texture>();
        private readonly Setting<bool> errorIsSelected = new Setting<bool>();
        private readonly Setting<bool> detailsExpanded = new Setting<bool>();
        private readonly Setting<bool> devDetailsExpanded = new Setting<bool>();
        private readonly Setting<bool> sendToVelletraVisible = new Setting<bool>(false);
        private readonly Setting<bool> sendToVelletraSent = new Setting<bool>(false);

        /// <summary>
        /// One Setting instance is bound under both MessagesExpanded and CallstackExpanded, so
        /// those two bindings always show the same value.
        /// </summary>
        private Setting<bool> expanded;
        private AlertMessage.ErrorHandler.Severity severity;
        private ErrorDisplayData errorData;

        /// <summary>
        /// Builds one AlertMenuOption per entry of allAlerts and exposes them as mapper.Result,
        /// which feeds the ErrorOptions list, the ErrorCount badge and SendAllToVelletra.
        /// </summary>
        private NotifyDictionaryListMapper<string, ErrorDisplayData, AlertMenuOption> mapper;
        private NotifyDictionary<string, ErrorDisplayData> allAlerts;
        /// <summary>
        /// The alert shown in the detail pane, or null after it was deleted; Copy and
        /// SendToVelletra act only on this.
        /// </summary>
        private ErrorDisplayData currentErrorData;

        private void Awake()
        {
            // Awake ends by selecting the first entry of this dictionary, so it must hold at least
            // one alert when the component wakes, because First throws on an empty sequence.
            allAlerts = AlertMessage.ErrorHandler.Alerts;

            // Each option carries AlertSelected and AlertDeleted, so clicks on a row come back
            // into this class.
            mapper = new NotifyDictionaryListMapper<string, ErrorDisplayData, AlertMenuOption>(allAlerts, (s, data) => new AlertMenuOption(data, AlertSelected, AlertDeleted), (option, menuOption) => 0);
            this.DisposeOnDestroy(mapper);

            // True on local-server builds; it also drives the LocalBuild binding.
            var forceAlertStyle = new Setting<bool>(AppInfo.localServerBuild);

            expanded = new Setting<bool>(false);

            bools["ErrorIsSelected"] = errorIsSelected;
            // On a local-server build the inverse is false, so the send button stays hidden
            // whatever AlertSelected sets.
            bools["SendToVelletraVisible"] = sendToVelletraVisible.AndSetting(forceAlertStyle.Inverse());
            bools["DetailsExpanded"] = detailsExpanded;
            bools["DevDetailsExpanded"] = devDetailsExpanded;
            // The expansion flags are registered in both maps, so the view can read them and also
            // write them back.
            changeableBools["DetailsExpanded"] = detailsExpanded;
            changeableBools["DevDetailsExpanded"] = devDetailsExpanded;
            bools["CanExpand"] = canExpand;
            bools["MessagesExpanded"] = expanded;
            bools["CallstackExpanded"] = expanded;
            bools["UseExpandedVersion"] = new Setting<bool>(false);
            strings["Title"] = titleText;
            strings["ErrorText"] = errorText;
            changeableStrings["ExpandedErrorText"] = expandedErrorText;
            changeableStrings["ErrorSourceLocation"] = errorSourceLocationSetting;
            bools["ErrorSourceLocationVisible"] = errorSourceLocationVisible;
            bools["ErrorCallStackVisible"] = errorCallStackVisible;
            changeableStrings["ErrorCallStack"] = errorCallStack;
            changeableStrings["ErrorThreadDescription"] = errorThreadDescription;
            bools["ErrorThreadDescriptionVisible"] = errorThreadDescriptionVisible;
            // One alert shows no badge: a count of 0 or 1 gives "", while 3 gives "3".
            strings["ErrorCount"] = mapper.Result.CountSetting.Translating(count => count <= 1 ? "" : count.ToString());
            bools["LocalBuild"] = forceAlertStyle;
            textures["Icon"] = icon;

            elementLists["ErrorOptions"] = mapper.Result;
            
            bools["SentToVelletraSelected"] = sendToVelletraSent;
            // The label flips to "Sent!" once either send method has run, and AlertSelected flips
            // it back for a new selection.
            strings["SentToVelletraText"] = sendToVelletraSent.Translating(sent => sent ? "Sent!" : "Send To Velletra");

            
            //Select the first option in the list by default
            AlertSelected(allAlerts.First().Value);
            this.DisposeOnDestroy(mapper);
        }

        //Method for when an error is selected from the list
        private void AlertSelected(ErrorDisplayData errorDisplayData)
        {
            if(errorDisplayData == null)
            {
                Debug.LogError("Error Display Data is null!!!");
                return;
            }

            // Reset on every selection, so a newly chosen alert can be sent even if the previous
            // one was.
            sendToVelletraSent.Value = false;
            sendToVelletraVisible.Value = true;
            
            currentErrorData = errorDisplayData;
            errorIsSelected.Value = true;

            // Only Warning severity gives the "Warning" title; any other severity shows "Error",
            // and the icon below follows the same rule.
            titleText.Value = errorDisplayData.Severity == AlertMessage.ErrorHandler.Severity.Warning ? "Warning" : "Error";
            canExpand.Value = errorDisplayData.Expandable;
            errorText.Value = errorDisplayData.Message;
            // Null detail strings become "", and each matching visibility flag is false when the
            // source is null or empty, so empty sections stay hidden.
            expandedErrorText.Value = errorDisplayData.ExpandedMessage ?? "";
            errorSourceLocationSetting.Value = errorDisplayData.Location ?? "";
            errorSourceLocationVisible.Value = !string.IsNullOrEmpty(errorDisplayData.Location);
            errorCallStackVisible.Value = !string.IsNullOrEmpty(errorDisplayData.Callstack);
            errorCallStack.Value = errorDisplayData.Callstack ?? "";
            errorThreadDescription.Value = errorDisplayData.ThreadDesc ?? "";
            errorThreadDescriptionVisible.Value = !string.IsNullOrEmpty(errorDisplayData.ThreadDesc);
            icon.Value = AssetsAccessor.Images.Instance.StringToTexture(errorDisplayData.Severity == AlertMessage.ErrorHandler.Severity.Warning ? "icn_warning" : "icn_error");
        }

        /// <summary>
        /// Called from a row's delete action; it runs before or without any selection change.
        /// </summary>
        private void AlertDeleted(ErrorDisplayData errorDisplayData)
        {
            // Deleting the alert on display clears the selection and hides the send button, so
            // Copy and SendToVelletra find no stale target.
            if (errorDisplayData == currentErrorData)
            {
                currentErrorData = null;
                errorIsSelected.Value = false;
                sendToVelletraVisible.Value = false;
            }
            
            AlertMessage.ErrorHandler.DeleteAlert(errorDisplayData);

            // The count is read after DeleteAlert; when no rows remain, the whole alert display is
            // shut down.
            if (mapper.Result.Count == 0) Close();
        }

        public void Close()
        {
            AlertMessage.ErrorHandler.Shutdown();
        }

        /// <summary>
        /// The sent flag is set even when nothing is selected, but a report is only posted for the
        /// current alert.
        /// </summary>
        public void SendToVelletra()
        {
            sendToVelletraSent.Value = true;
            if (currentErrorData != null) AsyncSendToVelletra(currentErrorData);
        }

        /// <summary>
        /// Starts one post per listed alert without waiting, then marks the button as sent at once.
        /// </summary>
        public void SendAllToVelletra()
        {
            foreach(var alert in mapper.Result) AsyncSendToVelletra(alert.ErrorData);
            sendToVelletraSent.Value = true;
        }

        private async void AsyncSendToVelletra(ErrorDisplayData error)
        {
            try
            {
                // Builds the report from the severity name, the last valid user email, a UTC
                // timestamp, the device, the session name and id, and the total alert count. The
                // body joins the expanded message, location, call stack and thread description
                // with blank lines between them.
                await RestCommunicationHelpers.PostDevException(new ExceptionData(error.Severity.ToString(),
                    UserSettings.Instance.LastValidUserEmail.Value, DateTime.UtcNow.ToString("yyyy.MM.dd-HH:mm:ss"),
                    "2025.1.22", Singletons.DeviceInitManager().CurrentDevice.ToString(), Singletons.SessionController().SessionName.Value,
                    Singletons.SessionController().SessionId.Value, allAlerts.Count, $"{error.ExpandedMessage}\n\n{error.Location}\n\n{error.Callstack}\n\n{error.ThreadDesc}"));

                // Reached only when the post completes without throwing, so a failed send leaves
                // the window open.
                Close();
            }
            catch (Exception)
            {
            }
        }

        public void Copy()
        {
            if (currentErrorData == null) return;
            var te = new TextEditor();
            // The parts are joined with blank lines, as in the send body; C# concatenation turns a
            // null part into an empty string.
            te.text = currentErrorData.ExpandedMessage + "\n\n" + currentErrorData.Location + "\n\n" + currentErrorData.Callstack + "\n\n" + currentErrorData.ThreadDesc;
            // Unity's TextEditor is used to reach the system clipboard: SelectAll followed by Copy
            // puts the whole text there.
            te.SelectAll();
            te.Copy();
        }

        /// <summary>
        /// List element that hands its alert and both callbacks to the row's UI component once the
        /// row has been built.
        /// </summary>
        private class AlertMenuOption : IVelletraElement
        {
            public readonly ErrorDisplayData ErrorData;
            private readonly Action<ErrorDisplayData> onSelected;
            private readonly Action<ErrorDisplayData> onDeleted;

            public AlertMenuOption(ErrorDisplayData errorData, Action<ErrorDisplayData> onSelected, Action<ErrorDisplayData> onDeleted)
            {
                ErrorData = errorData;
                this.onSelected = onSelected;
                this.onDeleted = onDeleted;
            }

            public void ElementBuilt(GameObject element)
            {
                // The built row must carry an AlertMenuEntry component, or GetComponent returns
                // null and Setup throws.
                element.GetComponent<AlertMenuEntry>().Setup(ErrorData, onSelected, onDeleted);
            }
        }

        /// <summary>
        /// Plain data for one alert; every string except Message may be null, and AlertSelected
        /// handles those nulls.
        /// </summary>
        public class ErrorDisplayData
        {
            public AlertMessage.ErrorHandler.Severity Severity;
            public string Message;
            public bool Expandable;
            public string ExpandedMessage;
            public string Location;
            public string Callstack;
            public string ThreadDesc;
        }
    }
}
