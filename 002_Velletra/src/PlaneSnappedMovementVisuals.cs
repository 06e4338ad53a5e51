/*
 * Shows a grid plane and a green snap marker while a grid-snapping movement strategy is in use.
 * SetMovementStrat takes the manipulation point, finalized point, snap flag and plane settings
 * from a SnapPosToGrid or a SnapToLineGrid; for any other strategy these fields are not assigned,
 * and Setup depends on them. Setup then instantiates the visuals, subscribes to each setting and
 * calls each handler once. The handlers move the plane, place the marker, toggle visibility and
 * steer the shader's distance fade. Shutdown unsubscribes, destroys both objects and clears the
 * global overlay-grid flag.
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;

public class PlaneSnappedMovementVisuals : IMovementStrategyVisuals
{
    ISetting<Vector3> manipPoint;
    ISetting<Vector3> finalizedPoint;
    ISetting<bool> usingSnap;
    ISetting<Plane> planeToShow;
    ISetting<Vector3> intersectedPoint;
    GameObject visPlane;
    /// <summary>
    /// Fade-begin values read from the prefab's materials; they are written back when an
    /// intersection point drives the fade.
    /// </summary>
    Material visPlaneMat0; float visPlaneMat0OriginalFadeDist;
    Material visPlaneMat1; float visPlaneMat1OriginalFadeDist;
    GameObject trackedPt;

    private readonly GameObject prefab;

    private IMovementStrategy strat;

    public PlaneSnappedMovementVisuals(GameObject prefab)
    {
        this.prefab = prefab;
    }

    public void SetMovementStrat(IMovementStrategy strat)
    {
        this.strat = strat;

        // For grid snapping, the plane is copied into a fresh setting from its current value, so
        // later changes to the strategy's Plane do not reach these visuals. The line variant
        // shares its planeToShow setting directly.
        if(strat is SnapPosToGrid snapPos)
        {
            manipPoint = snapPos.manipPoint;
            finalizedPoint = snapPos.finalizedPoint;
            usingSnap = snapPos.usingSnap;
            planeToShow = new Setting<Plane>(snapPos.Plane.Value);
            intersectedPoint = snapPos.intersectPoint;
        }
        else if(strat is SnapToLineGrid snapLinear)
        {
            manipPoint = snapLinear.manipPoint;
            finalizedPoint = snapLinear.finalizedPoint;
            usingSnap = snapLinear.usingSnap;
            planeToShow = snapLinear.planeToShow;
            // The line strategy has no intersection point, and Setup uses that to choose the fixed
            // fade setting below.
            intersectedPoint = null;
        }
    }

    public void Setup(TransformData obWorldPos)
    {
        visPlane = GameObject.Instantiate(prefab);
        // These are the first two materials of the first MeshRenderer found, including inactive
        // ones, so the prefab needs at least two. Renderer.materials returns per-renderer
        // instances, so edits here do not change the shared assets.
        visPlaneMat0 = visPlane.GetComponentInChildren<MeshRenderer>(true).materials[0];
        visPlaneMat1 = visPlane.GetComponentInChildren<MeshRenderer>(true).materials[1];
        visPlaneMat0OriginalFadeDist = visPlaneMat0.GetFloat("_DistanceFadeBeginScreenPercent");
        visPlaneMat1OriginalFadeDist = visPlaneMat1.GetFloat("_DistanceFadeBeginScreenPercent");

        trackedPt = GameObject.Instantiate(Singletons.WellKnownAssets().SnapPoint);
        trackedPt.SetLayerRecursive(Layers.OnlyInSpectatorOverlay);
        trackedPt.GetComponent<MeshRenderer>().material.color = Color.green;

        manipPoint.ChangedEvent += ManipPointOnChangedEvent;
        // Each handler is called once right after subscribing so the visuals match the current
        // values; the handlers do not read the old-value argument.
        ManipPointOnChangedEvent(manipPoint.Value, Vector3.zero);

        finalizedPoint.ChangedEvent += FinalizedPointOnChangedEvent;
        FinalizedPointOnChangedEvent(finalizedPoint.Value, Vector3.zero);

        usingSnap.ChangedEvent += UsingSnapOnChangedEvent;
        UsingSnapOnChangedEvent(usingSnap.Value, false);

        planeToShow.ChangedEvent += PlaneToShowOnChangedEvent;
        PlaneToShowOnChangedEvent(planeToShow.Value, new Plane());

        if(intersectedPoint != null)
        {
            intersectedPoint.ChangedEvent += IntersectedPointOnChangedEvent;
            IntersectedPointOnChangedEvent(intersectedPoint.Value, Vector3.zero);
            // With an intersection point, the prefab's fade-begin values are kept and the fade
            // source follows that point; otherwise both materials get a fade-begin of 100.
            visPlaneMat0.SetFloat("_DistanceFadeBeginScreenPercent", visPlaneMat0OriginalFadeDist);
            visPlaneMat1.SetFloat("_DistanceFadeBeginScreenPercent", visPlaneMat1OriginalFadeDist);
        }
        else
        {
            visPlaneMat0.SetFloat("_DistanceFadeBeginScreenPercent", 100);
            visPlaneMat1.SetFloat("_DistanceFadeBeginScreenPercent", 100);
        }
    }

    private void IntersectedPointOnChangedEvent(Vector3 newvalue, Vector3 oldvalue)
    {
        visPlaneMat0.SetVector("_DistanceFadeSourcePoint", newvalue);
        visPlaneMat1.SetVector("_DistanceFadeSourcePoint", newvalue);
    }

    private void PlaneToShowOnChangedEvent(Plane newValue, Plane oldValue)
    {
        // Up is set first so that, in the line case, the plane can then be turned to face along
        // the move ray.
        visPlane.transform.up = newValue.normal;
        if (strat is SnapToLineGrid l)
        {
            visPlane.transform.forward = (strat as SnapToLineGrid).MoveRay.direction;
        }
    }

    private void UsingSnapOnChangedEvent(bool newValue, bool oldValue)
    {
        visPlane.SetActive(newValue);
        trackedPt.SetActive(newValue);

        //inform the big plane renderer/updater whether the grid is being shown
        Singletons.GlobalDataContainer().Get<GridBehaviorData>().OverlayGridBeingShown.Value = newValue;
    }

    private void FinalizedPointOnChangedEvent(Vector3 newValue, Vector3 oldValue)
    {
        trackedPt.transform.position = newValue;
        // The same finalized point feeds the X, Y and Z snap-line parameters of both materials, as
        // well as the marker position.
        visPlaneMat0.SetVector("_SnapLineXPos", newValue);
        visPlaneMat0.SetVector("_SnapLineYPos", newValue);
        visPlaneMat0.SetVector("_SnapLineZPos", newValue);
        visPlaneMat1.SetVector("_SnapLineXPos", newValue);
        visPlaneMat1.SetVector("_SnapLineYPos", newValue);
        visPlaneMat1.SetVector("_SnapLineZPos", newValue);
    }

    private void ManipPointOnChangedEvent(Vector3 newValue, Vector3 oldValue)
    {
        // The plane follows the raw manipulation point, while the marker follows the finalized
        // point.
        visPlane.transform.position = newValue;
    }

    public void Shutdown()
    {
        // Removes exactly the handlers Setup added; intersectedPoint is only touched when it was
        // set.
        manipPoint.ChangedEvent -= ManipPointOnChangedEvent;
        finalizedPoint.ChangedEvent -= FinalizedPointOnChangedEvent;
        usingSnap.ChangedEvent -= UsingSnapOnChangedEvent;
        planeToShow.ChangedEvent -= PlaneToShowOnChangedEvent;
        if(intersectedPoint != null)
        {
            intersectedPoint.ChangedEvent -= IntersectedPointOnChangedEvent;
        }

        GameObject.Destroy(visPlane);
        GameObject.Destroy(trackedPt);

        Singletons.GlobalDataContainer().Get<GridBehaviorData>().OverlayGridBeingShown.Value = false;
    }
}
