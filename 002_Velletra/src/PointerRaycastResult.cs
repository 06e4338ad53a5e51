/*
 * Holds the data of one pointer raycast hit: distance, hit position, surface normal and hit
 * object. The copy constructor copies every field and shares the same GameObject reference.
 */
using UnityEngine;

public class PointerRaycastResult
{
    //Class to hold report of raycast data

    public float HitDistance;
    public Vector3 HitPos;
    public Vector3 HitNormal;
    public GameObject ObjectRaycastedTo;

    public PointerRaycastResult(float dist, Vector3 point, Vector3 normal, GameObject obj)
    {
        HitDistance = dist;
        HitPos = point;
        HitNormal = normal;
        ObjectRaycastedTo = obj;
    }

    public PointerRaycastResult(PointerRaycastResult res)
    {
        this.HitDistance = res.HitDistance;
        this.HitPos = res.HitPos;
        this.HitNormal = res.HitNormal;
        this.ObjectRaycastedTo = res.ObjectRaycastedTo;
    }
}
