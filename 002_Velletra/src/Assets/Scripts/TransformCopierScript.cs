/*
 * Makes this object follow other transforms. Each LateUpdate it copies world position (optionally
 * offset), rotation and scale from its sources, and turns its children on or off to match another
 * object. SetupSources points all three sources at one object and copies at once.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class TransformCopierScript : MonoBehaviour
    {
        public Transform? posSrc;
        public Transform? rotSrc;
        public Transform? scaleSrc;
        public Transform? activeSrc;
        public Vector3? copyOffset; // Local

        public bool copyRotation = true;
        public bool copyPosition = true;
        public bool copyScale = true;

        /// <summary>
        /// A null copy clears all three sources and a null active clears the active source, which
        /// stops those parts from being copied.
        /// </summary>
        public void SetupSources(GameObject? copy, GameObject? active = null)
        {
            posSrc = copy?.transform;
            rotSrc = copy?.transform;
            scaleSrc = copy?.transform;
            activeSrc = active?.transform;
            TransformCopy();
        }
        // Refreshes immediately...
        public void SetupSources(GameObject? copy, bool copyRot, bool copyPos, bool copyScl, GameObject? active = null, Vector3? offset = null)
        {
            copyRotation = copyRot;
            copyPosition = copyPos;
            copyScale = copyScl;
            copyOffset = offset;
            SetupSources(copy, active);
        }

        public void SetActiveSource(GameObject? active)
        {
            activeSrc = active?.transform;
            TransformCopy();
        }

        /// <summary>
        /// Unlike the setup methods, this does not copy right away; the offset applies from the
        /// next LateUpdate.
        /// </summary>
        public void UpdateOffset(Vector3 offset)
        {
            copyOffset = offset;
        }

        void LateUpdate()
        {
            TransformCopy();
        }

        void TransformCopy()
        {
            if (posSrc != null && copyPosition && copyPosition)
            {
                if (copyOffset != null)
                {
                    // The offset is in the source's local space: (0,1,0) on a source scaled 2
                    // lands 2 units along its up axis.
                    transform.position = posSrc.transform.TransformPoint(copyOffset.Value);
                }
                else
                {
                    transform.position = posSrc.transform.position;
                }
            }
            if (rotSrc != null && copyRotation && copyRotation)
            {
                transform.rotation = rotSrc.transform.rotation;
            }
            if (scaleSrc != null && copyScale && copyScale)
            {
                // NO SKEWS ALLOWED
                transform.localScale = scaleSrc.transform.lossyScale;
            }

            if (activeSrc != null)
            {
                // Children are toggled instead of this object, because an inactive object gets no
                // LateUpdate and could never switch back on.
                for (int i = 0; i < transform.childCount; i++)
                {
                    transform.GetChild(i).gameObject.SetActive(activeSrc.gameObject.activeInHierarchy);
                }
            }
        }
    }
}
