using System;
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using UnityEngine;
using Ray = UnityEngine.Ray;

namespace Velletra.EngineConnector
{
    /// <summary>
    /// Hierarchy, bounds, geometry and setting helpers; the rest of the class is in
    /// HelperFunctions.cs.
    /// </summary>
    public static partial class HelperFunctions
    {
        /// <summary>
        /// True only when every given setting is true; null settings are left out.
        /// </summary>
        public static MultiWrappedSettingAnd AndSetting(IReadonlySetting<bool> setting, params IReadonlySetting<bool>[] others)
        {
            return setting.AndSetting(NonNull(others));
        }

        /// <summary>
        /// True when any given setting is true; null settings are left out.
        /// </summary>
        public static MultiWrappedSettingOr OrSetting(IReadonlySetting<bool> setting, params IReadonlySetting<bool>[] others)
        {
            return setting.OrSetting(NonNull(others));
        }

        public static IReadonlySetting<bool> Inverse(IReadonlySetting<bool> setting) => setting.Inverse();

        private static IReadonlySetting<bool>[] NonNull(IReadonlySetting<bool>[] settings) =>
            settings == null ? Array.Empty<IReadonlySetting<bool>>() : settings.Where(s => s != null).ToArray();

        /// <summary>
        /// The first T on the object or, failing that, on the nearest of its parents; null if none.
        /// </summary>
        public static T GetComponentInAllParents<T>(this GameObject go) where T : class
        {
            for (var t = go != null ? go.transform : null; t != null; t = t.parent)
            {
                var found = t.GetComponent<T>();
                if (found != null && !found.NullOrDestroyed())
                    return found;
            }
            return null;
        }

        public static T GetComponentInAllParents<T>(this Component component) where T : class =>
            component == null ? null : component.gameObject.GetComponentInAllParents<T>();

        /// <summary>
        /// Every T on the object and its parents, nearest first.
        /// </summary>
        public static List<T> GetComponentsInAllParents<T>(this GameObject go) where T : class
        {
            var found = new List<T>();
            for (var t = go != null ? go.transform : null; t != null; t = t.parent)
                found.AddRange(t.GetComponents<T>());
            return found;
        }

        public static List<T> GetComponentsInAllParents<T>(this Component component) where T : class =>
            component == null ? new List<T>() : component.gameObject.GetComponentsInAllParents<T>();

        /// <summary>
        /// True when parent is the object itself or one of its parents.
        /// </summary>
        public static bool IsDeepChildOf(this GameObject child, GameObject parent)
        {
            if (child == null || parent == null)
                return false;
            for (var t = child.transform; t != null; t = t.parent)
            {
                if (t.gameObject == parent)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The first object named name below parent, searching level by level; null if none.
        /// </summary>
        public static Transform FindDeepChild(this Transform parent, string name)
        {
            if (parent == null)
                return null;
            var queue = new Queue<Transform>();
            queue.Enqueue(parent);
            while (queue.Count > 0)
            {
                var current = queue.Dequeue();
                for (int i = 0; i < current.childCount; i++)
                {
                    var child = current.GetChild(i);
                    if (child.name == name)
                        return child;
                    queue.Enqueue(child);
                }
            }
            return null;
        }

        /// <summary>
        /// Every object below t (not t itself), parents before their children.
        /// </summary>
        public static Transform[] GetAllChildren(this Transform t)
        {
            var all = new List<Transform>();
            if (t == null)
                return all.ToArray();
            var stack = new Stack<Transform>();
            for (int i = t.childCount - 1; i >= 0; i--)
                stack.Push(t.GetChild(i));
            while (stack.Count > 0)
            {
                var current = stack.Pop();
                all.Add(current);
                for (int i = current.childCount - 1; i >= 0; i--)
                    stack.Push(current.GetChild(i));
            }
            return all.ToArray();
        }

        /// <summary>
        /// World bounds of every renderer under the object; an empty box at its position when it
        /// has none.
        /// </summary>
        public static Bounds GetHierarchyBounds(this GameObject go)
        {
            var renderers = go.GetComponentsInChildren<Renderer>(true);
            if (renderers.Length == 0)
                return new Bounds(go.transform.position, Vector3.zero);
            var bounds = renderers[0].bounds;
            for (int i = 1; i < renderers.Length; i++)
                bounds.Encapsulate(renderers[i].bounds);
            return bounds;
        }

        /// <summary>
        /// Bounds of every renderer under the object, in the object's own coordinates.
        /// </summary>
        public static AxisAlignedBoundingBox GetRelativeHierarchyBounds(GameObject go) =>
            RendererBoundsIn(go, go.transform);

        /// <summary>
        /// Bounds of every renderer under the object, in its parent's coordinates (so the object's
        /// own position, rotation and scale are included).
        /// </summary>
        public static AxisAlignedBoundingBox GetRelativeHierarchyBoundsAtLevel(GameObject go) =>
            RendererBoundsIn(go, go.transform.parent);

        private static AxisAlignedBoundingBox RendererBoundsIn(GameObject go, Transform space)
        {
            var renderers = go.GetComponentsInChildren<Renderer>(true);
            if (renderers.Length == 0)
            {
                var origin = ToSpace(space, go.transform.position);
                return new AxisAlignedBoundingBox(origin, origin);
            }

            var min = new Float3(float.MaxValue, float.MaxValue, float.MaxValue);
            var max = new Float3(float.MinValue, float.MinValue, float.MinValue);
            foreach (var renderer in renderers)
            {
                var b = renderer.bounds;
                for (int corner = 0; corner < 8; corner++)
                {
                    var world = new Vector3(
                        (corner & 1) == 0 ? b.min.x : b.max.x,
                        (corner & 2) == 0 ? b.min.y : b.max.y,
                        (corner & 4) == 0 ? b.min.z : b.max.z);
                    var p = ToSpace(space, world);
                    min = new Float3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
                    max = new Float3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
                }
            }
            return new AxisAlignedBoundingBox(min, max);
        }

        private static Float3 ToSpace(Transform space, Vector3 world)
        {
            var p = space != null ? space.InverseTransformPoint(world) : world;
            return new Float3(p.x, p.y, p.z);
        }

        public static Vector3 FromTo(this Vector3 from, Vector3 to) => to - from;

        public static Vector2 FromTo(this Vector2 from, Vector2 to) => to - from;

        /// <summary>
        /// value rounded to the nearest multiple of step (for example 130 to 90 with step 90).
        /// </summary>
        public static float RoundToNearestValue(float value, float step) =>
            step == 0 ? value : Mathf.Round(value / step) * step;

        /// <summary>
        /// value rounded to the nearest multiple of step when it is within delta of it; otherwise
        /// value unchanged.
        /// </summary>
        public static float RoundToNearestValueWithinDelta(float value, float step, float delta)
        {
            var rounded = RoundToNearestValue(value, step);
            return Mathf.Abs(value - rounded) <= delta ? rounded : value;
        }

        /// <summary>
        /// True when every component of a and b differs by at most epsilon.
        /// </summary>
        public static bool EqualsEpsilon(this Vector3 a, Vector3 b, float epsilon) =>
            Mathf.Abs(a.x - b.x) <= epsilon && Mathf.Abs(a.y - b.y) <= epsilon && Mathf.Abs(a.z - b.z) <= epsilon;

        /// <summary>
        /// Distance of a point in front of the camera, measured along the camera's view direction.
        /// </summary>
        public static float LinearDistFromCamera(Camera cam, Vector3 position) =>
            Vector3.Dot(position - cam.transform.position, cam.transform.forward);

        /// <summary>
        /// For example "3:05 PM on Jan 5, 2026", in local time.
        /// </summary>
        public static string ToLocalHoursOnDateString(this DateTime time) =>
            time.ToLocalTime().ToString("h:mm tt 'on' MMM d, yyyy", System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>
        /// True when the point lies inside the box collider's oriented box.
        /// </summary>
        public static bool PointWithinOBB(Vector3 point, BoxCollider box)
        {
            var local = box.transform.InverseTransformPoint(point) - box.center;
            var half = box.size * 0.5f;
            return Mathf.Abs(local.x) <= half.x && Mathf.Abs(local.y) <= half.y && Mathf.Abs(local.z) <= half.z;
        }

        /// <summary>
        /// The six face planes of the box collider's oriented box, in world space, normals pointing
        /// out.
        /// </summary>
        public static Plane[] GetPlanesFromBox(BoxCollider box)
        {
            var t = box.transform;
            var half = box.size * 0.5f;
            var planes = new Plane[6];
            var axes = new[] { Vector3.right, Vector3.up, Vector3.forward };
            var halfSizes = new[] { half.x, half.y, half.z };
            for (int i = 0; i < 3; i++)
            {
                var offset = axes[i] * halfSizes[i];
                var outward = t.TransformDirection(axes[i]).normalized;
                planes[i * 2] = new Plane(outward, t.TransformPoint(box.center + offset));
                planes[i * 2 + 1] = new Plane(-outward, t.TransformPoint(box.center - offset));
            }
            return planes;
        }

        /// <summary>
        /// Where a ray starting inside a box (given by its outward face planes) leaves it, nudged
        /// just past the face.
        /// </summary>
        public static Vector3 IntersectOBBFromInterior(Ray ray, Plane[] planes)
        {
            var nearest = float.MaxValue;
            foreach (var plane in planes)
            {
                var facing = Vector3.Dot(plane.normal, ray.direction);
                if (facing <= 0f)
                    continue;
                var dist = -(Vector3.Dot(plane.normal, ray.origin) + plane.distance) / facing;
                if (dist >= 0f && dist < nearest)
                    nearest = dist;
            }
            if (nearest == float.MaxValue)
                nearest = 0f;
            return ray.GetPoint(nearest + 0.001f);
        }
    }
}
