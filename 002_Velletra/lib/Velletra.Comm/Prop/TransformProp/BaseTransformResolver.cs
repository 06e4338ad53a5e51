using Velletra.Base.Math;

namespace Velletra.Comm.Prop.TransformProp
{
    /// <summary>Reads a transform property's value as engine-free position, rotation and matrix.</summary>
    public static class BaseTransformResolver
    {
        public static Float3 ResolveTranslation(TransformComplete complete)
        {
            return complete.ResolveTranslation();
        }

        /// <summary>The rotation as Unity Euler angles in degrees.</summary>
        public static Float3 ResolveEuler(TransformComplete complete)
        {
            return complete.CompleteToSrt().euler;
        }

        /// <summary>The transform as a matrix (axes scaled, then rotated, then moved), placed under <paramref name="parent"/> when given.</summary>
        public static Matrix34 ResolveIntoBaseMatrix(TransformComplete complete, Matrix34? parent)
        {
            var srt = complete.CompleteToSrt();
            var local = new Matrix34(
                TransformCompleteConverters.RotateByEuler(srt.euler, Float3.XAxis) * srt.scale.x,
                TransformCompleteConverters.RotateByEuler(srt.euler, Float3.YAxis) * srt.scale.y,
                TransformCompleteConverters.RotateByEuler(srt.euler, Float3.ZAxis) * srt.scale.z,
                srt.translation);
            return parent.HasValue ? parent.Value * local : local;
        }
    }
}
