// Stand-in for UnityEngine.Animator: the parameters scripts set and read, and the humanoid bone lookup. The state
// machine itself is not run (no animation is evaluated).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Drives an animated rig through its controller's parameters.</summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public Avatar avatar { get; set; }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public bool isHuman
        {
            get { return avatar != null && avatar.isHuman; }
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            return floats.TryGetValue(name, out value) ? value : 0f;
        }

        public void SetInteger(string name, int value)
        {
            ints[name] = value;
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        /// <summary>The transform of a humanoid bone under this animator, or null when the avatar is not humanoid or lacks it.</summary>
        public Transform GetBoneTransform(HumanBodyBones humanBoneId)
        {
            if (!isHuman)
            {
                return null;
            }
            string boneName = avatar.BoneName(humanBoneId);
            return boneName == null ? null : FindBone(transform, boneName);
        }

        private static Transform FindBone(Transform root, string boneName)
        {
            if (root.name == boneName || root.name.EndsWith(":" + boneName))
            {
                return root;
            }
            for (int i = 0; i < root.childCount; i++)
            {
                Transform found = FindBone(root.GetChild(i), boneName);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
