using System;
using Velletra.Base.Math;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.TransformProp;

namespace Velletra.HoloScript.Runtime.Selectors
{
    /// <summary>
    /// A sphere of <see cref="Radius"/> (scaled by the object's largest scale) around the position in the
    /// object's "transform" property; radius 0 makes it a point.
    /// </summary>
    public class SphereGeometry : IGeometricObject
    {
        public SphereGeometry(float radius)
        {
            Radius = Math.Max(0, radius);
        }

        public float Radius { get; }

        public Sphere GetWorldSphere(PropertySetManager view)
        {
            if (!(view?.GetGenericProperty("transform") is TransformProperty tp))
                return null;
            var v = tp.Current.Value;
            if (v == null || v.Error != null || v.Value == null)
                return null;
            switch (v.Value.startData)
            {
                case TransformDataSRT srt:
                    return new Sphere(srt.translation, Radius * MaxAbs(srt.scale));
                case TransformDataSQT sqt:
                    return new Sphere(sqt.translation, Radius * MaxAbs(sqt.scale));
                default:
                    return null;
            }
        }

        private static float MaxAbs(Float3 s)
        {
            return Math.Max(Math.Abs(s.X), Math.Max(Math.Abs(s.Y), Math.Abs(s.Z)));
        }
    }
}
