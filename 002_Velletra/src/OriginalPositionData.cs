/*
 * Stores an object's local snap-back position and rotation; the rotation is kept as a Vector3.
 */
using UnityEngine;

public class OriginalPositionData
{
	public Vector3 LocalSnapbackPos;
	public Vector3 LocalSnapbackRot;
}
