using Velletra.Base.Math;

namespace Velletra.Comm.Prop.TransformProp
{
    /// <summary>A transform placed at <see cref="eye"/>, facing <see cref="lookAt"/>, with <see cref="up"/> as up.</summary>
    public class TransformDataLookAt : ITransformData
    {
        public Float3 eye = Float3.Origin;
        public Float3 lookAt = Float3.ZAxis;
        public Float3 up = Float3.YAxis;
    }
}
