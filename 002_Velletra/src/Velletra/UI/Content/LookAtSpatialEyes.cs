/*
 * Each frame turns this object toward the eye transform, then spins it 180° about its up axis so
 * its forward points away.
 */
using UnityEngine;

namespace Velletra.UI.Content
{
    public class LookAtSpatialEyes : MonoBehaviour
    {
        private Transform cam;

        void Start()
        {
            cam = Singletons.EyePosition();
        }

        void Update()
        {
            transform.LookAt(cam);
            transform.Rotate(Vector3.up, 180);
        }
    }
}
