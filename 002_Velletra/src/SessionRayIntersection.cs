/*
 * Classifies what a pointer ray hit. The base result carries only the raw hit. The session-object
 * form adds the tracked object, plus the hit point and normal in that object's local space. The
 * drawing-surface form derives from it and adds the 2D page coordinate. RaycastSessionIntersecion
 * casts the ray, then FindSessionObjectIntersection tries a drawing surface first, then a session
 * object, then falls back to the bare hit.
 */
using Velletra.Base.Math;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;
using Velletra.EngineConnector.DataFlags;
using UnityEngine;
using Ray = UnityEngine.Ray;

public class SessionRayIntersectionSessionObject : SessionRayIntersection
{
    public SessionObject sessionObject;
    public PropertyId objectId;
    public Vector3 positionRelativeObject;
    public Vector3 normalRelativeObject;
}
public class SessionRayIntersectionDrawingSurface : SessionRayIntersectionSessionObject
{
    public Float2 pagePos;
}
public class SessionRayIntersection
{
    public PointerRaycastResult raycastResult;
}
public static class SessionRayIntersectionFinder
{
    public static SessionRayIntersection RaycastSessionIntersecion(Ray eyeRay, Vector3 beamAcceleration, int mask, float maxDistance = 50f)
    {
        // The predicate is true for hits on objects carrying PointingIgnoreFlag; when there is no
        // hit at all, null is returned.
        var fastRaycastHit = PointerIntersection.PointerRaycast(eyeRay, beamAcceleration, mask, maxDistance, null, hit => hit?.gameObject?.GetComponent<PointingIgnoreFlag>() != null);
        if (fastRaycastHit == null)
        {
            return null;   
        }

        return FindSessionObjectIntersection(fastRaycastHit.ObjectRaycastedTo, fastRaycastHit.HitPos, fastRaycastHit.HitNormal, fastRaycastHit.HitDistance, eyeRay);
    }

    public static SessionRayIntersection FindSessionObjectIntersection(GameObject objHit, Vector3 pointHit, Vector3 hitNormal, float dist, Ray ray)
    {
        if (objHit == null) { return null; }

        // Makes the normal face back along the ray. With direction (0,0,1) and normal (0,0,1) the
        // dot product is 1, so the normal becomes (0,0,-1).
        if (Vector3.Dot(hitNormal, ray.direction) > 0)
        {
            hitNormal = -hitNormal;
        }

        //first, let's check if this is a surface game object that's in play!
        var paramObj = objHit.GetComponentInChildren<DrawingSurfaceParameters>();
        if (paramObj != null)
        {
            // The tracker is queried with the surface component's object, which may be a child of
            // objHit rather than objHit itself.
            var session = Singletons.SessionObjectTracker().FindSessionObjectWithGameObject(paramObj.gameObject);
            Vector2? intersect = paramObj.RayIntersectionToPenCoordinate(ray);
            // Falls through to the next check when the ray misses the pen area or the surface is
            // not tracked.
            if (intersect.HasValue && session != null && session.obj != null)
            {
                return new SessionRayIntersectionDrawingSurface()
                {
                    raycastResult = new PointerRaycastResult(dist, pointHit, hitNormal, objHit), 
                    sessionObject = session,
                    objectId = session.objectId,
                    pagePos = intersect.Value.ToFloat2(),
                    positionRelativeObject = session.obj.transform.InverseTransformPoint(pointHit),
                    normalRelativeObject = session.obj.transform.InverseTransformDirection(hitNormal)
                };
            }
        }
        //wasn't a page, maybe it's a session object?
        var sessionObj = Singletons.SessionObjectTracker().FindSessionObjectWithGameObject(objHit);
        // A tracked object counts only when GetComponentInAllParents finds an
        // ImportTransformIdentifier for objHit.
        if (sessionObj != null && sessionObj.obj != null && objHit.GetComponentInAllParents<ImportTransformIdentifier>() != null)
        {
            // Hit data is stored in the object's local frame. InverseTransformDirection ignores
            // scale, so the normal keeps its length.
            return new SessionRayIntersectionSessionObject()
            {
                raycastResult = new PointerRaycastResult(dist, pointHit, hitNormal, objHit), 
                sessionObject = sessionObj,
                objectId = sessionObj.objectId,
                positionRelativeObject = sessionObj.obj.transform.InverseTransformPoint(pointHit),
                normalRelativeObject = sessionObj.obj.transform.InverseTransformDirection(hitNormal)
            };
        }
        return new SessionRayIntersection()
        {
            raycastResult = new PointerRaycastResult(dist, pointHit, hitNormal, objHit),
        };
    }
}
