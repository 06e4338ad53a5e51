using UnityEngine;

namespace Assets.Scripts
{
    public class CameraTargeting : MonoBehaviour
    {
        public Transform posSrc;
        public Transform activeSrc;
        /// <summary>
        /// Example: an offset of (0,0,-2) places the rig 2 source-units behind the source along its
        /// own forward axis.
        /// </summary>
        public Vector3? copyOffset; //if not null, will not just be point to src, but offset along relative XYZ rather than worldspace
        
        public void SetupSources(GameObject copy, GameObject active)
        {
            // activeSrc is stored but not used here. A null posSrc makes every later TransformCopy
            // throw.
            posSrc = copy?.transform;
            activeSrc = active?.transform;
            TransformCopy();
        }

        private void Update()
        {
            TransformCopy();
        }

        private void TransformCopy()
        {
            if (copyOffset != null)
            {
                transform.position = posSrc.transform.TransformPoint(copyOffset.Value);
            }
            else
            {
                transform.position = posSrc.transform.position;

            }
        }
    }
}
