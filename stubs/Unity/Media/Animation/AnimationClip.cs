// Stand-in for UnityEngine.AnimationClip: curves bound to object properties by path, as data for Animation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A set of curves, each driving one property of one object under the animated root.</summary>
    public sealed class AnimationClip : Object
    {
        internal readonly List<Binding> Bindings = new List<Binding>();

        public AnimationClip()
        {
            name = string.Empty;
        }

        /// <summary>True for clips played by the legacy Animation component.</summary>
        public bool legacy { get; set; }

        public WrapMode wrapMode { get; set; } = WrapMode.Default;

        /// <summary>Seconds: the time of the last key of any curve.</summary>
        public float length
        {
            get
            {
                float end = 0f;
                foreach (Binding binding in Bindings)
                {
                    if (binding.Curve.length > 0)
                    {
                        end = Math.Max(end, binding.Curve[binding.Curve.length - 1].time);
                    }
                }
                return end;
            }
        }

        /// <summary>Binds <paramref name="curve"/> to a property (e.g. "localPosition.x" of Transform) of the object at <paramref name="relativePath"/>; a null curve removes the binding.</summary>
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            Bindings.RemoveAll(b => b.Path == relativePath && b.Type == type && b.Property == propertyName);
            if (curve != null)
            {
                Bindings.Add(new Binding(relativePath ?? string.Empty, type, propertyName, curve));
            }
        }

        /// <summary>Sets the Transform values of <paramref name="go"/>'s hierarchy that the curves drive to their values at <paramref name="time"/>.</summary>
        public void SampleAnimation(GameObject go, float time)
        {
            foreach (Binding binding in Bindings)
            {
                if (binding.Type != typeof(Transform))
                {
                    continue;
                }
                Transform target = binding.Path.Length == 0 ? go.transform : go.transform.Find(binding.Path);
                string[] parts = binding.Property.Split('.');
                if (target == null || parts.Length != 2)
                {
                    continue;
                }
                float value = binding.Curve.Evaluate(time);
                switch (parts[0])
                {
                    case "localPosition":
                        target.localPosition = WithAxis(target.localPosition, parts[1], value);
                        break;
                    case "localScale":
                        target.localScale = WithAxis(target.localScale, parts[1], value);
                        break;
                    case "localEulerAngles":
                    case "localEulerAnglesRaw":
                        target.localEulerAngles = WithAxis(target.localEulerAngles, parts[1], value);
                        break;
                }
            }
        }

        private static Vector3 WithAxis(Vector3 v, string axis, float value)
        {
            if (axis == "x") v.x = value;
            else if (axis == "y") v.y = value;
            else if (axis == "z") v.z = value;
            return v;
        }

        internal sealed class Binding
        {
            public Binding(string path, Type type, string property, AnimationCurve curve)
            {
                Path = path;
                Type = type;
                Property = property;
                Curve = curve;
            }

            public string Path { get; }

            public Type Type { get; }

            public string Property { get; }

            public AnimationCurve Curve { get; }
        }
    }
}
