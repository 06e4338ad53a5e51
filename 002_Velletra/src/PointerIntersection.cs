using Assets.Scripts.Misc;
using Velletra.Base.Math;
using Velletra.EngineConnector;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Ray = UnityEngine.Ray;
using UnityEngine.UI;

public class PointerIntersection
{
    public class RaycastHitData
    {
        public RaycastHitData(RaycastHit hit, Ray ray)
        {
            gameObject = hit.collider.gameObject;
            worldHitPosition = hit.point;
            worldHitNormal = hit.normal;
            distance = hit.distance;
            this.ray = ray;
        }

        public RaycastHitData(GameObject obj, Vector3 pos, Vector3 normal, float dist, Ray ray)
        {
            gameObject = obj;
            worldHitPosition = pos;
            worldHitNormal = normal;
            distance = dist;
            this.ray = ray;
        }

        public Ray ray { get; set; }
        public GameObject gameObject { get; set; }
        public Vector3 worldHitPosition { get; set; }
        public Vector3 worldHitNormal { get; set; }
        public float distance { get; set; }
    }

    private static readonly Vector3[] s_Corners = new Vector3[4];

    public static PointerRaycastResult PointerRaycast(Ray ray, Vector3 acceleration, int cull, float maxDistance = 1000, IContextAccessor context = null, Func<RaycastHitData, bool> ignoreFunc = null)
    {
        return PointerRaycast(ray.origin, ray.direction, acceleration, cull, maxDistance, context, ignoreFunc);
    }

    public static PointerRaycastResult PointerRaycast(Vector3 position, Vector3 velocity, Vector3 acceleration, int cull, float maxDistance = 1000, IContextAccessor context = null, Func<RaycastHitData, bool> ignoreFunc = null)
    {
        if (acceleration.Equals(Vector3.zero))
        {
            if (velocity.Equals(Vector3.zero))
            {
                // A zero velocity with no acceleration has no direction to cast along, so there is
                // no result.
                return null;
            }
            else
            {
                float initialVelMag = velocity.magnitude;
                var raycastResult = PointerRaycastIterate(new Ray(position, velocity.normalized), 0, position, cull, maxDistance, context, ignoreFunc);
                if (raycastResult != null)
                {
                    // Converts the ray length into the caller's parameter units, so a velocity of
                    // magnitude 2 reports a hit 10 units away as 5.
                    raycastResult.HitDistance /= initialVelMag;
                }
                return raycastResult;
            }
        }
        else
        {
            return RaycastParabola(position, velocity, acceleration, cull, context, ignoreFunc);
        }
    }

    private static PointerRaycastResult RaycastParabola(Vector3 startPoint, Vector3 velocity, Vector3 acceleration, int cull, IContextAccessor context = null, Func<RaycastHitData, bool> ignoreFunc = null)
    {
        int count = 30;
        for (int i = 0; i <= count; i++)
        {
            // Segment boundaries grow geometrically: i=0 gives 0, i=1 gives 0.125, i=2 about 0.28,
            // so early segments are short and the curve is sampled finely near the origin.
            float sectionStart = Mathf.Pow(1.25f, i) * 0.5f - 0.5f;
            float sectionEnd = Mathf.Pow(1.25f, i + 1) * 0.5f - 0.5f;
            // The point at parameter t is start + v*t + a*t*t, with no one-half factor on the
            // acceleration term.
            Vector3 rayStart = startPoint + (velocity * sectionStart) + (acceleration * sectionStart * sectionStart);
            Vector3 rayEnd = startPoint + (velocity * sectionEnd) + (acceleration * sectionEnd * sectionEnd);

            var ray = Velletra.EngineConnector.HelperFunctions.FromTo(rayStart, rayEnd);
            // Skips degenerate segments, since normalizing a near-zero vector gives no usable
            // direction.
            if (ray.magnitude < 0.0001f)
            {
                continue;
            }
            else
            {
                var raycastResult = PointerRaycastIterate(new Ray(rayStart, ray.normalized), 0, rayStart, cull, ray.magnitude, context, ignoreFunc);

                // Segments run in order from the origin outward, so the first segment with a hit
                // is the nearest hit along the curve.
                if (raycastResult != null && raycastResult.ObjectRaycastedTo != null)
                {
                    float hitFraction = raycastResult.HitDistance / ray.magnitude;
                    // Maps the hit fraction within the segment back to a curve parameter by
                    // interpolating in t^2.1 space, so HitDistance here is a parameter value and
                    // not a world distance.
                    float parabolaCoordHit = Mathf.Pow(Velletra.Base.Math.Interp.Lerp(Mathf.Pow(sectionStart, 2.1f), Mathf.Pow(sectionEnd, 2.1f), hitFraction), (1 / 2.1f));
                    raycastResult.HitDistance = parabolaCoordHit;
                    return raycastResult;
                }
            }
        }

        //did not hit any objects
        return null;
    }

    private static PointerRaycastResult PointerRaycastIterate(Ray ray, int sanity, Vector3 originalStartPoint, int cull, float maxDistance, IContextAccessor context, Func<RaycastHitData, bool> ignoreFunc)
    {
        // Bounds the recursion through nested or overlapping cutting volumes to 20 passes; deeper
        // chains report no hit.
        if (sanity >= 20)
        {
            return null;
        }

        var result = GetRaycastedObject(context, ray, maxDistance, cull, ignoreFunc);

        //If the raycast hit something, then lets keep raycasting backward through the cutting volumes until there are no more cutting volumes crossed
        if (result != null && !HelperFunctions.NullOrDestroyed(result.gameObject))
        {
            // A hit inside a cutting box is cut away and not visible, so the ray restarts from
            // where it leaves the box and keeps the same direction.
            if (Velletra.EngineConnector.HelperFunctions.GetComponentInAllParents<ObjectCuttingVolumeStateController>(result.gameObject)?.GetCuttingVolumes()?.Count() > 0)
            {
                foreach (var volume in Velletra.EngineConnector.HelperFunctions.GetComponentInAllParents<ObjectCuttingVolumeStateController>(result.gameObject)?.GetCuttingVolumes() ?? new List<CuttingPlaneComponent>())
                {
                    if (volume.CuttingBox != null && Velletra.EngineConnector.HelperFunctions.PointWithinOBB(result.worldHitPosition, volume.CuttingBox))
                    {
                        var planes = Velletra.EngineConnector.HelperFunctions.GetPlanesFromBox(volume.CuttingBox);

                        //get intersections
                        var interiorIntersection = Velletra.EngineConnector.HelperFunctions.IntersectOBBFromInterior(new Ray(result.worldHitPosition, ray.direction), planes);

                        //do another ray intersection check to bounce through the other side of the volume
                        float remainingDistance = maxDistance - Vector3.Distance(ray.origin, interiorIntersection);
                        if (remainingDistance <= 0)
                        {
                            return null;
                        }
                        return PointerRaycastIterate(new Ray(interiorIntersection, ray.direction), sanity + 1, originalStartPoint, cull, remainingDistance, context, ignoreFunc);
                    }
                }
            }

            // Distance is measured from the first start point, not from the restart point inside a
            // volume, so callers get the full path length.
            return new PointerRaycastResult(Vector3.Distance(originalStartPoint, result.worldHitPosition), result.worldHitPosition, result.worldHitNormal, result.gameObject);
        }

        return null;
    }

    public static RaycastHitData GetRaycastedObject(IContextAccessor context, Ray ray, float maxDistance, int cull, Func<RaycastHitData, bool> ignoreFunc)
    {
        var list = new List<RaycastHitData>();
        // Canvas hits come first in the list, so when distances tie the UI hit is still in front
        // of colliders before the tie-break.
        foreach (var hit in RaycastAllCanvases(ray, maxDistance, cull))
        {
            list.Add(hit);
        }

        foreach (var hit in Physics.RaycastAll(ray, maxDistance, cull).ToList())
        {
            list.Add(new RaycastHitData(hit, ray));
        }

        //filter by checking all parents to see if hit object is under another object with RectMask setting
        list = PurgeMaskedHits(list);

        //filter out raycastIgnore scripts
        list = PurgeSpecialIgnores(list, context);

        //Filter out things on the ignore raycast layer
        list = PurgeIgnoreRaycastHits(list);

        //Filter any transforms that are currently being moved, so you are aiming at the object behind the one currently being transformed
        if (context != null)
        {
            list = PurgePickedUpTransforms(list, context);
        }

        //Filter all hits with custom ignore function function
        if (ignoreFunc is not null)
        {
            list = PurgeIgnoredHits(list, ignoreFunc);
        }

        //filter to list of closest hits
        var closestHits = new List<RaycastHitData>();
        // Starting at maxDistance drops any hit beyond the allowed range.
        float minDist = maxDistance;
        float epsilon = 0.00005f;
        foreach (var hit in list)
        {
            // A hit counts as strictly closer only when it beats the current minimum by more than
            // epsilon; hits within epsilon are treated as the same depth and kept together.
            if (hit.distance < minDist - epsilon)
            {
                closestHits.Clear();
                minDist = hit.distance;
            }

            if (Velletra.Base.Math.Helpers.EqualsEpsilon(hit.distance, minDist, epsilon))
            {
                closestHits.Add(hit);
            }
        }

        //if multiple hits, then compare for UI
        if (closestHits.Count > 1)
        {
            // Only tied hits reach the UI tie-break; a single nearest hit is returned as it is.
            closestHits = new List<RaycastHitData>() { DetermineFirstUIHit(closestHits) };
        }

        if (closestHits.Count() > 0)
        {
            return closestHits.FirstOrDefault();
        }

        return null;
    }

    /// <summary>
    /// Removes hit objects that are not shown due to masking in canvases with UI
    /// </summary>
    private static List<RaycastHitData> PurgeMaskedHits(List<RaycastHitData> hits)
    {
        var newHits = new List<RaycastHitData>();
        foreach (var hit in hits)
        {
            if (CheckIfGraphicHitNotMasked(hit.gameObject, hit.ray))
            {
                newHits.Add(hit);
            }
        }

        return newHits;
    }

    /// <summary>
    /// Removes hit objects that register as an ignore raycast component by the session
    /// </summary>
    private static List<RaycastHitData> PurgeSpecialIgnores(List<RaycastHitData> hits, IContextAccessor context)
    {
        var newHits = new List<RaycastHitData>();
        foreach (var hit in hits)
        {
            // Only an explicit true from the ignore component removes the hit; a missing component
            // or a false result keeps it.
            if (Velletra.EngineConnector.HelperFunctions.GetComponentInAllParents<SpecialRaycastIgnore>(hit.gameObject)?.IgnoresRaycast(context) != true)
            {
                newHits.Add(hit);
            }
        }

        return newHits;
    }

    /// <summary>
    /// Removes hit objects that are on the ignore raycast layer
    /// </summary>
    private static List<RaycastHitData> PurgeIgnoreRaycastHits(List<RaycastHitData> hits)
    {
        var newHits = new List<RaycastHitData>();
        foreach (var hit in hits)
        {
            if (hit.gameObject.layer != Layers.IgnoreRaycast)
            {
                newHits.Add(hit);
            }
        }

        return newHits;
    }

    /// <summary>
    /// Removes hit objects that are currently being transformed by the given _context
    /// </summary>
    private static List<RaycastHitData> PurgePickedUpTransforms(List<RaycastHitData> hits, IContextAccessor context)
    {
        var newHits = new List<RaycastHitData>();

        // Get our current selection container
        var selection = context
            .Get<ControllerDataContainer>()
            .Get<SelectionData>()
            .SelectedObject.Value;

        // Have this all be sweet and agnostic for single or multi!
        foreach (var hit in hits)
        {
            var id = Singletons
                .SessionObjectTracker()
                .FindIdWithGameObject(hit.gameObject);

            // A hit is skipped only when the object has a tracked id and the selection holds that
            // id or the object itself.
            bool doSkip = id != null &&
                          (
                              SelectionHelpers.SelectionContains(selection, id) ||
                              SelectionHelpers.SelectionContains(selection, hit.gameObject)
                          );

            if(!doSkip)
                newHits.Add(hit);
        }

        return newHits;
    }

    /// <summary>
    /// Removes hit objects that are denoted by the custom ignore function
    /// </summary>
    private static List<RaycastHitData> PurgeIgnoredHits(List<RaycastHitData> hits, Func<RaycastHitData, bool> ignoreFunc)
    {
        var newHits = new List<RaycastHitData>();
        foreach (var hit in hits)
        {
            if (!ignoreFunc(hit))
            {
                newHits.Add(hit);
            }
        }

        return newHits;
    }

    /// <summary>
    /// Determines which UI (if any) was hit in the raycast, accounting for sorting layer nuances in different places
    /// </summary>
    private static RaycastHitData DetermineFirstUIHit(List<RaycastHitData> hits)
    {
        // The canvas sort order decides first; sibling order only breaks ties that remain within
        // the same sort order.
        hits = PurgeHitsOnLowerSortedLayer(hits);

        //if still multiple overlaps, then check to see which is highest in hierarchy
        List<HierarchyLevel> levels = new List<HierarchyLevel>();
        foreach (var hit in hits)
        {
            levels.Add(new HierarchyLevel(hit));
        }

        //compare hierarchy levels to see which has the highest sibling index
        int currIndex = 0;
        int maxIndex = 0;

        // Walks root-to-leaf sibling paths one depth at a time and keeps the entries with the
        // largest index, since later siblings draw on top.
        while (levels.Count() > 1)
        {
            maxIndex = 0;
            var newLvls = new List<HierarchyLevel>();
            foreach (var lvl in levels)
            {
                if (lvl.Hierarchy.Count() > currIndex)
                {
                    if (lvl.Hierarchy[currIndex] > maxIndex)
                    {
                        newLvls.Clear();
                        maxIndex = lvl.Hierarchy[currIndex];
                    }
                    if (lvl.Hierarchy[currIndex] == maxIndex)
                    {
                        newLvls.Add(lvl);
                    }
                }
            }
            // Stops once no candidate is deep enough, leaving the tied set as it is; the first one
            // wins.
            if (newLvls.Count() < 1)
            {
                break;
            }
            else
            {
                levels = newLvls;
            }
            currIndex += 1;
        }

        if (levels.Count() == 0)
        {
            return hits.FirstOrDefault();
        }
        else
        {
            return levels[0].Hit;
        }
    }

    /// <summary>
    /// Removes hit objects that are on a lower sorted canvas level than those on a higher level
    /// </summary>
    private static List<RaycastHitData> PurgeHitsOnLowerSortedLayer(List<RaycastHitData> hits)
    {
        var closestHits = new List<RaycastHitData>();
        // Starting at -1 means any hit with a negative sort order is never added; if every hit is
        // negative, the result is empty.
        int minIndex = -1;
        foreach (var hit in hits)
        {
            int hitSortOrder = GetHitSortOrder(hit);
            if (hitSortOrder > minIndex) //keeps only the hits with the highest sort order seen so far
            {
                closestHits.Clear();
                closestHits.Add(hit);
                minIndex = hitSortOrder;
            }
            else if (hitSortOrder == minIndex)
            {
                closestHits.Add(hit);
            }
        }

        return closestHits;
    }

    private static int GetHitSortOrder(RaycastHitData hit)
    {
        var obj = hit.gameObject;
        var canvas = obj?.GetComponentInAllParents<Canvas>();
        if (canvas != null)
        {
            return canvas.sortingOrder;
        }
        // A hit with no parent Canvas is treated as sort order 0.
        return 0;
    }


    public static List<RaycastHitData> RaycastAllCanvases(Ray ray, float maxDistance, LayerMask layerMask)
    {
        var hits = new List<RaycastHitData>();
        foreach (var canvas in VelletraCanvasRegistration.GetRelevantCanvases(ray))
        {
            var hit = GetRaycastedCanvasObject(canvas, ray, maxDistance, layerMask);
            if (hit != null)
            {
                hits.Add(hit);
            }
        }

        return hits;
    }

    private static RaycastHitData GetRaycastedCanvasObject(Canvas canvas, Ray ray, float maxDistance, LayerMask layerMask)
    {
        var canvasGraphics = GraphicRegistry.GetGraphicsForCanvas(canvas);

        Graphic validTarget = null;
        RaycastHitData validHit = null;

        for (int i = 0; i < canvasGraphics.Count; ++i)
        {
            Graphic graphic = canvasGraphics[i];

            // -1 means it hasn't been processed by the canvas, which means it isn't actually drawn
            if (graphic.depth == -1 || !graphic.raycastTarget || graphic.canvasRenderer.cull)
                continue;

            // Only a graphic drawn above the current best can replace it, so the result is the
            // topmost hit graphic and not the nearest one.
            if (validTarget != null && graphic.depth <= validTarget.depth)
                continue;

            // Same layer-mask test that Physics uses, so UI follows the caller's culling mask.
            if ((1 << graphic.gameObject.layer & layerMask) == 0)
                continue;

            if (RayIntersectsRectTransform(graphic.rectTransform, ray, out var worldPosition, out var distance))
            {
                if (distance <= maxDistance && CheckIfGraphicHitNotMasked(graphic.gameObject, ray))
                {
                    validTarget = graphic;
                    // The normal faces against the graphic's forward axis, toward the viewer of a
                    // world-space panel.
                    validHit = new RaycastHitData(validTarget.gameObject, worldPosition, -validTarget.transform.forward, distance, ray);
                }
            }
        }
        return validHit;
    }

    private static bool CheckIfGraphicHitNotMasked(GameObject graphic, Ray ray)
    {
        //Check if there is a hierarchy or rect mask above and hide if so
        foreach (var hierarchyObj in graphic.GetComponentsInAllParents<Transform>())
        {
            // An override-sorting canvas starts a separate sorting root, so masks above it no
            // longer clip this graphic.
            if (hierarchyObj.GetComponent<Canvas>() != null && hierarchyObj.GetComponent<Canvas>().overrideSorting) //make sure its a nested canvas and not just the top level canvas
            {
                break;
            }
            if (hierarchyObj.GetComponent<RectMask2D>() != null)
            {
                // The graphic is hidden when the ray misses the rect of any RectMask2D above it.
                if (!RayIntersectsRectTransform(hierarchyObj.GetComponent<RectMask2D>().GetComponent<RectTransform>(), ray, out var worldPosition, out var distance))
                {
                    return false;
                }
            }
        }
        return true;
    }

    // Tests intersection of a Ray with a RectTransform
    private static bool RayIntersectsRectTransform(RectTransform transform, Ray ray, out Vector3 worldPosition, out float distance)
    {
        // s_Corners is a shared static buffer, so this is not reentrant and must run on one
        // thread.
        transform.GetWorldCorners(s_Corners);
        // Corners run bottom-left, top-left, top-right, bottom-right, so the first three define
        // the rect's plane.
        var plane = new Plane(s_Corners[0], s_Corners[1], s_Corners[2]);
        float enter = 0;

        if (plane.Raycast(ray, out enter))
        {
            Vector3 intersection = ray.GetPoint(enter);

            Vector3 bottomEdge = s_Corners[3] - s_Corners[0];
            Vector3 leftEdge = s_Corners[1] - s_Corners[0];
            float bottomDot = Vector3.Dot(intersection - s_Corners[0], bottomEdge);
            float leftDot = Vector3.Dot(intersection - s_Corners[0], leftEdge);

            // If the intersection is right of the bottom-left corner AND above the bottom-left corner
            if (leftDot >= 0 && bottomDot >= 0)
            {
                Vector3 topEdge = s_Corners[1] - s_Corners[2];
                Vector3 rightEdge = s_Corners[3] - s_Corners[2];
                float topDot = Vector3.Dot(intersection - s_Corners[2], topEdge);
                float rightDot = Vector3.Dot(intersection - s_Corners[2], rightEdge);

                // If the intersection is left of the top-right corner AND below the top-right corner
                // THEN the Hit was within the Transform's Rect
                if (topDot >= 0 && rightDot >= 0)
                {
                    worldPosition = intersection;
                    distance = enter;
                    return true;
                }
            }
        }

        worldPosition = Vector3.zero;
        distance = 0;
        return false;
    }

    private class HierarchyLevel
    {
        public RaycastHitData Hit;
        public List<int> Hierarchy = new List<int>();

        public HierarchyLevel(RaycastHitData hit)
        {
            Hit = hit;
            var current = hit.gameObject.transform;
            while (current != null)
            {
                // Inserting at the front builds the path from root to leaf.
                Hierarchy.Insert(0, current.GetSiblingIndex());
                current = current.parent;
            }
        }
    }
}
