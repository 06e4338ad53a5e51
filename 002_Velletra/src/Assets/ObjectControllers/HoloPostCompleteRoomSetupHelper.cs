/*
 * Defers post-load setup work until the global room loading task count reaches zero. Both
 * extension methods replace the caller's handle through the ref parameter and bind a callback to
 * RoomLoadingData.CurrTasksCount. When the count reads zero, the callback queues the setup calls
 * onto the main thread and returns true; any other count returns false.
 */
using System;
using System.Collections.Generic;
using Assets.ObjectControllers;
using Velletra.Base.Scheduler;
using Velletra.Base.Settings;
using UnityEngine;

namespace Assets.ObjectControllers
{
    public static class HoloPostCompleteRoomSetupHelper
    {
        public static void SetupDeferredSetup(this IHoloPostCompleteRoomLoadSetup component, ref IDisposable handle)
        {
            // Disposing the old handle first means a repeat call replaces a pending deferral
            // instead of stacking a second one. The handle stays null when there is nothing to set
            // up.
            handle?.Dispose();
            handle = null;

            if (component == null)
                return;

            handle = Singletons.GlobalDataContainer().Get<RoomLoadingData>().CurrTasksCount.BindUntilTrue(remainingCount =>
            {
                if (remainingCount == 0)
                {
                    Singletons.Scheduler().ExecInMainThreadAsync(() =>
                    {
                        component.HoloPostCompleteRoomLoadSetup();
                    }, nameof(SetupDeferredSetup));
                    return true;
                }

                return false;
            });
        }

        public static void SetupDeferredSetups(this ICollection<IHoloPostCompleteRoomLoadSetup> components, ref IDisposable handle)
        {
            handle?.Dispose();
            handle = null;

            if (components.Count <= 0)
                return;

            handle = Singletons.GlobalDataContainer().Get<RoomLoadingData>().CurrTasksCount.BindUntilTrue(remainingCount =>
            {
                if (remainingCount == 0)
                {
                    Singletons.Scheduler().ExecInMainThreadAsync(() =>
                    {
                        // The collection is captured by reference and enumerated only when the
                        // scheduled action runs, so items added or removed before then are
                        // included.
                        foreach (var component in components)
                        {
                            component.HoloPostCompleteRoomLoadSetup();
                        }
                    }, nameof(SetupDeferredSetups));
                    return true;
                }

                return false;
            });
        }
    }

}
