/*
 * Logs property values to a text file. It walks a property set tree, subscribes to every property
 * that exposes an untyped value, and appends one timestamped line per change. Properties and child
 * sets added later are picked up through the add events. One lock serialises the file writes from
 * all subscriptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Velletra.Base.Settings;

namespace Velletra.Comm.Prop.Logger
{
    /// <summary>Writes every change of every defined property below a root to a text file, one line per change.</summary>
    public class PropertyStreamLogger
    {
        private readonly string path;
        private readonly object fileLock = new object();
        /// <summary>
        /// Keeps a property from being subscribed twice when it is reached again, for example
        /// through a later add event.
        /// </summary>
        private readonly HashSet<IProperty> hooked = new HashSet<IProperty>();

        public PropertyStreamLogger(string path)
        {
            this.path = path;
        }

        public void HookAllProperties(PropertySetManager root)
        {
            foreach (var p in root.AllProperties.Values)
                Hook(p);
            root.AllProperties.ItemAddedEvent += (k, p) => Hook(p);
            foreach (var c in root.AllChildren.Values)
                HookAllProperties(c);
            root.AllChildren.ItemAddedEvent += (k, c) => HookAllProperties(c);
        }

        private void Hook(IProperty property)
        {
            if (!(property is IUntypedPropertyValue untyped) || !hooked.Add(property))
                return;
            Write(untyped);
            untyped.SubscribeUntyped(() => Write(untyped));
        }

        private void Write(IUntypedPropertyValue p)
        {
            var value = p.CurrentObject(out var error);
            // Each line holds the UTC time, the absolute id and the value, separated by tabs. An
            // error message replaces the value, and a null value prints "null".
            var line = $"{DateTime.UtcNow:O}\t{p.AbsoluteId}\t{(error != null ? "ERROR " + error.Message : value?.ToString() ?? "null")}";
            lock (fileLock)
                File.AppendAllText(path, line + Environment.NewLine);
        }
    }
}
