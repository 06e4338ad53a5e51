namespace Velletra.Comm.Prop.TransformProp
{
    /// <summary>A transform property's value; <see cref="startData"/> null means "leave the object where its content put it".</summary>
    public class TransformComplete
    {
        public ITransformData startData;
    }
}
