/*
 * Answers script ray and parabola queries with a pointer raycast and reports hits only on tracked
 * session objects. A straight ray is treated as a parabola with zero acceleration, so both entry
 * points share one path. The hit normal is flipped to face back along the ray, and the returned
 * intersection keeps the caller's ray start and direction rather than the raycast's.
 */
using Velletra.Base;
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.EngineConnector;
using Velletra.HoloScript.Environment;
using Velletra.HoloScript.Runtime.Data;
using UnityEngine;
using Velletra.Base.Math;
using Ray = Velletra.Base.Math.Ray;

namespace Assets.Scripts.HoloScript
{
    public class UnityRayTestingScriptSystem : IRayTesting
    {
        public RayIntersection TestRay(Ray ray, RayTestOptions options)
        {
            return TestParabola(ray, Float3.Origin, options);
        }

        /// <summary>
        /// With options null or onlySolidSurfaces unset, the filter rejects no hit; when it is set,
        /// the filter rejects hits on objects without SolidSurface or with a normal that is not
        /// flat ground.
        /// </summary>
        public RayIntersection TestParabola(Ray ray, Float3 accel, RayTestOptions options)
        {
            //Skip hits that are not flat solid surfaces when those are required
            var hit = PointerIntersection.PointerRaycast(
                TypeConverters.ToVec3(ray.Start),
                TypeConverters.ToVec3(ray.Direction),
                TypeConverters.ToVec3(accel),
                ~(Layers.StaticObjects | Layers.SessionObjects),
                100,
                null,
                hit =>
                    (options?.onlySolidSurfaces ?? false) &&
                    (hit.gameObject?.GetComponent<SolidSurface>() == null || !hit.worldHitNormal.NormalIsFlatGroundSurface()));

            //hit any? if nothing exit early
            if (hit == null || hit.ObjectRaycastedTo == null)
                return null;

            //if facing towards the ray normals face away from ray
            if (Vector3.Dot(hit.HitNormal, TypeConverters.ToVec3(ray.Direction)) > 0)
                hit.HitNormal = -hit.HitNormal;

            // A raycast hit on an object the session tracker does not know, or whose session entry
            // has no obj, still ends in null.
            var session = Singletons.SessionObjectTracker().FindSessionObjectWithGameObject(hit.ObjectRaycastedTo);

            if (session != null && session.obj != null)
            {
                return new RayIntersection()
                {
                    hitDistance = hit.HitDistance,
                    hitNormal = hit.HitNormal.ToFloat3(),
                    hitPosition = hit.HitPos.ToFloat3(),
                    hitPropertyId = session.objectId,
                    pointerRayOrigin = ray.Start,
                    pointerRayVector = ray.Direction
                };
            }

            return null;
        }
    }
}
