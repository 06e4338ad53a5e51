/*
 * Moves a character through a KinematicMotor. Start registers this controller on the motor as
 * km.ac. SetInputs turns raw input into camera-relative move and look directions plus jump and
 * crouch requests. UpdateRotation and UpdateVelocity then shape the motor's rotation and velocity,
 * and PostAvatarUpdate finishes each step. Jump bookkeeping is shared between UpdateVelocity and
 * PostAvatarUpdate. Crouching starts at once in SetInputs, but standing up waits until a full-size
 * capsule fits.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Holo.Avatar
{
	public class AvatarController : MonoBehaviour
	{
		internal Animator animator;
		private KinematicMotor km;

		[Header("Misc")]
		public List<Collider> IgnoredColliders = new List<Collider>();
		public Vector3 Gravity = new Vector3(0, -9.81f, 0);
		public Transform meshRoot; 	

		public float JumpSpeed = 2.4f;

		[Header("Stable Movement")]
		private const float maxMoveSpeed = 3.4f;
		private const float stableMvtSharpness = 15f;
		private const float orientSharpness = 10f;

		[Header("Air Movement")]
		private const float maxAirSpeed = 3.4f;
		private const float airAccelSpeed = 5f;
		private const float drag = 0.1f;

		public float jumpPreGroundGraceTime;
		public float jumpPostTime;

		Vector3 moveInput;
		Vector3 lookInput;

		bool jumpRequested;
		bool jumpDone;
		bool jumpedThisFrame;

		float timeSinceLastAbleToJump;
		float timeSinceJump = float.PositiveInfinity;
		
		bool shouldBeCrouching;
		bool isCrouching;
		bool isRunning;

		float forwardAxis;
		float rightAxis;
		float targetForwardAxis;
		float targetRightAxis;
		
		internal CapsuleCollider baseColl;
		CapsuleCollider crouchColl;
		CapsuleCollider crawlColl;
		Transform collParent;
		CapsuleCollider activeColl;
		
		readonly Collider[] probedColliders = new Collider[8];
		Vector3 internalVelocityAdd = Vector3.zero;
		
		// Start is called before the first frame update
		void Start()
		{
			km = GetComponent<KinematicMotor>();
			// Requires a KinematicMotor on the same object and gives it a back-reference.
			km.ac = this;
		}

		public void SetInputs(Inputs inputs)
		{
			isRunning = inputs.shiftHeld;

			// Clamping keeps diagonals from being faster: input (1, 0, 1) of length 1.414 becomes
			// about (0.707, 0, 0.707).
			Vector3 correctedMoveInput = Vector3.ClampMagnitude(new Vector3(inputs.moveRight, inputs.moveUp, inputs.moveForward), 1f);
			Vector3 flatForward = Vector3.ProjectOnPlane(inputs.camRot * Vector3.forward, km.up).normalized;
			// A camera looking straight along up projects to a zero forward vector, so the
			// camera's up vector is used instead.
			if (flatForward.sqrMagnitude == 0f)
				flatForward = Vector3.ProjectOnPlane(inputs.camRot * Vector3.up, km.up).normalized;
			Quaternion lookRot = Quaternion.LookRotation(flatForward, km.up);

			moveInput = lookRot * correctedMoveInput;
			lookInput = moveInput.normalized;
			
            // The request persists across frames. timeSinceJump restarts so the grace period in
            // PostAvatarUpdate counts from the latest press.
            if (inputs.spaceHeld)
            {
                timeSinceJump = 0f;
                jumpRequested = true;
			}
            
            if (inputs.crouchDown)
            {
                shouldBeCrouching = true;

                if (!isCrouching)
                {
                    isCrouching = true;
                    // The capsule and mesh shrink immediately, to the same size PostAvatarUpdate
                    // restores when standing is blocked.
                    km.SetCapSize(0.5f, 1, 0.5f);
                    meshRoot.localScale = new Vector3(1, 0.5f, 1); //Model needs to be half the height, hips at world origin
                }
			}
            else if (inputs.crouchUp)
			{
                shouldBeCrouching = false;
			}
		}

		/// <summary>
		/// The turn uses a blend of 1 - exp(-10 * dt), about 0.18 at dt 0.02, so the turn rate does
		/// not depend on frame rate.
		/// </summary>
		public void UpdateRotation(ref Quaternion currentRotation, float deltaTime)
		{
			if (lookInput.sqrMagnitude > 0f)
			{
				Vector3 smoothedLookInputDirection = Vector3.Slerp(km.forward, lookInput,
					1 - Mathf.Exp(-orientSharpness * deltaTime)).normalized;
				currentRotation = Quaternion.LookRotation(smoothedLookInputDirection, km.up);
			}
		}

		/// <summary>
		/// On stable ground, velocity is first bent along the surface with its speed kept. It then
		/// eases toward the input along the slope at 3.4, or 11.9 when running with a 3.5 factor.
		/// The easing blend is 1 - exp(-15 * dt).
		/// </summary>
		public void UpdateVelocity(ref Vector3 currentVelocity, float deltaTime)
		{
			Vector3 targetMovementVelocity = Vector3.zero;
			Vector3 airAccel = Vector3.ProjectOnPlane(targetMovementVelocity - currentVelocity, Gravity);
			if (km.groundInfo.isStable)
			{
				currentVelocity = km.GetDirTangentToSurface(currentVelocity, km.groundInfo.normal) * currentVelocity.magnitude;

				Vector3 inputRight = Vector3.Cross(moveInput, km.up);

				targetMovementVelocity = Vector3.Cross(km.groundInfo.normal, inputRight).normalized * moveInput.magnitude * (maxMoveSpeed * (isRunning ? 3.5f : 1f));

				currentVelocity = Vector3.Lerp(currentVelocity, targetMovementVelocity, 1f - Mathf.Exp(-stableMvtSharpness * deltaTime));
			}
			else
			{

				// In the air, steering only acts across gravity and aims at input times 3.4. When
				// ground is found but not stable, the part of the target heading into the slope is
				// removed. Gravity and drag then apply, dividing velocity by 1 + 0.1 * dt.
				if (moveInput.sqrMagnitude > 0f)
				{
					targetMovementVelocity = moveInput * maxAirSpeed;

					if (km.groundInfo.found)
					{
						Vector3 perpSurface = Vector3.Cross(Vector3.Cross(km.up, km.groundInfo.normal), km.up).normalized;
						targetMovementVelocity = Vector3.ProjectOnPlane(targetMovementVelocity, perpSurface);
					}

					airAccel = Vector3.ProjectOnPlane(targetMovementVelocity - currentVelocity, Gravity);
					currentVelocity += airAccel * airAccelSpeed * deltaTime;
				}

				currentVelocity += Gravity * deltaTime;
				currentVelocity *= (1f / (1f + (drag * deltaTime)));
			}

			jumpedThisFrame = false;
			timeSinceJump += deltaTime;
			if (jumpRequested)
			{
				// A jump happens when not yet jumped and either grounded or within
				// jumpPostTime of last being grounded.
				if (!jumpDone && (km.groundInfo.isStable || (timeSinceLastAbleToJump <= jumpPostTime)))
				{
					// The direction is up plus forward and is not normalised, so it is up to about
					// 1.41 long when they are perpendicular. Steep ground jumps along the surface
					// normal instead. The existing upward velocity is removed before the jump
					// velocity is added.
					Vector3 jumpDirection = km.up + transform.forward;
					if (km.groundInfo.found && !km.groundInfo.isStable)
					{
						jumpDirection = km.groundInfo.normal;
					}

					km.ForceOffGround(drag);
					currentVelocity += (jumpDirection * JumpSpeed) - Vector3.Project(currentVelocity, km.up);
					jumpRequested = false;
					jumpDone = true;
					jumpedThisFrame = true;
				}
			}

			//we could have a priority system here for changing current velocity depending on velocity add magnitude
			if (internalVelocityAdd.sqrMagnitude > 0f)
			{
				currentVelocity += internalVelocityAdd;
				internalVelocityAdd = Vector3.zero;
			}
		}

		/// <summary>
		/// An unused jump request expires after jumpPreGroundGraceTime. jumpDone resets only on
		/// stable ground and not in the frame the jump happened, which prevents repeated jumps
		/// while the button is held.
		/// </summary>
		public void PostAvatarUpdate(float deltaTime)
		{
			if (jumpRequested)
			{
				if (timeSinceJump > jumpPreGroundGraceTime)
				{
					jumpRequested = false;
				}
			}

			if (km.groundInfo.isStable)
			{
				if (!jumpedThisFrame)
				{
					jumpDone = false;
				}

				timeSinceLastAbleToJump = 0;
			}
			else
			{
				timeSinceLastAbleToJump += deltaTime;
			}

			//if crouched move, change mesh scaling, and change capsule collider dims
			if (isCrouching && (!shouldBeCrouching))
			{
				// Standing is tried by growing the capsule. If it overlaps anything in
				// CollidableLayers, the capsule goes back to crouch size and the avatar stays
				// crouched to retry on the next call.
				km.SetCapSize(0.5f, 2, 1);
				if (km.AvatarOverlap(km.transientPos, km.transientRot, probedColliders, km.CollidableLayers,
					     QueryTriggerInteraction.Ignore) > 0)
				{
					km.SetCapSize(0.5f, 1, 0.5f);
					return;
				}

				meshRoot.localScale = new Vector3(1, 1, 1);
				isCrouching = false;
			}
		}

		/// <summary>
		/// Colliders in IgnoredColliders are excluded from collision handling.
		/// </summary>
		public bool IsColliderValidForCollisions(Collider coll)
		{
			return !IgnoredColliders.Contains(coll);
		}
	}
}
