namespace Velletra.Comm.Prop.TransformProp
{
    /// <summary>A transform property.</summary>
    public interface ITransformProperty : IProperty<TransformComplete>
    {
    }
}
