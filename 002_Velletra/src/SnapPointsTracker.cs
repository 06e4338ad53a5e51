/*
 * Computes where another snappable object should be placed beside this one, in one of four
 * directions chosen by where the pointer hit. Setup supplies the bounding-box source, and
 * UpdatePointsWithObjectData decides whether this menu type can snap. Until that has marked the
 * object snappable, HasSnapPoints is false and GetSnapPointFromHit returns null. The result pairs
 * a world position, derived from an offset in the bounding box's local frame, with this object's
 * rotation.
 */
using UnityEngine;
using Velletra.EngineConnector;

public class SnapPointsTracker : MonoBehaviour
{
    public Vector3? SnapVisualPos;

    ObjectBoundingBoxDataUpdater boundingBoxSrc;
    bool snappableObject;

    public void Setup(ObjectBoundingBoxDataUpdater bbdu)
    {
        boundingBoxSrc = bbdu;
    }

    public void UpdatePointsWithObjectData(ObjectTypeIdentifier.MenuType menuType)
    {
        // Only these seven board and media types snap; any other type clears the flag.
        snappableObject = menuType == ObjectTypeIdentifier.MenuType.whiteboard ||
                          menuType == ObjectTypeIdentifier.MenuType.pdf ||
                          menuType == ObjectTypeIdentifier.MenuType.streamBoard ||
                          menuType == ObjectTypeIdentifier.MenuType.image ||
                          menuType == ObjectTypeIdentifier.MenuType.video ||
                          menuType == ObjectTypeIdentifier.MenuType.userBoard ||
                          menuType == ObjectTypeIdentifier.MenuType.textboard;
    }

    public TransformData GetSnapPointFromHit(PointerRaycastResult hit, SnapPointsTracker snappedObject)
    {
        if (!snappableObject) return null;
        // Working in the bounding box's local frame keeps the thresholds below independent of the
        // object's rotation.
        Vector3 hitPosLocal = boundingBoxSrc.transform.InverseTransformPoint(hit.HitPos);
        var relativeGridDir = new Vector3(0, 0, 0);
        // The horizontal sides are checked first: a hit more than 0.3 left or right of the centre
        // picks that side. Otherwise a hit more than 0.2 below the centre picks down, and anything
        // else picks up. For example, with the centre at 0, a hit at local (0.1, -0.5) gives down.
        if (hitPosLocal.x < boundingBoxSrc.LiveLocalBounds.center.x - .3f)
            relativeGridDir = new Vector3(-1, 0, 0);
        else if (hitPosLocal.x > boundingBoxSrc.LiveLocalBounds.center.x + .3f)
            relativeGridDir = new Vector3(1, 0, 0);
        else if (hitPosLocal.y < boundingBoxSrc.LiveLocalBounds.center.y - .2f)
            relativeGridDir = new Vector3(0, -1, 0);
        else
            relativeGridDir = new Vector3(0, 1, 0);

        Bounds sourceBounds = boundingBoxSrc.LiveLocalBounds;
        float sourceWidth = sourceBounds.size.x;
        float sourceHeight = sourceBounds.size.y + .1f;
        float targetWidth = snappedObject.boundingBoxSrc.LiveLocalBounds.size.x;
        float targetHeight = snappedObject.boundingBoxSrc.LiveLocalBounds.size.y + .1f;
        float sourceLoadingBarBottom = sourceBounds.center.y - sourceBounds.size.y;
        float targetLoadingBarBottom = snappedObject.boundingBoxSrc.LiveLocalBounds.center.y -
                                       snappedObject.boundingBoxSrc.LiveLocalBounds.size.y;
        float sourceAdditionalSpace = .05f;
        float targetAdditionalSpace = .05f;


        // The x offset places the centres half of each width apart plus a 0.05 gap. For example,
        // with widths 1 and 2 and a move to the right, x = 1 × (0.5 + 1 + 0.05) = 1.55. The offset
        // is 0 for up or down.
        float furtherDownshift = relativeGridDir.x * (sourceWidth / 2f + targetWidth / 2f + sourceAdditionalSpace);
        float furtherHeightdownshift;
        // Up uses the source's padded height with the target gap, and down mirrors this with the
        // target's height and the source gap. For example, if both objects have size.y 0.9 and
        // centre.y 0.45, moving up gives y = 1.0 + 0.45 - 0.45 + 0.05 = 1.05.
        if (relativeGridDir.y > 0)
            furtherHeightdownshift =
                relativeGridDir.y * (sourceHeight - sourceLoadingBarBottom + targetLoadingBarBottom +
                                     targetAdditionalSpace);
        else
            furtherHeightdownshift =
                relativeGridDir.y * (targetHeight - targetLoadingBarBottom + sourceLoadingBarBottom +
                                     sourceAdditionalSpace);
        Vector3 correctlyPlacedRelativeFromFirstPosition = new Vector3(furtherDownshift, furtherHeightdownshift, 0);
        // The offset is measured from the bounding-box transform's origin, not from its bounds
        // centre. The rotation is copied from this object.
        return new TransformData(boundingBoxSrc.transform.TransformPoint(correctlyPlacedRelativeFromFirstPosition),
            transform.eulerAngles);
    }

    public bool HasSnapPoints()
    {
        return snappableObject;
    }
}
