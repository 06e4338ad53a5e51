using UnityEngine;


/// <summary>
/// Converts between root, center and snap positions. The center is the first
/// ObjectCenterPointTracker in the children, or this object itself. The tracker is looked up again
/// on every access.
/// </summary>
public class ObjectCenterPointHandler : MonoBehaviour
{
    // If we have a center point component, then we use its transform.
    // Else, we use the object's transform.
    private Transform centerPointTracker => GetComponentInChildren<ObjectCenterPointTracker>()?.transform;
    // Calculates how far away the center point is from the snap/root point.
    private Vector3 snapPointWorldOffsetFromCenterPoint =>
     centerPointTracker == null ? Vector3.zero : transform.InverseTransformPoint(centerPointTracker.position) * transform.localScale.x;

    public Vector3 CenterPoint => centerPointTracker?.position ?? transform.position;

    /// <summary>
    /// Example with no rotation, a tracker at local (0,1,0) and scale.x 2: the offset is (0,2,0),
    /// root (0,0,0) gives center (0,2,0), and snap is (0,0,0) again. Only scale.x is used.
    /// </summary>
    public Vector3 RootToSnap(Vector3 rootPos) => CenterToSnap(RootToCenter(rootPos));
    public Vector3 RootToCenter(Vector3 rootPos)
    {
        return TransformCalculationHelpers.Instance.TranslateLocalToWorldSpace(new TransformData(rootPos, transform.eulerAngles), new TransformData(snapPointWorldOffsetFromCenterPoint, Vector3.zero)).Pos;
    }
    public Vector3 CenterToRoot(Vector3 center)
    {
        return TransformCalculationHelpers.Instance.TranslateLocalToWorldSpace(new TransformData(center, transform.eulerAngles), new TransformData(-snapPointWorldOffsetFromCenterPoint, Vector3.zero)).Pos;
    }
    public Vector3 SnapToCenter(Vector3 snapPoint) => snapPoint + snapPointWorldOffsetFromCenterPoint;
    public Vector3 CenterToSnap(Vector3 center) => center - snapPointWorldOffsetFromCenterPoint;
    public Vector3 SnapToRoot(Vector3 snapPos) => CenterToRoot(SnapToCenter(snapPos));
}
