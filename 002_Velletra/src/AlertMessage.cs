/*
 * Keeps one list of alerts shared by the screen and spatial UIs, and counts repeats of each
 * message. Messages are keyed by their expanded text when there is one, otherwise by the short
 * message. HandleErrorMessage adds an entry to the notifying Alerts dictionary the first time a
 * key is seen and may open the alert menu and play a sound. DeleteAlert removes a single key from
 * both dictionaries. Shutdown empties both and closes any open alert menus.
 */
using System;
using System.Collections.Generic;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.UI;
using Velletra.UI.Content;
using UnityEngine;

public static class AlertMessage
{
    public static class ErrorHandler
    {
        public enum Severity
        {
            Error,
            Warning,
        }

        public static readonly NotifyDictionary<string, AlertManagerBindings.ErrorDisplayData> Alerts = new NotifyDictionary<string, AlertManagerBindings.ErrorDisplayData>();
        /// <summary>
        /// Per-key repeat counters, held in the same way as the Alerts key; a key present here with
        /// a nonzero value means the message has already been handled.
        /// </summary>
        private static readonly Dictionary<string, ISetting<int>> MessageCounts = new Dictionary<string, ISetting<int>>();

        private static ISetting<int> GetMessageCount(string msg)
        {
            // Creates the counter at 0 on first lookup, so callers can tell a first occurrence by
            // its value being 0.
            if (!MessageCounts.ContainsKey(msg))
                MessageCounts.Add(msg, new Setting<int>(0));

            return MessageCounts[msg];
        }

        public static void Shutdown()
        {
            MessageCounts.Clear();
            Alerts.Clear();
            
            if (DeviceInfo.Info.HasScreen)
                ScreenUi_Alerts.Alerts?.CloseAllAlerts();
            if (DeviceInfo.Info.HasSpatial && SpatialUi_Dialogs.Dialogs != null)
                SpatialUi_Alerts.Alerts.CloseAllAlerts();
        }

        public static void DeleteAlert(AlertManagerBindings.ErrorDisplayData errorDisplayData)
        {
            var id = GetIdString(errorDisplayData);
            Alerts.Remove(id);
            MessageCounts.Remove(id);
        }
        
        /// <summary>
        /// Builds the key by the same rule HandleErrorMessage uses, so an alert is removed under
        /// the key it was stored with.
        /// </summary>
        private static string GetIdString(AlertManagerBindings.ErrorDisplayData errorDisplayData)
        {
            var id = errorDisplayData.Message;
            if (!String.IsNullOrEmpty(errorDisplayData.ExpandedMessage))
                id = errorDisplayData.ExpandedMessage;

            return id;
        }

        /// <summary>
        /// Starts at class initialization, so an error raised within 5 seconds of that moment plays
        /// no sound.
        /// </summary>
        static DateTime lastErrorSoundTime = DateTimeCache.UtcNow;
        /// <summary>
        /// Only the first occurrence of an id creates an alert; later calls just raise its count.
        /// The alert menu has no headline or button caption, so headline and buttonText are not shown.
        /// </summary>
        public static void HandleErrorMessage(Severity severity, string message, bool expandable = false, string expandedMessage = "", string location = null, string callstack = null, string threadDesc = null, string headline = null, string buttonText = null)
        {
            var id = message;
            if (!String.IsNullOrEmpty(expandedMessage))
                id = expandedMessage;

            var idcount = GetMessageCount(id);
            if (idcount.Value == 0)
            {
                // New alerts are refused once more than 8 are stored, so at most 9 exist. The
                // counter below is still raised, so a refused key is not retried by later calls
                // until DeleteAlert or Shutdown clears its count.
                if (Alerts.Count > 8) return;

                var newdata = new AlertManagerBindings.ErrorDisplayData
                {
                    Severity = severity, Message = message, Expandable = expandable, ExpandedMessage = expandedMessage, 
                    Location = location, Callstack = callstack, ThreadDesc = threadDesc
                };
                Alerts.Add(id, newdata);
                // The alert menu opens only while the session is not in a room; the alert is
                // stored either way.
                if (Singletons.GlobalDataContainer().Get<SessionStateData>().SessionState.Value != SessionStateData.State.InRoom)
                {
                    if (DeviceInfo.Info.HasScreen)
                        ScreenUi_Alerts.Alerts?.OpenAlertMenu();
                
                    if (DeviceInfo.Info.HasSpatial && SpatialUi_Dialogs.Dialogs != null)
                        SpatialUi_Alerts.Alerts.OpenAlertMenu();
                }
                if (severity == Severity.Error)
                {
                    var now = DateTimeCache.UtcNow;
                    // Only errors play the sound, at most once per 5 seconds: errors at 0 s, 3 s
                    // and 6 s give sounds at 0 s and 6 s, because the timestamp moves only when a
                    // sound plays.
                    if (lastErrorSoundTime < now - TimeSpan.FromSeconds(5.0))
                    {
                        Singletons.GlobalSoundPlayer().PlayClip(Velletra.UI.Content.AssetsAccessor.Sounds.Instance.StringToAudioClip("notification"));
                        lastErrorSoundTime = now;
                    }
                }
            }

            idcount.Value += 1;
        }
    }

}
