// Stand-in for UnityEngine.Rendering.VolumeComponent (SRP core): a set of overridable parameters in a profile.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Rendering
{
    /// <summary>Base of the volume overrides (Bloom, Tonemapping, ...): its parameters are its VolumeParameter fields.</summary>
    public class VolumeComponent : ScriptableObject
    {
        /// <summary>Whether this override takes part in blending.</summary>
        public bool active = true;

        /// <summary>The parameters, in declaration order.</summary>
        public IEnumerable<VolumeParameter> parameters
        {
            get
            {
                foreach (FieldInfo field in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    if (field.GetValue(this) is VolumeParameter parameter)
                    {
                        yield return parameter;
                    }
                }
            }
        }

        public void SetAllOverridesTo(bool state)
        {
            foreach (VolumeParameter parameter in parameters)
            {
                parameter.overrideState = state;
            }
        }
    }
}
