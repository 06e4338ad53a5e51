using Velletra.Base.Math;
using Velletra.Comm.Prop;

namespace Velletra.HoloScript.Runtime.Selectors
{
    /// <summary>
    /// The shape an intersection trigger gives each selected object.
    /// </summary>
    public interface IGeometricObject
    {
        /// <summary>The object's shape in room space; null when the object has no position yet.</summary>
        Sphere GetWorldSphere(PropertySetManager view);
    }
}
