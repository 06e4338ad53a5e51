/*
 * Animates GameObjects' local position, rotation and scale from their pose at request time to a
 * target pose over a duration. LerpObject records one MovingObject per GameObject in a shared
 * list. Update walks that list every frame, writes the interpolated pose, and drops entries whose
 * object was destroyed or whose end time has passed. A new request for an object that is already
 * moving replaces its entry.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using UnityEngine;

public class LerpHandler : MonoBehaviour
{
    /// <summary>
    /// Holds at most one entry per GameObject, because LerpObject removes any prior entry for the
    /// object before adding a new one.
    /// </summary>
    private List<MovingObject> movingObjects = new List<MovingObject>();

    class MovingObject
    {
        public float startTime;
        public float endTime;
        public Vector3 initialPos;
        public Vector3 targetPos;
        public Quaternion initialRot;
        public Quaternion targetRot;
        public Vector3 initialScale;
        public Vector3 targetScale;
        public GameObject objToMove;

        public MovingObject(float duration, Vector3 ip, Vector3 tp, Quaternion ir, Quaternion tr,Vector3 isc, Vector3 tsc, GameObject o)
        {
            startTime = Time.time;
            endTime = startTime + duration;
            initialPos = ip;
            targetPos = tp;
            initialRot = ir;
            targetRot = tr;
            initialScale = isc;
            targetScale = tsc;
            objToMove = o;
        }
    }
    private void Update()
    {
        LerpAll();
    }

    private void LerpAll()
    {
        // Each entry is applied before its removal test, so the frame that passes endTime still
        // writes the clamped final pose. Unity's == null check also drops objects destroyed
        // mid-animation.
        movingObjects.RemoveAll(mo =>
        {
            if (mo.objToMove != null)
            {
                DoLerpObject(mo);
            }
            return mo.objToMove == null || mo.endTime < Time.time;
        });
    }

    private static void DoLerpObject(MovingObject mo)
    {
        // Spans of 0.001s or less skip InvLerp and snap straight to the target.
        float lerpInter = mo.endTime > mo.startTime + 0.001f ? Interp.InvLerp(Time.time, mo.startTime, mo.endTime) : 1;

        lerpInter = Mathf.Clamp(lerpInter, 0f, 1f);

        Vector3 pos = Vector3.Lerp(mo.initialPos, mo.targetPos, lerpInter);

        Quaternion rot = Quaternion.Slerp(mo.initialRot, mo.targetRot, lerpInter);

        Vector3 scale = Vector3.Lerp(mo.initialScale, mo.targetScale, lerpInter);
        
        ApplyPosition(mo.objToMove, pos, rot, scale);
        
    }

    private static void ApplyPosition(GameObject objToMove, Vector3 pos, Quaternion rot, Vector3 scl)
    {
        objToMove.transform.localPosition = pos;
        objToMove.transform.localRotation = rot;
        objToMove.transform.localScale = scl;
    }
    
    public void LerpObject(GameObject objToLerp, Vector3 targetPos, Quaternion targetRot, Vector3 targetScale, float duration)
    {
        if (duration < 0.001)
        {
            ApplyPosition(objToLerp, targetPos, targetRot, targetScale);
            return;
        }

        MovingObject movingObject = movingObjects.Find(moveObj => ReferenceEquals(moveObj.objToMove, objToLerp));
        if (movingObject != null)
        {
            // The old entry is advanced to the current time first, so the new lerp starts from
            // where the object is now rather than from last frame's pose.
            DoLerpObject(movingObject);
        }

        movingObjects.RemoveAll(moveObj => ReferenceEquals(moveObj.objToMove, objToLerp));

        MovingObject newMovingObject = new MovingObject(duration, objToLerp.transform.localPosition, targetPos, objToLerp.transform.localRotation, targetRot, objToLerp.transform.localScale, targetScale, objToLerp);

        movingObjects.Add(newMovingObject);
    }
}
