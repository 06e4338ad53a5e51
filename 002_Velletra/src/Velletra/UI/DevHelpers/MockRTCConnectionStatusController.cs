/*
 * Holds a process-wide mock RTC connection status that developers can set from the Unity
 * inspector's context menu, so code reading MockConnectionStatus sees a chosen state without a
 * real connection. Each context-menu method writes one enum value into the shared setting, and the
 * handler subscribed in Start logs every change.
 */
using Velletra.Base.Settings;
using Velletra.RtcCommon;
using UnityEngine;

namespace Velletra.UI.DevHelpers
{
    public class MockRTCConnectionStatusController : MonoBehaviour
    {

        /// <summary>
        /// Static, so every instance and any reader share one value; it starts as Connected.
        /// </summary>
        public static readonly Setting<RtcConnectionStatus> MockConnectionStatus = new Setting<RtcConnectionStatus>(RtcConnectionStatus.Connected);

        private void Start()
        {
            // The subscription is made in Start, so changes made before any instance starts are
            // not logged by it.
            MockConnectionStatus.ChangedEvent += HandleConnectionChange;
        }

        static void HandleConnectionChange(RtcConnectionStatus newValue, RtcConnectionStatus oldValue)
        {
            Debug.Log($"  Mock Connection status now '{oldValue.ToString()}'.");
        }

        [ContextMenu("Closed")]
        public void Closed()
        {
            MockConnectionStatus.Value = RtcConnectionStatus.Closed;
        }

        [ContextMenu("Connected")]
        public void Connected()
        {
            MockConnectionStatus.Value = RtcConnectionStatus.Connected;
        }

        [ContextMenu("Connecting")]
        public void Connecting()
        {
            MockConnectionStatus.Value = RtcConnectionStatus.Connecting;
        }

        [ContextMenu("Initializing")]
        public void Initializing()
        {
            MockConnectionStatus.Value = RtcConnectionStatus.Initializing;
        }

        [ContextMenu("Disabled")]
        public void Disabled()
        {
            MockConnectionStatus.Value = RtcConnectionStatus.Disabled;
        }

        [ContextMenu("Failed")]
        public void Failed()
        {
            MockConnectionStatus.Value = RtcConnectionStatus.Failed;
        }

        [ContextMenu("Failing")]
        public void Failing()
        {
            MockConnectionStatus.Value = RtcConnectionStatus.Failing;
        }

        [ContextMenu("New")]
        public void New()
        {
            MockConnectionStatus.Value = RtcConnectionStatus.New;
        }
    }
}
