using Velletra.Base.Math;

namespace Velletra.Comm.Prop.TransformProp
{
    /// <summary>A transform as translation, rotation quaternion (x, y, z, w) and scale.</summary>
    public class TransformDataSQT : ITransformData
    {
        public Float3 translation = Float3.Origin;
        public Float4 rotation = new Float4(0, 0, 0, 1);
        public Float3 scale = Float3.Ones;
    }
}
