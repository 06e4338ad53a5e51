namespace Velletra.Comm.Prop.TransformProp
{
    /// <summary>The engine object's own transform, read by "use source" transform generators.</summary>
    public interface ITransformSource
    {
        TransformComplete SourceDataTransform { get; }
    }
}
