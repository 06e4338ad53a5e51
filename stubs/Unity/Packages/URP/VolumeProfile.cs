// Stand-in for UnityEngine.Rendering.VolumeProfile (SRP core): the list of volume overrides of a Volume.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    /// <summary>A set of volume components, at most one of each type.</summary>
    public sealed class VolumeProfile : ScriptableObject
    {
        public List<VolumeComponent> components = new List<VolumeComponent>();

        public T Add<T>(bool overrides = false) where T : VolumeComponent
        {
            if (Has<T>())
            {
                throw new InvalidOperationException("Component already exists in the volume");
            }
            T component = CreateInstance<T>();
            component.SetAllOverridesTo(overrides);
            components.Add(component);
            return component;
        }

        public bool Has<T>() where T : VolumeComponent
        {
            T found;
            return TryGet(out found);
        }

        /// <summary>
        /// In this stub a component of a subclass of T also matches, unlike Unity, which matches
        /// only the exact type.
        /// </summary>
        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            foreach (VolumeComponent c in components)
            {
                if (c is T match)
                {
                    component = match;
                    return true;
                }
            }
            component = null;
            return false;
        }
    }
}
