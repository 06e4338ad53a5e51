// Stand-in for UnityEngine.Collider (Unity engine): a shape physics queries can hit. Each shape
// implements the ray test and the closest point; there is no simulation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        internal static readonly List<Collider> s_All = new List<Collider>();

        bool m_Enabled = true;

        public Collider()
        {
            s_All.Add(this);
        }

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isTrigger { get; set; }

        /// <summary>Whether queries see this collider: enabled, alive and on an active object.</summary>
        internal bool IsQueryable
        {
            get { return !m_Destroyed && m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; }
        }

        /// <summary>The world-space axis-aligned box around the shape.</summary>
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            if (IsQueryable && IntersectRay(ray, maxDistance, out hitInfo)) return true;
            hitInfo = default(RaycastHit);
            return false;
        }

        /// <summary>The shape's ray test in world space: the nearest hit within maxDistance, ray starting outside.</summary>
        protected internal virtual bool IntersectRay(Ray worldRay, float maxDistance, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            return false;
        }

        /// <summary>The point of the shape nearest a world position.</summary>
        public virtual Vector3 ClosestPoint(Vector3 position) { return bounds.ClosestPoint(position); }

        internal override void OnDestroyedByEngine()
        {
            s_All.Remove(this);
            base.OnDestroyedByEngine();
        }

        /// <summary>The world bounds of a local box under this collider's transform.</summary>
        internal Bounds WorldBoundsOfLocalBox(Vector3 center, Vector3 size)
        {
            Matrix4x4 m = transform.localToWorldMatrix;
            Vector3 e = size * 0.5f;
            Bounds b = new Bounds(m.MultiplyPoint3x4(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
                b.Encapsulate(m.MultiplyPoint3x4(corner));
            }
            return b;
        }
    }
}
