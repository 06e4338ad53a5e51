namespace Velletra.Holo.HoloComponents
{
    /// <summary>
    /// A UV sphere around the origin.
    /// </summary>
    public class ProceduralMeshSphere : ProceduralMesh
    {
        public float Radius = 0.5f;
        public int Segments = 24;
        public int Rings = 16;
    }
}
