namespace Velletra.Comm.Prop.TransformProp
{
    /// <summary>The way a transform is given: position/rotation/scale, look-at, or position/quaternion/scale.</summary>
    public interface ITransformData
    {
    }
}
