namespace Velletra.Comm.Content
{
    /// <summary>
    /// Content that is a material: either a full material or a fill used to paint with.
    /// </summary>
    public class MaterialContentType : ContentType
    {
        public enum MaterialType
        {
            Material = 0,
            Fill = 1,
        }

        public MaterialType Usage { get; set; }

        public MaterialContentType()
        {
        }

        public override string ToString() => $"Material({Usage})";
    }
}
