using Velletra.Base.Math;

namespace Velletra.Comm.Prop.TransformProp
{
    /// <summary>A transform as translation, Euler rotation in degrees (Unity's Z, X, Y order) and scale.</summary>
    public class TransformDataSRT : ITransformData
    {
        public Float3 translation = Float3.Origin;
        public Float3 euler = Float3.Origin;
        public Float3 scale = Float3.Ones;

        public TransformDataSRT()
        {
        }

        public TransformDataSRT(Float3 translation, Float3 euler, Float3 scale)
        {
            this.translation = translation;
            this.euler = euler;
            this.scale = scale;
        }
    }
}
