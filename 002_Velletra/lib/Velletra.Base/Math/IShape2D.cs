namespace Velletra.Base.Math
{
    /// <summary>
    /// A bounded plane shape that <see cref="BSP2D{TShape, TValue}"/> can sort and sample.
    /// </summary>
    public interface IShape2D
    {
        Float2 BoundsMin { get; }
        Float2 BoundsMax { get; }

        bool ContainsPoint(Float2 p);
    }
}
