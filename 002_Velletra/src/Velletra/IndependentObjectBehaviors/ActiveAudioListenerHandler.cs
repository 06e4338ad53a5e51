/*
 * Follows the active camera: when it changes, enables the new camera's AudioListener (adding one
 * if needed) and disables the old camera's. The old camera may be null, for example on the first
 * notification, so that step is skipped.
 */
using Assets.ObjectControllers;
using Velletra.Base.Settings;
using UnityEngine;

namespace Velletra.IndependentObjectBehaviors
{
    public class ActiveAudioListenerHandler : MonoBehaviour
    {
        void Start()
        {
            Singletons.ActiveCameraTracker().ActiveCamera.Bind(ActiveCameraChanged);
        }

        private static void ActiveCameraChanged(Camera newValue, Camera oldValue)
        {
            var comp = newValue.GetComponent<AudioListener>();
            if (comp != null)
                comp.enabled = true;
            else
            {
                newValue.gameObject.AddComponent<AudioListener>();
            }

            var prevComp = oldValue?.GetComponent<AudioListener>();
            if (prevComp != null)
                prevComp.enabled = false;
        }
    }
}
