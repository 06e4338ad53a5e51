/*
 * Sets up an avatar's Animator and Animation Rigging in Start. It finds the rig root and arm
 * target objects through tagged components on a parent HoloComponentAccessor, and falls back to
 * searching child names. It then adds two-bone IK constraints, creates an Animator if none exists
 * and builds a rig with a head aim constraint. When an IAvatarControllerDriver is present, each
 * streamed AvatarAnimationState becomes animator parameters and a new look-at position. The
 * movement type is tracked in currentState and written to the "MovementType" integer. ChangeState
 * swaps State objects, whose EnterState calls back into ChangeMovementType, animator and baseColl.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Avatar.Scripts;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using Unity.AI.Navigation;
using UnityEngine;
using UnityEngine.Animations.Rigging;
using CameraSystem = Velletra.EngineConnector.CameraSystem;

namespace Holo.Avatar
{
	public class AvatarAnimationController : MonoBehaviour
	{
		[SerializeField] private bool animationSettle;
		/// <summary>
		/// Internal so State subclasses can set animator parameters through their avatar reference.
		/// </summary>
		internal Animator animator;
		private Vector3 rootMotionPositionDelta;
		private Quaternion rootMotionRotationDelta;

		/// <summary>
		/// Assigned only by SetColliders. HangState, ShortClimbState, HoverState and VaultState
		/// change its radius or enabled flag.
		/// </summary>
		internal CapsuleCollider baseColl;
		private CapsuleCollider crouchColl;

		private CapsuleCollider crawlColl;
		private Transform collParent;
		private CapsuleCollider activeColl;
		private GameObject rigRoot;
		private GameObject leftArm;
		private TwoBoneIKConstraint leftArmIK;
		private GameObject rightArm;
		private TwoBoneIKConstraint rightArmIK;
		private GameObject leftLeg;
		private TwoBoneIKConstraint leftLegIK;
		private GameObject rightLeg;
		private TwoBoneIKConstraint rightLegIK;
		private MultiAimConstraint headLookAt;
		private IAvatarControllerDriver liveDriver = null;
		public Transform rigRootParent;
		private RigBuilder rigBuilder;
		private RigLayer rigLayer;
		/// <summary>
		/// Created in SetupIK as the single weighted source of the head MultiAimConstraint.
		/// UpdateCurrentAnimationState moves it to steer where the head points.
		/// </summary>
		private Transform ikLookAtTarget;

		/// <summary>
		/// The order matters. rigRootParent must be resolved before SetupAnimator adds the Animator
		/// to it, and the animator must exist before SetupIK reads its head bone.
		/// </summary>
		private void Start()
		{
			var holoComponentAccessor = GetComponentInParent<HoloComponentAccessor>();
			rigRoot = holoComponentAccessor?.TaggedComponents.GetFirstByKey("rigroot") as GameObject;
			if (rigRoot == null)
				rigRoot = transform.FindDeepChild("root")?.gameObject;
			// With no rig root found, rigRootParent falls back to this transform so the later
			// AddComponent calls still have a target.
			rigRootParent = rigRoot?.transform?.parent;
			if (rigRoot == null)
				rigRootParent = transform;

			leftArm = holoComponentAccessor?.TaggedComponents.GetFirstByKey("leftarmtargets") as GameObject;
			if (leftArm == null)
				leftArm = transform.FindDeepChild("LeftArm")?.gameObject;
			// Reuses an existing TwoBoneIKConstraint or adds one. With no arm object found,
			// leftArmIK stays null, which EnableIK checks for.
			if (leftArm != null)
				leftArmIK = leftArm.GetComponent<TwoBoneIKConstraint>() == null
					? leftArm.AddComponent<TwoBoneIKConstraint>()
					: leftArm.GetComponent<TwoBoneIKConstraint>();

			rightArm = holoComponentAccessor?.TaggedComponents.GetFirstByKey("rightarmtargets") as GameObject;
			if (rightArm == null)
				rightArm = transform.FindDeepChild("RightArm")?.gameObject;
			if (rightArm != null)
				rightArmIK = rightArm.GetComponent<TwoBoneIKConstraint>() == null
					? rightArm.AddComponent<TwoBoneIKConstraint>()
					: rightArm.GetComponent<TwoBoneIKConstraint>();

			// Only the Animator on this object is checked. A missing one is created on
			// rigRootParent instead.
			animator = GetComponent<Animator>();
			if (animator == null)
				SetupAnimator();
			SetupIK();
			
			liveDriver = GetComponent<IAvatarControllerDriver>();
			if (liveDriver != null)
			{
				liveDriver.CurrentState.Bind(UpdateCurrentAnimationState);
			}
		}

		/// <summary>
		/// Ready Player Me avatars get the male or female avatar asset; all others get the generic
		/// one. Each avatar gets its own Instantiate copy of the shared controller asset.
		/// </summary>
		private void SetupAnimator()
		{
			if (animator != null)
			{
				return;
			}

			animator = rigRootParent.gameObject.AddComponent<Animator>();

			if (gameObject.MetadataFlagExists(HoloMetadataHelperFunctions.IsReadyPlayerMe))
			{
				SetSmoothnessToZero();
				var holoComponent = GetComponentInParent<HoloComponentAccessor>();
				
				var male = holoComponent?.TaggedComponents.GetFirstByKey("male");
				var female = holoComponent?.TaggedComponents.GetFirstByKey("female");

				// When the lookup yields nothing, including when no accessor was found, the female
				// avatar is chosen.
				if(male)
					animator.avatar = Singletons.WellKnownAssets().RpmMale;
				else
					animator.avatar = Singletons.WellKnownAssets().RpmFemale;
			}
			else
				animator.avatar = Singletons.WellKnownAssets().Avatar;
			
			animator.runtimeAnimatorController =
				Instantiate(Singletons.WellKnownAssets().RiggedAnimatorController);
		}
		
		private void SetSmoothnessToZero()
		{
			var skinnedRenderers = GetComponentsInChildren<SkinnedMeshRenderer>();
			var allChildren = HelperFunctions.GetAllChildren(transform);
			foreach (var skinnedRenderer in skinnedRenderers)
			{
				var skin = skinnedRenderer.GetComponent<SkinnedMeshRenderer>();
			}
		}

		/// <summary>
		/// Builds a "Colliders" child holding three capsules on separate children, so crouch and
		/// crawl can be scaled on their own. Example: hipHeight 1, shoulderWidth 0.4, headHeight
		/// 1.9 gives the base capsule height 1.9, centre y 1 and radius 0.4. Crouch and crawl get
		/// height 1 under a 0.65 y-scale, so about 0.65 tall with their centre at 0.65 in world
		/// terms.
		/// </summary>
		private void SetColliders()
		{
			GetAvatarUsefulValues(out var shoulderWidth, out var hipHeight, out var headHeight);
			//first, create the 3 capsule colliders
			collParent = new GameObject("Colliders").transform;
			collParent.SetParent(transform, false);
			var baseColPar = new GameObject("BaseCollider");
			baseColPar.transform.SetParent(collParent, false);
			var crouchColPar = new GameObject("CrouchCollider");
			crouchColPar.transform.SetParent(collParent, false);
			var crawlColPar = new GameObject("CrawlCollider");
			crawlColPar.transform.SetParent(collParent, false);
			collParent.gameObject.layer = Layers.AvatarLayer;

			baseColl = baseColPar.AddComponent<CapsuleCollider>();
			crouchColl = crouchColPar.AddComponent<CapsuleCollider>();
			crawlColl = crawlColPar.AddComponent<CapsuleCollider>();

			var capsColliders = new List<CapsuleCollider>();
			capsColliders.Add(baseColl);
			capsColliders.Add(crouchColl);
			capsColliders.Add(crawlColl);

			foreach (var collider in capsColliders)
			{
				//all new collider width is always exactly shoulder width
				var modHeight = 0.65f;
				var centerPosH = new Vector3(0, hipHeight, 0);
				collider.radius = shoulderWidth;
				// Matches on the GameObject names given above, so renaming those objects silently
				// skips the sizing.
				switch (collider.name)
				{
					case "BaseCollider":
						collider.height = headHeight;
						collider.center = centerPosH;
						break;
					case "CrouchCollider":
						collider.height = hipHeight;
						collider.center = centerPosH;
						collider.transform.localScale = new Vector3(1, modHeight, 1);
						break;
					case "CrawlCollider":
						collider.height = hipHeight;
						collider.center = centerPosH;
						collider.transform.localScale = new Vector3(1, modHeight, 1);
						break;
				}
				
				// After the loop only the base capsule stays enabled.
				crawlColl.enabled = false;
				crouchColl.enabled = false;
			}
		}

		/// <summary>
		/// The animator is disabled while the rig components are added and RigBuilder.Build runs,
		/// then re-enabled. The head bone is the constrained object, aimed along its Z axis with
		/// world up Y, within limits of -60 to 25 degrees. GetBoneTransform needs a humanoid
		/// avatar.
		/// </summary>
		private void SetupIK()
		{
			rigBuilder=rigRootParent.gameObject.AddComponent<RigBuilder>();
			animator.enabled = false;
			ikLookAtTarget = new GameObject("iKLookAtTarget").transform;
			ikLookAtTarget.parent=this.transform;
			// Create the rig and set it as a parent for our IK constraints
            var rig = rigRootParent.gameObject.AddComponent<Rig>();
            rigBuilder.layers.Add(new RigLayer(rig,true));
            var multiAim = new GameObject("MultiAimConstraint");
            multiAim.transform.SetParent(rig.transform, false);
            var multiAimConstraint = multiAim.AddComponent<MultiAimConstraint>();
            var data = new WeightedTransformArray { new WeightedTransform(ikLookAtTarget, 1) };
            multiAimConstraint.data.constrainedObject=animator.GetBoneTransform(HumanBodyBones.Head);
            multiAimConstraint.data.sourceObjects= data;
            multiAimConstraint.data.limits=new Vector2(-60, 25);
            multiAimConstraint.data.constrainedXAxis=true;
            multiAimConstraint.data.constrainedYAxis=true;
            multiAimConstraint.data.constrainedZAxis=true;
            multiAimConstraint.data.aimAxis = MultiAimConstraintData.Axis.Z;
            multiAimConstraint.data.worldUpAxis = MultiAimConstraintData.Axis.Y;
           rigBuilder.Build();
            //Enable the animator component
            animator.enabled = true;
		}

		/// <summary>
		/// TimeToStop climbs by 4 per second up to 1 while idle: at 60 fps that is about 0.067 per
		/// frame, reaching 1 after roughly 0.25 s. While moving flat, it resets to 0 and then gains
		/// one frame's step, unless flying with nonzero upSpeed, which keeps it at 0.
		/// </summary>
		private void SetLocomotionStateFromReconstruction(AvatarAnimationState s, Vector3 relativeVelocityFlat,
			float upSpeed)
		{
			//assume directional in avatar normalized space
			//assume up/down in world space
			if (relativeVelocityFlat.magnitude > 0.05f)
			{
				//walking
				animator.SetFloat("TimeToStop", 0);
				//only check for flying speed
				if(currentState==States.fly && upSpeed!=0)
				{
					animator.SetFloat("TimeToStop", 0);
				}
				else
				{
					animator.SetFloat("TimeToStop", Mathf.Min((animator.GetFloat("TimeToStop")+4*Time.deltaTime),1));
				}
			}
			else
			{
				//idle
				animator.SetFloat("TimeToStop", Mathf.Min((animator.GetFloat("TimeToStop")+4*Time.deltaTime),1));
			}
		}

		/// <summary>
		/// Without an animator, fixed fallbacks are returned. Otherwise hipHeight is the hips'
		/// local y. headHeight is the head-to-left-foot distance plus an eighth, so 1.6 becomes
		/// 1.8. shoulderWidth is the distance between the upper arms.
		/// </summary>
		private void GetAvatarUsefulValues(out float shoulderWidth, out float hipHeight, out float headHeight)
		{
			//let's avoid null pointers if animator doesn't exist for some reason
			if (animator == null)
			{
				shoulderWidth = 0.4f;
				hipHeight = 1f;
				headHeight = CameraSystem.CameraData.DEFAULT_CAMERAHEIGHT;
				return;
			}

			var hips = animator.GetBoneTransform(HumanBodyBones.Hips);
			hipHeight = hips.localPosition.y;
			var head = animator.GetBoneTransform(HumanBodyBones.Head);
			var leftFoot = animator.GetBoneTransform(HumanBodyBones.LeftFoot);
			headHeight = Vector3.Distance(head.position, leftFoot.position);
			headHeight = headHeight + headHeight / 8;
			var rUpperArm = animator.GetBoneTransform(HumanBodyBones.RightUpperArm);
			var lUpperArm = animator.GetBoneTransform(HumanBodyBones.LeftUpperArm);
			shoulderWidth = Vector3.Distance(rUpperArm.position, lUpperArm.position);
		}

		#region liveStreaming

		/// <summary>
		/// Called for each state the driver publishes. It is ignored while disabled or without an
		/// animator, and any exception drops the frame, leaving the previous animator parameters in
		/// place.
		/// </summary>
		private void UpdateCurrentAnimationState(AvatarAnimationState state)
		{
			if (!isActiveAndEnabled)
				return;

			// The animator shouldn't be null if attempting to stream to this avatar
			if (animator == null)
				return;

			try
			{
				// If we don't get a state filled (or if the live streaming relative parent is out of whack...)
				// Just put them in an idle animation
				if (state == null)
				{
					// A missing state becomes an idle one: zero velocity, the current rotation,
					// and the head bone as head position.
					state = new AvatarAnimationState
					{
						relativeVelocity = Vector3.zero, 
						currentOrientationWorld = transform.rotation,
						headPos = animator.GetBoneTransform(HumanBodyBones.Head).position
					};
				}
				
				// Getting NaNs for some reason
				if (float.IsNaN(state.relativeVelocity.x) || float.IsNaN(state.relativeVelocity.y) ||
				    float.IsNaN(state.relativeVelocity.z))
				    return;

				//set IK values

				//head look at position
				var headPos = state.headPos ?? animator.GetBoneTransform(HumanBodyBones.Head).position;
				// The target sits one unit from the head along the streamed head orientation.
				// Without headOri it keeps its last position.
				if (state.headOri.HasValue)
				{
					ikLookAtTarget.position = headPos + state.headOri.Value * Vector3.forward;
				}
				// Only "Fly", "Crouch" and "None" change the movement type; any other name or a
				// null state leaves it as it is.
				if (state.state?.State=="Fly")
				{
					ChangeMovementType(States.fly);
				}
				if (state.state?.State=="Crouch")
				{
					ChangeMovementType(States.crouch);
				}
				if (state.state?.State=="None")
				{
					ChangeMovementType(States.Default);
				}

			
				// The reference forward comes from the great-grandparent transform. Fewer
				// ancestors throw, and the catch below drops the frame.
				var fwdExpectation = transform.parent.parent.parent.forward;
				var lookDir = (state.currentOrientationWorld * Vector3.forward);
				// Vector3.Angle is unsigned, from 0 to 180, so TargetDir does not tell left turns
				// from right.
				float targetAngle = Vector3.Angle(fwdExpectation, lookDir);
				// Built before the near-zero snapping below, so Speed uses the unsnapped x and z.
				var xzVelFlat = new Vector3(state.relativeVelocity.x, 0, state.relativeVelocity.z);
				// Components that AlmostZero accepts are forced to exactly 0 before they reach the
				// animator.
				if(state.relativeVelocity.z.AlmostZero(0) && state.relativeVelocity.z!=0)
					state.relativeVelocity.z = 0;
				if(state.relativeVelocity.x.AlmostZero(0) && state.relativeVelocity.x!=0)
					state.relativeVelocity.x = 0;
				if(state.relativeVelocity.y.AlmostZero(0) && state.relativeVelocity.y!=0)
					state.relativeVelocity.y = 0;
				var verticalVelocityAsUpperBodyYAxis = state.relativeVelocity.y;
				animator.SetFloat("InputUp", verticalVelocityAsUpperBodyYAxis);
				animator.SetFloat("InputFwd", state.relativeVelocity.z);
				animator.SetFloat("InputRight", state.relativeVelocity.x);
				animator.SetFloat("TargetDir", targetAngle);
				animator.SetFloat("Speed", xzVelFlat.magnitude);

				SetLocomotionStateFromReconstruction(state, xzVelFlat, verticalVelocityAsUpperBodyYAxis);

			}
			catch (Exception)
			{
				// When we get an exception, just throw away this frame
			}
		}

		#endregion

		/// <summary>
		/// The last value passed to ChangeMovementType, also read by
		/// SetLocomotionStateFromReconstruction for the fly check.
		/// </summary>
		internal States currentState { get; set; }

		/// <summary>
		/// Writes the enum's integer value, so animator transitions depend on the numeric values of
		/// States. Repeated calls with the same value do nothing.
		/// </summary>
		public void ChangeMovementType(States newMov)
		{
			if (animator == null)
				return;

			if (currentState == newMov)
				return;

			currentState = newMov;

			animator.SetInteger("MovementType", (int)currentState);
		}

		internal State current;
		private List<State> states = new List<State>();

		/// <summary>
		/// Asking for the current type does nothing, so EnterState is not run again. avatar and
		/// PrevState are set before EnterState because subclasses dereference avatar there.
		/// </summary>
		public void ChangeState<T>() where T : State, new()
		{
			State prevState = null;
			if (current != null)
			{
				if (typeof(T) == current.GetType())
					return;
				prevState = current;
				current.ExitState();
			}

			current = CreateState<T>();
			current.avatar = this;
			current.PrevState = prevState;

			current.EnterState();
		}

		/// <summary>
		/// Returns the first stored instance of exactly type T, or else a new one. New instances
		/// are not added to states here.
		/// </summary>
		private State CreateState<T>() where T : State, new()
		{
			foreach (State currState in states.Where(ct => typeof(T) == ct.GetType()))
				return currState;
			return new T();
		}

		/// <summary>
		/// false zeroes the weight of every IK constraint that exists; true leaves the weights
		/// unchanged.
		/// </summary>
		public void EnableIK(bool value)
		{
			if (!value)
			{
				if (leftArmIK != null)
					leftArmIK.weight = 0;
				if (rightArmIK != null)
					rightArmIK.weight = 0;
				if (leftLegIK != null)
					leftLegIK.weight = 0;
				if (rightLegIK != null)
					rightLegIK.weight = 0;
			}
		}

		/// <summary>
		/// Adds a RigBuilder to mesh with its layers in the order arm, leg, constraints.
		/// </summary>
		private void SetupIk(RigLayer armRig, RigLayer legRig, RigLayer constraintsRig, GameObject mesh)
		{
			var rigBuilder = mesh.AddComponent<RigBuilder>();
			rigBuilder.layers.Add(armRig);
			rigBuilder.layers.Add(legRig);
			rigBuilder.layers.Add(constraintsRig);
		}
	}
}
