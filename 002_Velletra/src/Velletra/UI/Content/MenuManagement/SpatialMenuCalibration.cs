/*
 * Keeps a spatial menu transform in front of the user's eyes. The constructor places the target
 * once, subscribes to the open setting and replays its current value, so a menu that is already
 * open is watched at once. While the setting is true, a scheduler coroutine checks each frame
 * whether the target is farther from the eyes than the device's preferred maximum and, if so,
 * moves it back using only the eyes' yaw. Dispose unsubscribes and stops the coroutine.
 */
using System;
using System.Collections;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;

namespace Velletra.UI.Content.MenuManagement
{
    public class SpatialMenuCalibration : IDisposable
    {
        private readonly Transform target;
        private readonly ISpatialCanvasPreferences spatialCanvasPreferences;
        private readonly IReadonlySetting<bool> isOpen;

        private Coroutine currentCoroutine;

        public SpatialMenuCalibration(Transform target, IReadonlySetting<bool> isOpen)
        {
            this.target = target;
            this.isOpen = isOpen;
            spatialCanvasPreferences = DeviceInfo.Info.SpatialCanvasPreferences;

            RealignToEyeDirectionAndHeight();
            isOpen.ChangedEvent += IsOpenOnChangedEvent;
            IsOpenOnChangedEvent(isOpen.Value, default);
        }

        /// <summary>
        /// Opening starts the distance-watching coroutine through the shared scheduler, and closing
        /// cancels the one last started.
        /// </summary>
        private void IsOpenOnChangedEvent(bool isOn, bool oldValue)
        {
            if (this.NullOrDestroyed())
            {
                return;
            }

            if (isOn)
            {
                currentCoroutine = Singletons.Scheduler().ExecCoRoutine(AutoCalibrateMenuPositionRoutine());
            }
            else if (currentCoroutine != null)
            {
                Singletons.Scheduler().CancelCoRoutine(currentCoroutine);
            }
        }

        private IEnumerator AutoCalibrateMenuPositionRoutine()
        {
            // The setting is read again each frame, so the loop also ends once the menu is closed.
            while (isOpen.Value)
            {
                if (target.NullOrDestroyed())
                {
                    yield break;
                }

                // Example: with a maximum of 1.5 and the eyes 2 units away after the user walks
                // off, the target is moved back; within 1.5 it stays put.
                if (Vector3.Distance(target.position, Singletons.EyePosition().position) >
                    spatialCanvasPreferences.MaxDistanceAwayFromEyes)
                {
                    RealignToEyeDirectionAndHeight();
                }

                if (target.NullOrDestroyed())
                {
                    yield break;
                }

                yield return null;
            }
        }

        public void RealignToEyeDirectionAndHeight()
        {
            var eyes = Singletons.EyePosition();
            Vector3 eyesPosition = eyes.position;
            var eyesRotation = Singletons.EyePosition().rotation.eulerAngles;

            // Only the yaw is kept, so head pitch or roll never tilts the menu.
            target.rotation = Quaternion.Euler(0f, eyesRotation.y, 0f);

            var position = eyesPosition + Quaternion.Euler(0f, eyesRotation.y, 0f) * Vector3.forward * spatialCanvasPreferences.DistanceFromEyes;
            // Example: eyes at (0, 1.6, 0) with yaw 90, DistanceFromEyes 0.8 and
            // HeightOffsetFromEyes 0.3 give forward (1, 0, 0), position (0.8, 1.6, 0) and final
            // (0.8, 1.3, 0).
            var heightPosition = new Vector3(position.x, eyesPosition.y - spatialCanvasPreferences.HeightOffsetFromEyes, position.z);
            target.position = heightPosition;
        }

        public void Dispose()
        {
            isOpen.ChangedEvent -= IsOpenOnChangedEvent;
            if (currentCoroutine != null)
            {
                Singletons.Scheduler()?.CancelCoRoutine(currentCoroutine);
            }
        }
    }
}
