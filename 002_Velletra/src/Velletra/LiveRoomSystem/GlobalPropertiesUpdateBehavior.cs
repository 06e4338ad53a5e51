/*
 * Publishes the estimated server time as a read-only scalar property under the room globals,
 * updated each frame. Setup defines the property on a room and keeps the returned handle.
 * Shutdown, which Setup and OnDestroy also call, disposes that handle and stops updates.
 */
using System;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.ScalarProp;
using UnityEngine;

namespace Velletra.LiveRoomSystem
{
    /// <summary>
    /// Keeps the room's global values current every frame: /room/time, the server's clock in seconds,
    /// which scripts and expressions use to animate in step on every client.
    /// </summary>
    public class GlobalPropertiesUpdateBehavior : MonoBehaviour
    {
        public const string TimeProperty = "time";

        /// <summary>
        /// LocalOnly sync means every client computes its own value and none is sent.
        /// </summary>
        private static readonly ScalarPropertyMetadata TimeMeta = new ScalarPropertyMetadata
        {
            Name = "Server Time",
            Category = WellKnownPropertyCategories.Hidden,
            Readonly = true,
            SyncMethod = PropertyMetadata.Types.PropertySync.LocalOnly,
        };

        private RoomSystem roomSystem;
        private readonly Setting<double> time = new Setting<double>(0);
        private IDisposable definition;

        public void Setup(RoomSystem rs)
        {
            // Disposing the previous definition first makes a repeated Setup move cleanly to the
            // new room. A null room only clears.
            Shutdown();
            roomSystem = rs;
            if (rs == null)
                return;
            // The value is filled before the property is defined, so it never starts at 0.
            UpdateTime();
            definition = rs.PropertiesRoot.SearchForContainer(PropertyDefs.RoomGlobals).DefineScalarPropertyDynamic(TimeProperty, time, TimeMeta);
        }

        public void Shutdown()
        {
            definition?.Dispose();
            definition = null;
            roomSystem = null;
        }

        void Update()
        {
            if (roomSystem != null)
                UpdateTime();
        }

        void OnDestroy()
        {
            Shutdown();
        }

        private void UpdateTime()
        {
            // Gives seconds since the Unix epoch as a double, so a timestamp one minute after the
            // epoch yields 60.0.
            time.Value = (roomSystem.LiveJournal.EstimateCurrServerTimestamp() - DateTime.UnixEpoch).TotalSeconds;
        }
    }
}
