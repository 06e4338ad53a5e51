using System;
using System.Collections.Generic;
using System.Linq;

namespace Velletra.Holo
{
    /// <summary>
    /// A .holo document: a forest of typed components, each reachable by its identifier.
    /// </summary>
    public class HoloRoot
    {
        int nextId = 1;

        public List<HoloNode> Roots { get; } = new List<HoloNode>();

        public Dictionary<HoloComponentIdentifier, HoloNode> NodesById { get; } = new Dictionary<HoloComponentIdentifier, HoloNode>();

        /// <summary>Adds a new component of type T at the top level.</summary>
        public T CreateNewRootComponent<T>() where T : class, IHoloStreamComponent, new()
        {
            var node = Register(new T(), null);
            Roots.Add(node);
            return (T)node.Component;
        }

        /// <summary>Adds a new component of type T under <paramref name="parent"/>.</summary>
        public T CreateNewComponent<T>(HoloNode parent) where T : class, IHoloStreamComponent, new()
        {
            if (parent == null)
                throw new ArgumentNullException(nameof(parent));
            var node = Register(new T(), parent);
            parent.Children.Add(node);
            return (T)node.Component;
        }

        /// <summary>Removes the node and everything below it.</summary>
        public void DestroyComponent(HoloNode node)
        {
            if (node == null)
                return;
            foreach (var child in node.Children.ToList())
                DestroyComponent(child);
            NodesById.Remove(node.Component.ComponentId);
            if (node.Parent != null)
                node.Parent.Children.Remove(node);
            else
                Roots.Remove(node);
        }

        /// <summary>The node of a component, or null.</summary>
        public HoloNode Find(HoloComponentIdentifier id) => NodesById.TryGetValue(id, out var n) ? n : null;

        /// <summary>Every component of type T, depth first.</summary>
        public IEnumerable<T> AllOf<T>() where T : class, IHoloStreamComponent
        {
            var stack = new Stack<HoloNode>(Enumerable.Reverse(Roots));
            while (stack.Count > 0)
            {
                var n = stack.Pop();
                if (n.Component is T t)
                    yield return t;
                for (int i = n.Children.Count - 1; i >= 0; i--)
                    stack.Push(n.Children[i]);
            }
        }

        /// <summary>
        /// Takes in a node read from a file with its subtree, keeping the identifiers it carries.
        /// </summary>
        internal void Adopt(HoloNode node, HoloNode parent)
        {
            node.Parent = parent;
            if (node.Component == null)
                throw new FormatException("Holo node without a component.");
            var id = node.Component.ComponentId;
            if (id.IsNone || NodesById.ContainsKey(id))
                throw new FormatException("Holo component identifier " + id + " is missing or used twice.");
            NodesById.Add(id, node);
            nextId = System.Math.Max(nextId, id.ComponentId + 1);
            foreach (var child in node.Children)
                Adopt(child, node);
        }

        HoloNode Register(IHoloStreamComponent component, HoloNode parent)
        {
            component.ComponentId = new HoloComponentIdentifier(nextId++);
            var node = new HoloNode(component, parent);
            NodesById.Add(component.ComponentId, node);
            return node;
        }
    }
}
