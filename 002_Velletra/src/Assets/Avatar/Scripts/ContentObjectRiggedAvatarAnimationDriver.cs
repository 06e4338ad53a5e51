/*
 * Drives an avatar rig from properties on the content object it sits under, publishing one pose
 * sample per frame. Setup finds the root object, keeps the root's property set, and defines hand,
 * head and animation-state properties on the given container. Update then reads the root's
 * transform and those properties by name from the root's set, turns the root position into a
 * smoothed velocity, and replaces the published state with a new sample. Setup must run before
 * Update, because Update reads the root and property set that Setup assigns.
 */
using Velletra.Base;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.TransformProp;
using Velletra.EngineConnector.Content;
using Velletra.EngineConnector.Objects;
using Velletra.PropertyImplementations;
using UnityEngine;
using Velletra.EngineConnector;

namespace Assets.Avatar.Scripts
{
    public class ContentObjectRiggedAvatarAnimationDriver : APropertyBoundComponent, 
        IAvatarControllerDriver
    {
        /// <summary>
        /// Starts as null; each Update that gets past the transform-error check assigns a new
        /// sample object rather than changing the previous one.
        /// </summary>
        private Setting<AvatarAnimationState> currentState = new Setting<AvatarAnimationState>(null);
        private PropertySetManager contentProps;
        private GameObject contentRoot;
        /// <summary>
        /// Fed the root position and the current time each frame; its result becomes the sample's
        /// relativeVelocity after rotation into root space.
        /// </summary>
        private HistoryBasedVelocitySmoothing velocitySmoother = new HistoryBasedVelocitySmoothing();

        public IReadonlySetting<AvatarAnimationState> CurrentState => currentState;

        public override void Setup(PropertySetManager container)
        {
            // Searches up the hierarchy and includes inactive objects; the PropertiesAccessor on
            // the found root supplies the property set that Update reads.
            contentRoot = GetComponentInParent<RootObjectIdentifier>(true).gameObject;
            var propertiesAccessor = contentRoot.GetComponent<PropertiesAccessor>();
            contentProps = propertiesAccessor.Properties;

            // Hands and head start with no startData, so Update leaves them null in the sample
            // until a value that carries startData arrives.
            Reg(container.DefineTransformProperty("lefthand", new TransformComplete() { startData = null },
                AvatarPropertyDefs.Avatar_LeftHand_Meta));
            Reg(container.DefineTransformProperty("righthand", new TransformComplete() { startData = null },
                AvatarPropertyDefs.Avatar_RightHand_Meta));
            Reg(container.DefineTransformProperty("head", new TransformComplete() { startData = null },
                AvatarPropertyDefs.Avatar_Head_Meta));
            // Defaults to None, the same state Update uses when this property is blank.
            Reg(container.DefineStringProperty("animationState", "None", AvatarPropertyDefs.Avatar_AnimationState_Meta));
        }

        public void Update()
        {
            var position = contentProps.GetTransformProperty("transform").Current.Value;

            // An erroring transform skips the whole frame and leaves the previous sample
            // published.
            if (position.Error != null)
                return;

            var posV3 = TypeConverters.ToVec3(position.Value.ResolveTranslation());
            
            var vel = velocitySmoother.PresentPosition(posV3, Time.time);
            var rootOri = contentRoot.transform.rotation;

            var sample = new AvatarAnimationState()
            {
                relativeVelocity = contentRoot.transform.InverseTransformDirection(vel),
                currentOrientationWorld = rootOri,
                state = new AvatarMovementState()
                {
                    State = "None"
                }
            };

            var leftCtrlProp = contentProps.GetTransformProperty("lefthand").Current.Value.Value;
            var rightCtrlProp = contentProps.GetTransformProperty("righthand").Current.Value.Value;
            var headProp = contentProps.GetTransformProperty("head").Current.Value.Value;
            var currentAnimState = contentProps.GetStringProperty("animationState").Current.Value.Value;

            // Each tracking point is copied only when its value carries startData, so untracked
            // points stay null in the sample.
            if (leftCtrlProp?.startData != null)
            {
                sample.leftHandPos = leftCtrlProp?.ResolveTranslation().ToVec3();
                sample.leftHandOri = leftCtrlProp?.ResolveOrientation();
            }

            if (rightCtrlProp?.startData != null)
            {
                sample.rightHandPos = rightCtrlProp?.ResolveTranslation().ToVec3();
                sample.rightHandOri = rightCtrlProp?.ResolveOrientation();
            }

            if (headProp?.startData != null)
            {
                sample.headPos = headProp?.ResolveTranslation().ToVec3();
                sample.headOri = headProp?.ResolveOrientation();
            }

            // A null, empty or whitespace-only animation state keeps the default None state.
            if (!string.IsNullOrWhiteSpace(currentAnimState))
            {
                sample.state = new AvatarMovementState()
                {
                    State = currentAnimState
                };
            }

            // From here on, readers of CurrentState get this sample.
            currentState.Value = sample;
        }
    }
}
