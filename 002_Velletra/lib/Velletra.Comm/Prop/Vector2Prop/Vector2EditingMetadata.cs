namespace Velletra.Comm.Prop.Vector2Prop
{
    /// <summary>Editor hints of a two-component vector: the range the editor offers.</summary>
    public class Vector2EditingMetadata
    {
        public double? UiRangeMin { get; set; }
        public double? UiRangeMax { get; set; }
    }
}
