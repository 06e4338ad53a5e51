/*
 * Moves the hero container of the parent SpatialMenuManager between a left, a center and a right
 * position. A setting holds the chosen position, feeds three bindings that mark the selected
 * button, and is bound to AdjustRotation. Each change starts a scheduler coroutine that eases the
 * container's local yaw and x offset toward the choice over a fixed time. On destroy the last
 * rotation coroutine is cancelled if the scheduler still exists.
 */
using System.Collections;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;

namespace Velletra.UI.Content.MenuManagement
{
    public class SpatialMenuPanelRotator : MenuBindingsAttachment
    {
        private enum SpatialMenuPositionEnum
        {
            Left,
            Center,
            Right
        }

        /// <summary>
        /// Local x distance for each side position, with the yaw in degrees and the easing time in
        /// seconds below.
        /// </summary>
        [SerializeField] private float positionOffset = 0.65f;
        [SerializeField] private float rotationAmt = 40f;
        [SerializeField] private float duration = 0.5f;

        private readonly ISetting<SpatialMenuPositionEnum> menuPosition = new Setting<SpatialMenuPositionEnum>(SpatialMenuPositionEnum.Center);

        private Transform targetToRotate;
        private Coroutine rotateRoutine;

        private void Awake()
        {
            // A SpatialMenuManager must be among the parents, or the next line fails.
            var spatialMenuManager = GetComponentInParent<SpatialMenuManager>();
            targetToRotate = spatialMenuManager.HeroContainer;

            bools["CenterSelected"] = menuPosition.Translating(mp => mp == SpatialMenuPositionEnum.Center);
            bools["LeftSelected"] = menuPosition.Translating(mp => mp == SpatialMenuPositionEnum.Left);
            bools["RightSelected"] = menuPosition.Translating(mp => mp == SpatialMenuPositionEnum.Right);

            menuPosition
                .Bind(AdjustRotation)
                .DisposeOnDestroy(this);

            this.ExecOnDestroy(() =>
            {
                if (!Singletons.Scheduler().NullOrDestroyed())
                {
                    Singletons.Scheduler().CancelCoRoutine(rotateRoutine);
                }
            });
        }

        public void MenuPositionCenter()
        {
            menuPosition.Value = SpatialMenuPositionEnum.Center;
        }

        public void MenuPositionLeft()
        {
            menuPosition.Value = SpatialMenuPositionEnum.Left;
        }

        public void MenuPositionRight()
        {
            menuPosition.Value = SpatialMenuPositionEnum.Right;
        }

        private void AdjustRotation(SpatialMenuPositionEnum newValue, SpatialMenuPositionEnum oldValue)
        {
            // The positions map to the directions -1, 0 and 1, which scale both the yaw and the x
            // offset.
            switch (newValue)
            {
                case SpatialMenuPositionEnum.Left:
                    RotateMenu(-1);
                    break;

                case SpatialMenuPositionEnum.Center:
                    RotateMenu(0);
                    break;

                case SpatialMenuPositionEnum.Right:
                    RotateMenu(1);
                    break;
            }
        }

        private void RotateMenu(float amt)
        {
            if (this.NullOrDestroyed())
            {
                return;
            }

            rotateRoutine = Singletons.Scheduler().ExecCoRoutine(RotateRoutine(amt));
        }

        private IEnumerator RotateRoutine(float direction)
        {
            var elapsedTime = 0f;

            // The animation starts from the container's current pose, so a new choice made
            // mid-animation continues from there.
            var startingRotation = targetToRotate.localRotation;
            var targetRotation = Quaternion.Euler(0, direction * rotationAmt, 0);

            var startingPosition = targetToRotate.localPosition;
            // Example: Right gives yaw 40 and x 0.65, Left gives yaw -40 and x -0.65, and Center
            // gives 0 for both; y and z are kept.
            var targetPosition = new Vector3(direction * positionOffset, startingPosition.y, startingPosition.z);

            while (elapsedTime < duration)
            {
                // SmoothStep eases in and out. For example, with a duration of 0.5, an elapsed
                // time of 0.25 gives a ratio of 0.5 and t = 0.5.
                var t = Mathf.SmoothStep(0f, 1f, elapsedTime / duration);
                elapsedTime += Time.deltaTime;

                targetToRotate.localRotation = Quaternion.Slerp(startingRotation, targetRotation, t);
                targetToRotate.localPosition = Vector3.Lerp(startingPosition, targetPosition, t);

                yield return null;
            }
        }
    }
}
