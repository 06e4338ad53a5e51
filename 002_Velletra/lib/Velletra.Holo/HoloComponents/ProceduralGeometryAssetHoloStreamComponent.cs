namespace Velletra.Holo.HoloComponents
{
    /// <summary>
    /// A mesh the loader generates from a few parameters.
    /// </summary>
    public class ProceduralGeometryAssetHoloStreamComponent : HoloStreamComponent
    {
        public enum ProceduralMeshType
        {
            Sphere
        }

        public ProceduralMeshType MeshType;
        public ProceduralMesh Mesh;
    }
}
