using Velletra.Base.Math;
using Velletra.Comm.Prop;

namespace Velletra.HoloScript.Runtime.Data
{
    /// <summary>
    /// A ray's hit, as scripts receive it: where, at which distance, and which room object (null when the
    /// hit is not a room object).
    /// </summary>
    public class RayIntersection
    {
        public float hitDistance;
        public Float3 hitNormal;
        public Float3 hitPosition;
        public PropertyId hitPropertyId;
        public Float3 pointerRayOrigin;
        public Float3 pointerRayVector;
    }
}
