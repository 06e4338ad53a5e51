/*
 * Keeps a value-type snapshot of ground-detection results copied from a groundInfo: whether ground
 * was found, its stability, snap blocking, and its inner normal.
 */
using UnityEngine;

namespace Holo.Avatar
{
    public struct transientInfo
    {
        public bool found;
        public bool isStable;
        public bool snapBlocked;

        public Vector3 innerNormal;

        /// <summary>
        /// Overwrites all four fields; because this is a struct, call it on the stored variable
        /// rather than on a copy, or the update is lost.
        /// </summary>
        public void CopyFrom(groundInfo info)
        {
            found = info.found;
            isStable = info.isStable;
            snapBlocked = info.SnappingPrevented;
            innerNormal = info.innerNormal;
        }
    }
}
