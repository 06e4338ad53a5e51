/*
 * Resolves a ViewSelector live by building a tree of Step objects, one for each container reached
 * at each position in the selector's segments. A step records its container as a match once all
 * segments are used, moves to the parent for "..", or otherwise binds to the container's children.
 * It creates a child step for every key equal to its segment, or for all keys with the wildcard.
 * Removing a child disposes its subtree, and disposal removes any matches it held, so Result
 * follows the tree. Shutdown disposes the whole tree.
 */
using System;
using System.Collections.Generic;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.HoloScript.RoomScriptingSystem;

namespace Velletra.HoloScript.Runtime.Selectors
{
    /// <summary>
    /// Keeps <see cref="Result"/> equal to the containers a <see cref="ViewSelector"/> matches, as
    /// containers are added to and removed from the property tree. Missing containers are not created:
    /// a step that names an absent child waits for it.
    /// </summary>
    public class ViewSelectorDynamicResolver
    {
        private readonly NotifyList<PropertySetManager> result = new NotifyList<PropertySetManager>();
        private readonly string[] segments;
        private Step root;

        public ViewSelectorDynamicResolver(ScriptingSystem sys, PropertySetManager origin, ViewSelector selector)
        {
            if (selector == null)
                throw new ArgumentNullException(nameof(selector));
            segments = selector.Segments;
            // Absolute selectors start at the origin's root and relative ones at the origin;
            // without an origin, both start at the properties root. A selector with no segments
            // matches the start container itself.
            var start = selector.IsAbsolute ? (origin?.Root ?? sys.PropertiesRoot) : (origin ?? sys.PropertiesRoot);
            root = new Step(this, start, 0);
        }

        /// <summary>The matching containers, in the order they were found.</summary>
        public IReadonlyNotifyList<PropertySetManager> Result => result;

        /// <summary>Stops watching and empties the result.</summary>
        public void Shutdown()
        {
            root?.Dispose();
            root = null;
        }

        private void AddMatch(PropertySetManager c)
        {
            lock (result)
            {
                // A container reached through two paths is listed only once.
                if (!result.Contains(c))
                    result.Add(c);
            }
        }

        private void RemoveMatch(PropertySetManager c)
        {
            lock (result)
                result.Remove(c);
        }

        /// <summary>One container reached after <c>index</c> steps of the path, watching for the next step.</summary>
        private sealed class Step : IDisposable
        {
            private readonly ViewSelectorDynamicResolver owner;
            private readonly PropertySetManager container;
            private readonly Dictionary<string, Step> next = new Dictionary<string, Step>();
            private readonly IHook childrenHook;
            private Step parentStep;
            private bool isMatch;

            public Step(ViewSelectorDynamicResolver owner, PropertySetManager container, int index)
            {
                this.owner = owner;
                this.container = container;
                // For example, segments ["a", "*"] from origin O: the step at O waits for child
                // "a", and the step at O/a binds every child. Each of those steps has index 2, the
                // segment count, so its container is a match.
                if (index == owner.segments.Length)
                {
                    isMatch = true;
                    owner.AddMatch(container);
                    return;
                }

                var seg = owner.segments[index];
                if (seg == "..")
                {
                    // At a container without a parent, ".." stays on the same container.
                    parentStep = new Step(owner, container.Parent ?? container, index + 1);
                    return;
                }

                childrenHook = container.AllChildren.BindAll(
                    (key, child) =>
                    {
                        // Keys that neither equal the segment nor meet the wildcard get no step.
                        if (seg != ViewSelector.Wildcard && seg != key)
                            return;
                        lock (next)
                        {
                            // A key reported again replaces its step: the old subtree is disposed,
                            // removing its matches, before the new one is built.
                            if (next.TryGetValue(key, out var old))
                                old.Dispose();
                            next[key] = new Step(owner, child, index + 1);
                        }
                    },
                    (key, child) =>
                    {
                        lock (next)
                        {
                            if (next.TryGetValue(key, out var old))
                            {
                                next.Remove(key);
                                old.Dispose();
                            }
                        }
                    });
            }

            public void Dispose()
            {
                // The children hook is disposed first, so no new steps are added while the
                // existing ones are torn down.
                childrenHook?.Dispose();
                parentStep?.Dispose();
                parentStep = null;
                lock (next)
                {
                    foreach (var s in next.Values)
                        s.Dispose();
                    next.Clear();
                }
                // isMatch is cleared before removal, so a second Dispose does not remove the
                // container again.
                if (isMatch)
                {
                    isMatch = false;
                    owner.RemoveMatch(container);
                }
            }
        }
    }
}
