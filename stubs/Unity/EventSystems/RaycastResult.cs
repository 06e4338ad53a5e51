// Stand-in for UGUI's UnityEngine.EventSystems.RaycastResult (com.unity.ugui).
namespace UnityEngine.EventSystems
{
    /// <summary>One hit of an EventSystem raycast: the object, the raycaster and how to sort it.</summary>
    public struct RaycastResult
    {
        private GameObject m_GameObject;

        public BaseRaycaster module;
        public float distance;
        public float index;
        public int depth;
        public int sortingLayer;
        public int sortingOrder;
        public Vector3 worldPosition;
        public Vector3 worldNormal;
        public Vector2 screenPosition;
        public int displayIndex;

        public GameObject gameObject
        {
            get { return m_GameObject; }
            set { m_GameObject = value; }
        }

        public bool isValid
        {
            get { return module != null && gameObject != null; }
        }

        public override string ToString()
        {
            if (!isValid)
                return "";
            // UGUI's ToString also prints index, worldNormal, sortingLayer, sortingOrder and the
            // module's sort and render priorities; this stub prints fewer fields.
            return "Name: " + gameObject + "\nmodule: " + module + "\ndistance: " + distance + "\ndepth: " + depth
                + "\nworldPosition: " + worldPosition + "\nscreenPosition: " + screenPosition;
        }
    }
}
