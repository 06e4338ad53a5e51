/*
 * Computes transform math by loading values into two hidden scene transforms, a parent and its
 * child, and reading back what Unity derives. The lazy singleton rebuilds the pair if either
 * transform is missing or destroyed. Each method writes the scratch state it reads before reading
 * it, so no result carries over between calls. Results that use the two-argument TransformData
 * constructor come back with scale one.
 */
using UnityEngine;

public class TransformCalculationHelpers
{
    private static TransformCalculationHelpers instance;
    public static TransformCalculationHelpers Instance
    {
        get
        {
            // Unity's overloaded == treats destroyed objects as null, so destroyed testers cause a
            // fresh pair to be created.
            if (instance == null || instance.testTransform == null || instance.testChildTransform == null)
                instance = new TransformCalculationHelpers();

            return instance;
        }
    }

    public TransformCalculationHelpers()
    {
        testTransform = new GameObject("TransformTester").transform;
        testChildTransform = new GameObject("TransformChildTester").transform;
        // Because the child is parented, moving or turning the parent carries the child's world
        // pose while its local pose stays fixed; several methods below rely on this.
        testChildTransform.SetParent(testTransform);
    }

    Transform testTransform;
    Transform testChildTransform;

    public Vector3 RotateTranformAroundAxis(TransformData transform, Vector3 axis, float rotation)
    {
        testTransform.position = transform.Pos;
        testTransform.eulerAngles = transform.Rot;
        testTransform.localScale = transform.Scl;
        // Rotates around a world-space axis through the transform's own position and returns only
        // the world euler angles; for example, rotation (0,0,0) with axis up and 90 degrees gives
        // (0,90,0).
        testTransform.Rotate(axis, rotation, Space.World);

        return testTransform.eulerAngles;
    }

    public TransformData RotateTransformAroundAxisAtPoint(TransformData transform, Vector3 axis, float angle, Vector3 aroundPt)
    {
        testTransform.position = transform.Pos;
        testTransform.eulerAngles = transform.Rot;
        testTransform.localScale = transform.Scl;
        // RotateAround moves the position around aroundPt as well as turning the rotation, and
        // scale passes through unchanged. For example, position (1,0,0) around the origin on axis
        // up by 90 degrees ends at (0,0,-1).
        testTransform.RotateAround(aroundPt, axis, angle);

        return new TransformData(testTransform.position, testTransform.eulerAngles, testTransform.localScale);
    }

    public Vector3 WorldToLocalEulerAngles(Vector3 worldRot, Vector3 parentWorldRot)
    {
        testTransform.eulerAngles = parentWorldRot;
        testTransform.localScale = Vector3.one;
        // The parent's scale is reset to one, and the child's world rotation is set under the
        // parent's rotation, so its local angles are the rotation relative to the parent. For
        // example, parent (0,90,0) and world (0,90,0) give (0,0,0).
        testChildTransform.eulerAngles = worldRot;

        return testChildTransform.localEulerAngles;
    }

    public TransformData TranslateByParentChange(TransformData childWorldPos, TransformData parentStartPos, TransformData parentEndPos)
    {
        // The child's world pose is fixed under the start parent, then the parent moves to the end
        // pose and the child follows rigidly. For example, a parent moving from the origin to
        // (0,0,5) takes a child at (1,0,0) to (1,0,5).
        testTransform.position = parentStartPos.Pos;
        testTransform.eulerAngles = parentStartPos.Rot;
        testTransform.localScale = parentStartPos.Scl;
        testChildTransform.position = childWorldPos.Pos;
        testChildTransform.eulerAngles = childWorldPos.Rot;
        //do the diff
        testTransform.position = parentEndPos.Pos;
        testTransform.eulerAngles = parentEndPos.Rot;
        testTransform.localScale = parentEndPos.Scl;

        return new TransformData(testChildTransform.position, testChildTransform.eulerAngles);
    }

    //Unity-wise "WorldToLocal" doesn't take Scale into account. This one does
    public TransformData TranslateWorldToLocalSpace(TransformData worldParent, TransformData worldChild)
    {
        // Position and rotation come from Unity's local values, while scale is divided per axis by
        // the parent's lossy scale. For example, child (2,2,2) under parent (4,1,1) gives
        // (0.5,2,2); a zero parent component yields infinity or NaN.
        testTransform.position = worldParent.Pos;
        testTransform.eulerAngles = worldParent.Rot;
        testTransform.localScale = worldParent.Scl;
        testChildTransform.position = worldChild.Pos;
        testChildTransform.eulerAngles = worldChild.Rot;

        return new TransformData(testChildTransform.localPosition,
            testChildTransform.localEulerAngles,
            new Vector3(worldChild.Scl.x / testTransform.lossyScale.x, worldChild.Scl.y / testTransform.lossyScale.y, worldChild.Scl.z / testTransform.lossyScale.z));
    }

    //Unity-wise "LocalToWorld" doesn't take Scale into account. This one does
    public TransformData TranslateLocalToWorldSpace(TransformData worldParent, TransformData localChild)
    {
        // The inverse of the method above: the local pose under the parent becomes a world pose,
        // and scale is multiplied per axis by the parent's lossy scale, so local (0.5,2,2) under
        // (4,1,1) gives (2,2,2).
        testTransform.position = worldParent.Pos;
        testTransform.eulerAngles = worldParent.Rot;
        testTransform.localScale = worldParent.Scl;
        testChildTransform.localPosition = localChild.Pos;
        testChildTransform.localEulerAngles = localChild.Rot;

        return new TransformData(testChildTransform.position,
            testChildTransform.eulerAngles,
            Vector3.Scale(testTransform.lossyScale, localChild.Scl));
    }

    public Vector3 GetAnglesOfForward(Vector3 forward)
    {
        // Setting forward yields a rotation with no roll relative to world up, so only yaw and
        // pitch are recovered; for example, forward (1,0,0) gives (0,90,0).
        testTransform.forward = forward;
        return testTransform.eulerAngles;
    }

    public Vector3 GetForwardOfAngles(Vector3 angles)
    {
        testTransform.eulerAngles = angles;
        return testTransform.forward;
    }

    /// <summary>
    /// The direction depends only on the rotation, so the scale written here does not flip or
    /// stretch the result; the same holds for GetUp and GetRight.
    /// </summary>
    public Vector3 GetForward(TransformData data)
    {
        testTransform.eulerAngles = data.Rot;
        testTransform.localScale = data.Scl;
        return testTransform.forward;
    }
    public Vector3 GetUp(TransformData data)
    {
        testTransform.eulerAngles = data.Rot;
        testTransform.localScale = data.Scl;
        return testTransform.up;
    }
    public Vector3 GetRight(TransformData data)
    {
        testTransform.eulerAngles = data.Rot;
        testTransform.localScale = data.Scl;
        return testTransform.right;
    }

    //only uses pos / rot. no Scale
    public TransformData GetSnappedOppositePt(TransformData dataPoint)
    {
        // The pose is written and read straight back, so the result is the input position with
        // Unity's normalized euler angles and scale one; for example, rotation (0,-90,0) comes
        // back as (0,270,0).
        testTransform.position = dataPoint.Pos;
        testTransform.eulerAngles = dataPoint.Rot;
        testTransform.localScale = dataPoint.Scl;

        return new TransformData(testTransform.position, testTransform.eulerAngles);
    }

    public Vector3 RotatePosAroundPoint(Vector3 rootStartPos, Vector3 pointToRotateAround, Vector3 startingRot, Vector3 endingRot)
    {
        // The child is placed at rootStartPos while the pivot has the starting rotation, then the
        // pivot turns to the ending rotation and carries the child around. For example, pivot at
        // the origin, child at (1,0,0) and end (0,90,0) give (0,0,-1).
        testTransform.position = pointToRotateAround;
        testTransform.eulerAngles = startingRot;
        testTransform.localScale = Vector3.one;
        testChildTransform.position = rootStartPos;
        testTransform.eulerAngles = endingRot;

        return testChildTransform.position;
    }
}
