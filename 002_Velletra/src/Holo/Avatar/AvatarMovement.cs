using XRHandler;
using UnityEngine;
using Velletra.Base.Settings;
using TiltFive;

namespace Holo.Avatar
{
	/// <summary>
	/// standing is zero, so an unset collider is standing.
	/// </summary>
	public enum AvatarCollider
	{
		standing,
		crouch,
		crawl
	}
	/// <summary>
	/// idle and Default share 0, so an unset value reads as idle and a switch cannot list both.
	/// </summary>
	public enum States
	{
		idle = 0,
		Default = 0,
		crouch = 2,
		jump = 3,
		falling = 4,
		vault = 6,
		shortClimb = 7,
		bigClimb = 8,
		hang = 9,
		crawl = 10,
		bump = 16,
		climbDown = 17,
		ladder = 20,
		fly = 21
	}
    public enum sweepInfo
    {
		/** Starting point of sweep */
		Initial,

		/** After first hit, moving inside on the contact surface (ie moving along a wall or down a surface as the wall ends) */
		AfterFirstHit,

		/** After motion, we decide that we are blocked from moving forward, so we take the crease of two hit surfaces and move continue along it */
		FoundBlockingCrease,

		/** After motion, we decide that we are blocked from moving forward, so as last attempt we move up next to obstacle and find closes hit point, which should be diagonal corner */
		FoundBlockingCorner
	}
	/// <summary>
	/// A struct, so assigning it copies every field, and edits to a copy leave the original
	/// unchanged.
	/// </summary>
	public struct Inputs
	{
		public float moveForward;
		public float moveRight;
		public float moveUp;
		public Quaternion camRot;
		public bool spaceHeld;
		public bool crouchDown;
		public bool crouchUp;
		public bool qKeyHeld;
		public bool shiftHeld;
	}

	public struct hitInfo
	{
		public bool isStable;
		public Vector3 innerNormal;
		/// <summary>
		/// Internal, so unlike the other fields it is not visible outside this assembly.
		/// </summary>
		internal Vector3 OuterNormal;
		public bool valid;
		public Collider steppedColl;
		public bool ledgeDetected;
		public bool isOnEmptySide;
		public float ledgeDist;
		public bool isMovingToEmptyLedge;
		public Vector3 ledgeNormal;
		public Vector3 ledgeRightDir;
		public Vector3 ledgeFacingDir;
	}

	public struct groundInfo
    {
		public bool found;
		public bool isStable;
		public bool SnappingPrevented;
		public Vector3 normal;
		public Vector3 innerNormal;
	}
	public struct overlaps
	{
		public Vector3 Normal;
	}
}
