/*
 * Shows at most one child of this object, picked from an ordered list of camera-position
 * conditions in Data.Value, and switches all other children off. A coroutine polls the check,
 * started and stopped by OnEnable, OnDisable and changes to Data. Each poll finds the active
 * camera, moves its position into this object's local space, and tests Conditions[i] against child
 * i in order. The child of the first condition that holds is switched on. Every child before it,
 * every child after it and every child without a condition is switched off.
 */
using Velletra.EngineConnector;
using Velletra.Holo.HoloComponents;
using UnityEngine;

namespace Assets.ObjectControllers.HierarchyLookObjects
{
    public class SwitchTransformBehavior : HoloComponent<SwitchTransformData>
    {
        /// <summary>
        /// Handle of the running poll loop, or null when none runs. Both stopping paths set it to
        /// null after StopCoroutine so that this stays true.
        /// </summary>
        public Coroutine switchTestCoroutine;

        public SwitchTransformBehavior()
        {
            // The subscription is made in the constructor, so every change to Data reaches the
            // handler. The handler ignores changes while the component is inactive and leaves
            // OnEnable to pick up the current value.
            Data.ChangedEvent += DataOnChangedEvent;
        }

        private void DataOnChangedEvent(SwitchTransformData newvalue, SwitchTransformData oldvalue)
        {
            if (isActiveAndEnabled)
                UpdateCoroutineRunningState(newvalue);
        }

        /// <summary>
        /// Any running loop is stopped before a new one starts, so at most one loop runs. A null
        /// value leaves no loop running.
        /// </summary>
        private void UpdateCoroutineRunningState(SwitchTransformData newvalue)
        {
            if (switchTestCoroutine != null)
            {
                StopCoroutine(switchTestCoroutine);
                switchTestCoroutine = null;
            }

            if (newvalue != null)
                switchTestCoroutine = StartCoroutine(ExecuteSwitchTestCoroutine());
        }

        public void OnEnable()
        {
            // Enabling reads Data.Value again, which covers changes that arrived while the
            // component was disabled.
            UpdateCoroutineRunningState(Data.Value);
        }

        public void OnDisable()
        {
            if (switchTestCoroutine != null)
            {
                StopCoroutine(switchTestCoroutine);
                switchTestCoroutine = null;
            }
        }

        private System.Collections.IEnumerator ExecuteSwitchTestCoroutine()
        {
            while (true)
            {
                // After a change, the loop waits 2 seconds before it tests again. When nothing
                // changed, or no data or camera was found, it tests again after 0.1 seconds.
                if (EvaluateSwitchState())
                    yield return new WaitForSeconds(2f);
                else
                    yield return new WaitForSeconds(0.1f);
            }
        }

        /// <summary>
        /// Returns true if activation was changed
        /// </summary>
        private bool EvaluateSwitchState()
        {
            if (Data.Value == null)
                return false;

            // In desktop view the spectator's main camera is used, otherwise the Camera on the eye
            // position. Any missing link in either chain gives null, and the poll ends with no
            // change.
            Camera cam = Singletons.ActiveCameraTracker().DesktopViewActive.Value
                ? Singletons.DeviceInitManager().Device?.Spectator?.mainCamera
                : Singletons.EyePosition()?.GetComponent<Camera>();

            if (cam == null) return false;

            Vector3 currentCameraPos =
                cam.transform.position;

            // Conditions are tested in this object's local space, so their spheres and boxes move,
            // rotate and scale with this transform.
            Velletra.Base.Math.Float3 currentCameraPosInOurSpace = transform.InverseTransformPoint(currentCameraPos)
                .ToFloat3();

            bool activationChanged = false;
            int childCount = transform.childCount; //assumes fewer Conditions than child objects
            int firstOtherwiseIndex = 0;
            // The loop covers only indices that have both a condition and a child. It stops at the
            // first condition that holds, and already-active children are left as they are, so an
            // unchanged choice reports no change.
            for (firstOtherwiseIndex = 0;
                 firstOtherwiseIndex < System.Math.Min(Data.Value.Conditions.Count, childCount);
                 firstOtherwiseIndex++)
            {
                if (EvaluateCondition(Data.Value.Conditions[firstOtherwiseIndex], currentCameraPosInOurSpace))
                {
                    //this one is active, nuke all objects up to it if not active
                    if (transform.GetChild(firstOtherwiseIndex).gameObject.activeSelf)
                        break;
                    activationChanged = true;
                    transform.GetChild(firstOtherwiseIndex).gameObject.SetActive(true);
                    break;
                }
                else
                {
                    if (transform.GetChild(firstOtherwiseIndex).gameObject.activeSelf)
                    {
                        activationChanged = true;
                        transform.GetChild(firstOtherwiseIndex).gameObject.SetActive(false);
                    }
                }
            }

            // If no Condition matched, the index equals the tested count and is not advanced, so
            // every untested child is switched off.
            if (firstOtherwiseIndex < System.Math.Min(Data.Value.Conditions.Count, childCount))
                firstOtherwiseIndex++; //skip the first deactivations- one for the Condition we just checked, and one for the object being activated. meanwhile if there was nothing to check, the mushing of these just ends up in not skipping the first otherwise object, as intended.
            // Example with 3 conditions, 5 children and condition 1 holding: the loop switches
            // child 0 off and child 1 on, the index steps to 2, and here children 2 to 4 are
            // switched off.
            for (; firstOtherwiseIndex < childCount; firstOtherwiseIndex++)
            {
                if (transform.GetChild(firstOtherwiseIndex).gameObject.activeSelf)
                {
                    activationChanged = true;
                    transform.GetChild(firstOtherwiseIndex).gameObject.SetActive(false);
                }
            }

            return activationChanged;
        }

        private bool EvaluateCondition(VisibilityCondition valueCondition, Velletra.Base.Math.Float3 cameraPos)
        {
            switch (valueCondition.VisibilityMethod)
            {
                case VisibilityCondition.VisibilityMethodEnum.Always:
                    return true;
                case VisibilityCondition.VisibilityMethodEnum.Never:
                    return false;
                case VisibilityCondition.VisibilityMethodEnum.InsideSphericalVolume:
                    // Holds when the condition's sphere intersects a sphere of radius
                    // DistanceThreshold around the camera. If GeometricObject is not a Sphere, the
                    // null-conditional gives null and the check is false.
                    return (valueCondition.GeometricObject as Velletra.Base.Math.Sphere)?.CalcSphereIntersects(
                        new Velletra.Base.Math.Sphere(cameraPos, valueCondition.DistanceThreshold)) == true;
                case VisibilityCondition.VisibilityMethodEnum.OutsideSphericalVolume:
                    // The ! applies to the nullable result before the comparison with true, so a
                    // non-Sphere GeometricObject also gives false here, not true.
                    return !(valueCondition.GeometricObject as Velletra.Base.Math.Sphere)?.CalcSphereIntersects(
                               new Velletra.Base.Math.Sphere(cameraPos, valueCondition.DistanceThreshold)) == true;
                case VisibilityCondition.VisibilityMethodEnum.InsideBox:
                    if (!(valueCondition.GeometricObject is Velletra.Base.Math.AxisAlignedBoundingBox box))
                        return false;
                    // The camera counts as inside when its distance to the box's closest point is
                    // at most DistanceThreshold. For example, a distance of 0.3 with a threshold
                    // of 0.5 is inside, and the Outside case is false. A GeometricObject of the
                    // wrong type is false for both cases.
                    return Velletra.Base.Math.Float3.Distance(box.CalculateClosestPointTo(cameraPos), cameraPos) <=
                           valueCondition.DistanceThreshold;
                case VisibilityCondition.VisibilityMethodEnum.OutsideBox:
                    if (!(valueCondition.GeometricObject is Velletra.Base.Math.AxisAlignedBoundingBox box1))
                        return false;
                    return Velletra.Base.Math.Float3.Distance(box1.CalculateClosestPointTo(cameraPos), cameraPos) >
                           valueCondition.DistanceThreshold;
                case VisibilityCondition.VisibilityMethodEnum.InsideOrientedBox:
                    if (!(valueCondition.GeometricObject is Velletra.Base.Math.OrientedBox obox))
                        return false;
                    return Velletra.Base.Math.Float3.Distance(obox.CalculateClosestPointTo(cameraPos), cameraPos) <=
                           valueCondition.DistanceThreshold;
                case VisibilityCondition.VisibilityMethodEnum.OutsideOrientedBox:
                    if (!(valueCondition.GeometricObject is Velletra.Base.Math.OrientedBox obox1))
                        return false;
                    return Velletra.Base.Math.Float3.Distance(obox1.CalculateClosestPointTo(cameraPos), cameraPos) >
                           valueCondition.DistanceThreshold;
            }

            // Visibility methods not listed above always hide their child.
            return false;
        }
    }
}
