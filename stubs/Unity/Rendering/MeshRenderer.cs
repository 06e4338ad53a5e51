// Stand-in for UnityEngine.MeshRenderer: draws the mesh of the MeshFilter on the same object (as data).
namespace UnityEngine
{
    /// <summary>Renders the sibling MeshFilter's mesh; its bounds come from that mesh.</summary>
    public class MeshRenderer : Renderer
    {
        internal override bool TryGetLocalBounds(out Bounds local)
        {
            MeshFilter filter = GetComponent<MeshFilter>();
            if (filter != null && filter.sharedMesh != null)
            {
                local = filter.sharedMesh.bounds;
                return true;
            }
            local = default(Bounds);
            return false;
        }
    }
}
