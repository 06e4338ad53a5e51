// Stand-in for UnityEngine.Avatar: a humanoid avatar maps each HumanBodyBones bone to a transform name. Avatars
// are assets (no public constructor, as in Unity); this one maps to the Mixamo bone names of the Ready Player Me
// rigs the product uses.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>The bone mapping of a rig.</summary>
    public class Avatar : Object
    {
        private static readonly string[] Fingers = { "Thumb", "Index", "Middle", "Ring", "Pinky" };

        private readonly Dictionary<HumanBodyBones, string> boneNames = new Dictionary<HumanBodyBones, string>();

        internal Avatar()
        {
            string[] body =
            {
                "Hips", "LeftUpLeg", "RightUpLeg", "LeftLeg", "RightLeg", "LeftFoot", "RightFoot", "Spine", "Spine1", "Neck", "Head",
                "LeftShoulder", "RightShoulder", "LeftArm", "RightArm", "LeftForeArm", "RightForeArm", "LeftHand", "RightHand",
                "LeftToeBase", "RightToeBase", "LeftEye", "RightEye", "Jaw",
            };
            for (int i = 0; i < body.Length; i++)
            {
                boneNames[(HumanBodyBones)i] = body[i];
            }
            int bone = (int)HumanBodyBones.LeftThumbProximal;
            foreach (string side in new[] { "Left", "Right" })
            {
                foreach (string finger in Fingers)
                {
                    for (int joint = 1; joint <= 3; joint++)
                    {
                        boneNames[(HumanBodyBones)bone++] = side + "Hand" + finger + joint;
                    }
                }
            }
            boneNames[HumanBodyBones.UpperChest] = "Spine2";
        }

        public bool isHuman
        {
            get { return true; }
        }

        /// <summary>The transform name the bone has in the rig, or null.</summary>
        internal string BoneName(HumanBodyBones bone)
        {
            string boneName;
            return boneNames.TryGetValue(bone, out boneName) ? boneName : null;
        }
    }
}
