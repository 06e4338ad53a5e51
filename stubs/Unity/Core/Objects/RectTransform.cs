// Stand-in for UnityEngine.RectTransform (Unity engine): a Transform with a rectangle placed by
// anchors, pivot, anchoredPosition and sizeDelta relative to the parent's rectangle.
using System;

namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1,
        }

        Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        Vector2 m_AnchoredPosition = Vector2.zero;
        Vector2 m_SizeDelta = new Vector2(100f, 100f);
        Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        RectTransform()
        {
        }

        internal static new RectTransform Create() { return new RectTransform(); }

        Rect ParentRect
        {
            get
            {
                RectTransform p = m_Parent as RectTransform;
                return p != null ? p.rect : Rect.zero;
            }
        }

        /// <summary>The rectangle in local space, around the pivot.</summary>
        public Rect rect
        {
            get
            {
                Vector2 parentSize = ParentRect.size;
                Vector2 size = Vector2.Scale(parentSize, m_AnchorMax - m_AnchorMin) + m_SizeDelta;
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        /// <summary>Where the pivot sits in the parent's local space when anchoredPosition is zero.</summary>
        Vector2 AnchorReference
        {
            get
            {
                Rect p = ParentRect;
                Vector2 anchor = new Vector2(Mathf.LerpUnclamped(m_AnchorMin.x, m_AnchorMax.x, m_Pivot.x), Mathf.LerpUnclamped(m_AnchorMin.y, m_AnchorMax.y, m_Pivot.y));
                return p.position + Vector2.Scale(p.size, anchor);
            }
        }

        internal override Vector3 GetLocalPositionInternal()
        {
            Vector2 xy = AnchorReference + m_AnchoredPosition;
            return new Vector3(xy.x, xy.y, m_LocalPosition.z);
        }

        internal override void SetLocalPositionInternal(Vector3 value)
        {
            m_LocalPosition = value;
            m_AnchoredPosition = new Vector2(value.x, value.y) - AnchorReference;
        }

        public Vector2 anchorMin
        {
            get { return m_AnchorMin; }
            set { Change(() => m_AnchorMin = value); }
        }

        public Vector2 anchorMax
        {
            get { return m_AnchorMax; }
            set { Change(() => m_AnchorMax = value); }
        }

        public Vector2 anchoredPosition
        {
            get { return m_AnchoredPosition; }
            set { m_AnchoredPosition = value; }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { Change(() => m_SizeDelta = value); }
        }

        public Vector2 pivot
        {
            get { return m_Pivot; }
            set { m_Pivot = value; }
        }

        public Vector2 offsetMin
        {
            get { return m_AnchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot); }
            set
            {
                Vector2 offset = value - offsetMin;
                Change(() =>
                {
                    m_SizeDelta -= offset;
                    m_AnchoredPosition += Vector2.Scale(offset, Vector2.one - m_Pivot);
                });
            }
        }

        public Vector2 offsetMax
        {
            get { return m_AnchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot); }
            set
            {
                Vector2 offset = value - offsetMax;
                Change(() =>
                {
                    m_SizeDelta += offset;
                    m_AnchoredPosition += Vector2.Scale(offset, m_Pivot);
                });
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            int i = (int)axis;
            Vector2 parentSize = ParentRect.size;
            Change(() =>
            {
                Vector2 sd = m_SizeDelta;
                sd[i] = size - parentSize[i] * (m_AnchorMax[i] - m_AnchorMin[i]);
                m_SizeDelta = sd;
            });
        }

        /// <summary>Corners in local space: bottom-left, top-left, top-right, bottom-right.</summary>
        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            if (fourCornersArray == null || fourCornersArray.Length < 4)
            {
                Debug.LogError("Calling GetLocalCorners with an array that is null or has less than 4 elements.");
                return;
            }
            Rect r = rect;
            fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
            fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
            fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
            fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
        }

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            if (fourCornersArray == null || fourCornersArray.Length < 4)
            {
                Debug.LogError("Calling GetWorldCorners with an array that is null or has less than 4 elements.");
                return;
            }
            GetLocalCorners(fourCornersArray);
            Matrix4x4 m = localToWorldMatrix;
            for (int i = 0; i < 4; i++)
            {
                fourCornersArray[i] = m.MultiplyPoint3x4(fourCornersArray[i]);
            }
        }

        /// <summary>Applies a change; when the size moved, OnRectTransformDimensionsChange runs down the sub-tree.</summary>
        void Change(Action apply)
        {
            Vector2 before = rect.size;
            apply();
            if (rect.size != before) NotifyDimensionsChanged(this);
        }

        internal override void OnParentChanged() { NotifyDimensionsChanged(this); }

        static void NotifyDimensionsChanged(Transform t)
        {
            if (t.m_GameObject == null || !t.m_GameObject.activeInHierarchy) return;
            UnityHost.Engine.SendMessageToObject(t.m_GameObject, "OnRectTransformDimensionsChange");
            foreach (Transform child in t.m_Children.ToArray())
            {
                if (child is RectTransform) NotifyDimensionsChanged(child);
            }
        }
    }
}
