/*
 * Drives a camera-pan joystick widget: a drag adds a pan strategy to the spectator camera manager,
 * updates it with the offset from the pad's center, and removes it on release. Separately,
 * CheckAutoMinimized polls every 0.2 seconds and minimizes the widget after three idle seconds
 * unless it is pinned or held; Dispose stops that polling.
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using System;
using Velletra.EngineConnector.CameraSystem;
using UnityEngine;

namespace Velletra.UI.Widgets
{
    public class JoystickBindings : MenuBindingsAttachment, IDisposable
    {
        readonly ISetting<bool> pinned = new Setting<bool>(false);
        readonly ISetting<bool> minimized = new Setting<bool>(true);

        readonly Setting<bool> joystickIsDown = new Setting<bool>(false);
        /// <summary>
        /// Rest position; drag values are measured as offsets from it.
        /// </summary>
        readonly Vector2 centerPos = new Vector2(0.5f, 0.5f);

        ACameraMovementStrategy currStrat;

        bool shutdown = false;

        float lastInteractedTime = 0;

        private Setting<Vector2> joystick;

        void Awake()
        {
            joystick = new Setting<Vector2>(centerPos);

            changeableVec2s["Joystick"] = joystick;

            bools["JoystickIsDown"] = joystickIsDown;
            bools["Pinned"] = pinned;
            bools["Minimized"] = minimized;

            Singletons.Scheduler().ExecInMainThreadAfterDelay(0.2f, CheckAutoMinimized);
        }

        public void MinimizedToggle(VelletraPointerEvent cpe)
        {
            minimized.Toggle();
            // Any interaction resets the three-second idle timer used by CheckAutoMinimized.
            lastInteractedTime = Time.time;
        }

        public void PinnedToggle(VelletraPointerEvent cpe)
        {
            lastInteractedTime = Time.time;
            pinned.Toggle();
        }

        public void DragBegin(VelletraPointerEvent cpe, Vector2 value)
        {
            // The offset is passed with y before x; e.g. value (0.8, 0.5) gives v=(0.3, 0), so the
            // pan call receives 0 then 0.3.
            var v = value - centerPos;
            currStrat = CameraMovementHelpers.GetPanCameraMovementBehavior(true, v.y, v.x, 0.0f, new Setting<bool>(true));
            Singletons.DeviceInitManager().Device.Spectator.CameraManager.AddStrategy(currStrat);
            joystickIsDown.Value = true;
        }

        public void DragProgress(VelletraPointerEvent cpe, Vector2 value)
        {
            var v = value - centerPos;
            lastInteractedTime = Time.time;
            print(  v);
            // Relies on currStrat set by DragBegin, so a progress event must follow a begin.
            CameraMovementHelpers.UpdatePanCameraMovementBehavior(currStrat, v.y, v.x, 0.0f);
        }

        public void DragResolve(VelletraPointerEvent cpe, Vector2 value)
        {
            // Snaps the knob binding back to center when the drag ends.
            joystick.Value = centerPos;
            lastInteractedTime = Time.time;
            joystickIsDown.Value = false;
            Singletons.DeviceInitManager().Device.Spectator.CameraManager.RemoveStrategy(currStrat);
            currStrat = null;
        }

        void CheckAutoMinimized()
        {
            if (shutdown) return;

            if (!minimized.Value && !pinned.Value && Time.time - lastInteractedTime > 3 && !joystickIsDown)
            {
                minimized.Value = true;
            }

            // Reschedules itself, so the check keeps running until Dispose sets shutdown.
            Singletons.Scheduler().ExecInMainThreadAfterDelay(0.2f, CheckAutoMinimized);
        }

        public void Dispose()
        {
            shutdown = true;
        }
    }
}
