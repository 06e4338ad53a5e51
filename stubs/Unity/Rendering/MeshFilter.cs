// Stand-in for UnityEngine.MeshFilter: holds the mesh a MeshRenderer draws.
namespace UnityEngine
{
    /// <summary>The mesh of an object. mesh hands out this filter's own copy, made on first access.</summary>
    public sealed class MeshFilter : Component
    {
        private Mesh shared;
        [System.NonSerialized]
        private bool owned;

        public Mesh sharedMesh
        {
            get { return shared; }
            set
            {
                shared = value;
                owned = false;
            }
        }

        public Mesh mesh
        {
            get
            {
                if (shared == null)
                {
                    shared = new Mesh();
                    owned = true;
                }
                else if (!owned)
                {
                    Mesh copy = shared.Copy();
                    copy.name = shared.name + " Instance";
                    shared = copy;
                    owned = true;
                }
                return shared;
            }
            set
            {
                shared = value;
                owned = true;
            }
        }
    }
}
