// Stand-in for UnityEngine.Animation (legacy animation): plays AnimationClips by sampling their Transform curves
// every frame.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Holds named clips and plays one at a time on its object's hierarchy.</summary>
    public sealed class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        private AnimationClip current;
        private float clipTime;

        public WrapMode wrapMode { get; set; } = WrapMode.Default;

        public void AddClip(AnimationClip clip, string newName)
        {
            clips[newName] = clip;
        }

        public AnimationClip GetClip(string name)
        {
            AnimationClip found;
            return clips.TryGetValue(name, out found) ? found : null;
        }

        /// <summary>Starts the named clip from its beginning; false if there is no such clip.</summary>
        public bool Play(string animation)
        {
            AnimationClip found = GetClip(animation);
            if (found == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            current = found;
            // Play always rewinds to zero here, whereas Unity leaves an already playing clip where
            // it is and only stops the others.
            clipTime = 0f;
            Sample();
            return true;
        }

        private void Update()
        {
            if (current == null)
            {
                return;
            }
            clipTime += Time.deltaTime;
            WrapMode mode = current.wrapMode != WrapMode.Default ? current.wrapMode : wrapMode;
            bool once = mode != WrapMode.Loop && mode != WrapMode.PingPong && mode != WrapMode.ClampForever;
            if (once && clipTime >= current.length)
            {
                clipTime = current.length;
                Sample();
                current = null;
                return;
            }
            Sample();
        }

        /// <summary>Applies the current clip's Transform curves at the current time.</summary>
        private void Sample()
        {
            foreach (AnimationClip.Binding binding in current.Bindings)
            {
                if (binding.Type != typeof(Transform))
                {
                    continue;
                }
                Transform target = binding.Path.Length == 0 ? transform : transform.Find(binding.Path);
                if (target == null)
                {
                    continue;
                }
                // clipTime is never wrapped, so Loop and PingPong clips depend on each curve's own
                // post-wrap mode. With the curves' default ClampForever, the pose holds at the
                // last key instead of repeating as it does in Unity.
                float value = binding.Curve.Evaluate(clipTime);
                string[] parts = binding.Property.Split('.');
                if (parts.Length != 2)
                {
                    continue;
                }
                switch (parts[0])
                {
                    case "localPosition":
                        target.localPosition = WithComponent(target.localPosition, parts[1], value);
                        break;
                    case "localScale":
                        target.localScale = WithComponent(target.localScale, parts[1], value);
                        break;
                    case "localEulerAngles":
                    case "localEulerAnglesRaw":
                        target.localEulerAngles = WithComponent(target.localEulerAngles, parts[1], value);
                        break;
                }
            }
        }

        private static Vector3 WithComponent(Vector3 v, string axis, float value)
        {
            switch (axis)
            {
                case "x":
                    v.x = value;
                    break;
                case "y":
                    v.y = value;
                    break;
                case "z":
                    v.z = value;
                    break;
            }
            return v;
        }
    }
}
