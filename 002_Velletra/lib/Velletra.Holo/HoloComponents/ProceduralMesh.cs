namespace Velletra.Holo.HoloComponents
{
    /// <summary>
    /// The parameters of a <see cref="ProceduralGeometryAssetHoloStreamComponent"/>.
    /// </summary>
    public abstract class ProceduralMesh
    {
    }
}
