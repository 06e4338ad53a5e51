// Stand-in for UnityEngine.Animations.Rigging.WeightedTransform and WeightedTransformArray (Animation Rigging).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Animations.Rigging
{
    /// <summary>A source transform with its weight.</summary>
    [Serializable]
    public struct WeightedTransform
    {
        public Transform transform;

        public float weight;

        public WeightedTransform(Transform transform, float weight)
        {
            this.transform = transform;
            this.weight = Mathf.Clamp01(weight);
        }
    }

    /// <summary>The source list of a constraint (Animation Rigging caps it at 8 entries).</summary>
    [Serializable]
    public struct WeightedTransformArray : IList<WeightedTransform>
    {
        public const int k_MaxLength = 8;

        /// <summary>
        /// Copies of this struct share one list once the list has been created, so a change made
        /// through one copy shows in the others. Animation Rigging's array keeps its up to eight
        /// entries inline, so each copy of that struct is independent.
        /// </summary>
        private List<WeightedTransform> items;

        private List<WeightedTransform> Items
        {
            get { return items ?? (items = new List<WeightedTransform>()); }
        }

        public WeightedTransform this[int index]
        {
            get { return Items[index]; }
            set { Items[index] = value; }
        }

        public int Count
        {
            get { return Items.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public void Add(WeightedTransform item)
        {
            if (Items.Count >= k_MaxLength)
            {
                throw new ArgumentException("This array cannot have more than '" + k_MaxLength + "' items.");
            }
            Items.Add(item);
        }

        public void Clear()
        {
            Items.Clear();
        }

        public bool Contains(WeightedTransform item)
        {
            return Items.Contains(item);
        }

        public void CopyTo(WeightedTransform[] array, int arrayIndex)
        {
            Items.CopyTo(array, arrayIndex);
        }

        public IEnumerator<WeightedTransform> GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public int IndexOf(WeightedTransform item)
        {
            return Items.IndexOf(item);
        }

        public void Insert(int index, WeightedTransform item)
        {
            if (Items.Count >= k_MaxLength)
            {
                throw new ArgumentException("This array cannot have more than '" + k_MaxLength + "' items.");
            }
            Items.Insert(index, item);
        }

        public bool Remove(WeightedTransform item)
        {
            return Items.Remove(item);
        }

        public void RemoveAt(int index)
        {
            Items.RemoveAt(index);
        }
    }
}
