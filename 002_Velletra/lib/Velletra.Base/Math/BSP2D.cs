using System.Collections.Generic;

namespace Velletra.Base.Math
{
    /// <summary>
    /// A binary space partition of plane shapes, each with a value, for finding the shape that
    /// holds a point. Leaves split on the longer axis at the median shape centre once they hold
    /// more than <see cref="LeafCapacity"/> shapes; shapes that straddle a split stay at the node.
    /// Not thread-safe for writing; build it, then publish it to readers.
    /// </summary>
    public class BSP2D<TShape, TValue> where TShape : IShape2D
    {
        const int LeafCapacity = 12;

        class Node
        {
            public readonly List<KeyValuePair<TShape, TValue>> Items = new List<KeyValuePair<TShape, TValue>>();
            public bool IsSplit;
            public bool SplitOnY;
            public float Split;
            public Node Low;
            public Node High;
            /// <summary>The item count at which the next split is tried (grows when a split does not help).</summary>
            public int NextSplitAt = LeafCapacity;
        }

        readonly Node root = new Node();

        public int Count { get; private set; }

        public void Insert(TShape shape, TValue value)
        {
            var item = new KeyValuePair<TShape, TValue>(shape, value);
            var node = root;
            while (node.IsSplit)
            {
                var side = SideOf(node, shape);
                if (side == 0)
                    break;
                node = side < 0 ? node.Low : node.High;
            }
            node.Items.Add(item);
            Count++;
            if (!node.IsSplit && node.Items.Count > node.NextSplitAt)
                TrySplit(node);
        }

        /// <summary>
        /// Finds a shape holding <paramref name="p"/>; false (and defaults) when none does.
        /// </summary>
        public bool Sample(Float2 p, out TShape shape, out TValue value)
        {
            return SampleNode(root, p, out shape, out value);
        }

        static bool SampleNode(Node node, Float2 p, out TShape shape, out TValue value)
        {
            while (node != null)
            {
                foreach (var item in node.Items)
                {
                    if (item.Key.ContainsPoint(p))
                    {
                        shape = item.Key;
                        value = item.Value;
                        return true;
                    }
                }
                if (!node.IsSplit)
                    break;
                var c = node.SplitOnY ? p.y : p.x;
                if (c == node.Split)
                {
                    // On the plane itself, shapes on either side may hold the point.
                    if (SampleNode(node.Low, p, out shape, out value))
                        return true;
                    node = node.High;
                }
                else
                {
                    node = c < node.Split ? node.Low : node.High;
                }
            }
            shape = default;
            value = default;
            return false;
        }

        /// <summary>-1 when the shape lies wholly below the split, 1 wholly above, 0 when it straddles.</summary>
        static int SideOf(Node node, TShape shape)
        {
            var lo = node.SplitOnY ? shape.BoundsMin.y : shape.BoundsMin.x;
            var hi = node.SplitOnY ? shape.BoundsMax.y : shape.BoundsMax.x;
            if (hi <= node.Split)
                return -1;
            if (lo >= node.Split)
                return 1;
            return 0;
        }

        static void TrySplit(Node node)
        {
            var min = new Float2(float.PositiveInfinity, float.PositiveInfinity);
            var max = new Float2(float.NegativeInfinity, float.NegativeInfinity);
            foreach (var item in node.Items)
            {
                var bmin = item.Key.BoundsMin;
                var bmax = item.Key.BoundsMax;
                min = new Float2(System.MathF.Min(min.x, bmin.x), System.MathF.Min(min.y, bmin.y));
                max = new Float2(System.MathF.Max(max.x, bmax.x), System.MathF.Max(max.y, bmax.y));
            }
            var onY = max.y - min.y > max.x - min.x;
            var centres = new List<float>(node.Items.Count);
            foreach (var item in node.Items)
                centres.Add(onY
                    ? (item.Key.BoundsMin.y + item.Key.BoundsMax.y) * 0.5f
                    : (item.Key.BoundsMin.x + item.Key.BoundsMax.x) * 0.5f);
            centres.Sort();

            node.SplitOnY = onY;
            node.Split = centres[centres.Count / 2];
            var low = new Node();
            var high = new Node();
            var stay = new List<KeyValuePair<TShape, TValue>>();
            foreach (var item in node.Items)
            {
                var side = SideOf(node, item.Key);
                (side < 0 ? low.Items : side > 0 ? high.Items : stay).Add(item);
            }

            // A split that moves few shapes down only costs depth: keep the leaf and try later.
            if (low.Items.Count + high.Items.Count < node.Items.Count / 4)
            {
                node.NextSplitAt = node.Items.Count * 2;
                return;
            }
            node.IsSplit = true;
            node.Low = low;
            node.High = high;
            node.Items.Clear();
            node.Items.AddRange(stay);
            if (low.Items.Count > low.NextSplitAt)
                TrySplit(low);
            if (high.Items.Count > high.NextSplitAt)
                TrySplit(high);
        }
    }
}
