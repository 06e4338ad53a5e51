// Part of the Unity engine stand-in: ray/shape intersection helpers for the colliders.
using System;

namespace UnityEngine
{
    internal static class PhysicsMath
    {
        internal static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p)
        {
            Vector3 ab = b - a;
            float len = ab.sqrMagnitude;
            if (len < 1E-12f) return a;
            return a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / len);
        }

        /// <summary>First entry distance of a ray into a sphere; false when missed or the origin is inside.</summary>
        internal static bool RaySphere(Ray ray, Vector3 center, float radius, out float t)
        {
            t = 0f;
            Vector3 oc = ray.origin - center;
            float b = Vector3.Dot(oc, ray.direction);
            float c = oc.sqrMagnitude - radius * radius;
            if (c <= 0f) return false;
            float disc = b * b - c;
            if (disc < 0f) return false;
            t = -b - (float)Math.Sqrt(disc);
            return t >= 0f;
        }

        /// <summary>First entry distance of a ray into a capsule (segment a-b, radius r).</summary>
        internal static bool RayCapsule(Ray ray, Vector3 a, Vector3 b, float r, out float t)
        {
            t = float.MaxValue;
            bool found = false;
            if (RaySphere(ray, a, r, out float ta))
            {
                t = ta;
                found = true;
            }
            if (RaySphere(ray, b, r, out float tb) && tb < t)
            {
                t = tb;
                found = true;
            }
            Vector3 axis = b - a;
            float axisLen = axis.magnitude;
            if (axisLen > 1E-6f)
            {
                Vector3 n = axis / axisLen;
                Vector3 d = ray.direction - n * Vector3.Dot(ray.direction, n);
                Vector3 o = ray.origin - a;
                Vector3 oPerp = o - n * Vector3.Dot(o, n);
                float qa = d.sqrMagnitude;
                float qb = 2f * Vector3.Dot(d, oPerp);
                float qc = oPerp.sqrMagnitude - r * r;
                float disc = qb * qb - 4f * qa * qc;
                if (qa > 1E-12f && qc > 0f && disc >= 0f)
                {
                    float tc = (-qb - (float)Math.Sqrt(disc)) / (2f * qa);
                    float along = Vector3.Dot(ray.GetPoint(tc) - a, n);
                    if (tc >= 0f && along >= 0f && along <= axisLen && tc < t)
                    {
                        t = tc;
                        found = true;
                    }
                }
            }
            return found;
        }
    }
}
