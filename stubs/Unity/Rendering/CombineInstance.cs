// Stand-in for UnityEngine.CombineInstance: one input of Mesh.CombineMeshes.
namespace UnityEngine
{
    /// <summary>A mesh, the sub-mesh to take and the matrix that places it in the combined mesh.</summary>
    public struct CombineInstance
    {
        public Mesh mesh { get; set; }

        public int subMeshIndex { get; set; }

        public Matrix4x4 transform { get; set; }
    }
}
