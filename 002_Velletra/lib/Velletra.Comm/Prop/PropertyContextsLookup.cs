using System;
using System.Collections.Generic;
using Velletra.Base.Settings;

namespace Velletra.Comm.Prop
{
    /// <summary>
    /// Every node at or below a root that carries a context of type <typeparamref name="T"/> (chat entries,
    /// texture assets...), kept up to date as nodes and contexts come and go. Keys are the nodes' absolute ids.
    /// </summary>
    public class PropertyContextsLookup<T> : IDisposable
    {
        private readonly PropertySetManager root;
        private readonly PropertySetManager treeRoot;
        private readonly NotifyDictionary<string, PropertySetManager> containers = new NotifyDictionary<string, PropertySetManager>();

        public PropertyContextsLookup(PropertySetManager root)
        {
            this.root = root;
            treeRoot = root.Root;
            treeRoot.ContextsChanged += Check;
            treeRoot.ContainerAdded += Check;
            Scan(root);
        }

        public IReadonlyNotifyDictionary<string, PropertySetManager> AllContextContainers => containers;

        private void Scan(PropertySetManager node)
        {
            Check(node);
            foreach (var child in new List<PropertySetManager>(node.AllChildren.Values))
                Scan(child);
        }

        private void Check(PropertySetManager node)
        {
            if (!PropertyId.IsChildOfOrEqual(node.AbsoluteId, root.AbsoluteId))
                return;
            var key = node.AbsoluteId.ToString();
            var has = node.HasContextOfType<T>();
            if (has && !containers.ContainsKey(key))
                containers.Add(key, node);
            else if (!has && containers.ContainsKey(key))
                containers.Remove(key);
        }

        public void Dispose()
        {
            treeRoot.ContextsChanged -= Check;
            treeRoot.ContainerAdded -= Check;
        }
    }
}
