// Stand-in for UnityEngine.Physics (Unity engine): ray casts and overlap queries against the colliders
// of active objects, filtered by layer mask and trigger setting. No simulation runs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        public static bool queriesHitTriggers { get; set; } = true;

        static bool Accepts(Collider c, int layerMask, QueryTriggerInteraction triggers)
        {
            if (!c.IsQueryable || (layerMask & (1 << c.gameObject.layer)) == 0) return false;
            if (!c.isTrigger) return true;
            return triggers == QueryTriggerInteraction.Collide || triggers == QueryTriggerInteraction.UseGlobal && queriesHitTriggers;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Collider.s_All.ToArray())
            {
                if (Accepts(c, layerMask, queryTriggerInteraction) && c.IntersectRay(ray, maxDistance, out RaycastHit hit))
                {
                    hits.Add(hit);
                }
            }
            return hits.ToArray();
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return RaycastAll(new Ray(origin, direction), maxDistance, layerMask, queryTriggerInteraction);
        }

        /// <summary>The nearest hit along the ray.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (RaycastHit hit in RaycastAll(ray, maxDistance, layerMask, queryTriggerInteraction))
            {
                if (!found || hit.distance < hitInfo.distance)
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }

        /// <summary>Colliders within radius of the segment point0-point1 (closest points refined twice).</summary>
        public static Collider[] OverlapCapsule(Vector3 point0, Vector3 point1, float radius, int layerMask = AllLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            List<Collider> result = new List<Collider>();
            foreach (Collider c in Collider.s_All.ToArray())
            {
                if (!Accepts(c, layerMask, queryTriggerInteraction)) continue;
                // Projection between the segment and the collider stops after three rounds, so the
                // measured gap can stay above the true one and a collider just within radius may
                // be left out, whereas Unity tests the exact shapes.
                Vector3 p = PhysicsMath.ClosestOnSegment(point0, point1, c.bounds.center);
                Vector3 q = c.ClosestPoint(p);
                for (int i = 0; i < 2; i++)
                {
                    p = PhysicsMath.ClosestOnSegment(point0, point1, q);
                    q = c.ClosestPoint(p);
                }
                if ((p - q).sqrMagnitude <= radius * radius) result.Add(c);
            }
            return result.ToArray();
        }
    }
}
