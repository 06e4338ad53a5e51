using Velletra.Base.Math;
using Velletra.HoloScript.Runtime.Data;

namespace Velletra.HoloScript.Environment
{
    /// <summary>
    /// The engine's ray casts, as scripts see them: a hit on a room object, or null for no hit.
    /// </summary>
    public interface IRayTesting
    {
        RayIntersection TestRay(Ray ray, RayTestOptions options);

        /// <summary>A ray bent by a constant acceleration (a thrown arc, as for teleporting).</summary>
        RayIntersection TestParabola(Ray ray, Float3 accel, RayTestOptions options);
    }
}
