namespace Velletra.Holo
{
    /// <summary>
    /// Marks a node as a paint (material) source users can pick from.
    /// </summary>
    public class PaintSourceData : ComponentData
    {
        public string PaintCategory;
        public string PaintId;
    }
}
