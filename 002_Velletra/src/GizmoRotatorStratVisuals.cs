/*
 * Shows two copies of a rotator gizmo for a rotate-around-axis drag: one stays at the starting
 * direction and the other turns by the strategy's total rotation. Both hang under a new parent
 * that copies the gizmo object's transform through TransformCopierScript and sits on the
 * spectator-overlay layer. SetMovementStrat must come before Setup, because it projects the hit
 * point and Setup reads the strategy. Shutdown unsubscribes and destroys the parent together with
 * both rotators.
 */
using Assets.Scripts;
using Velletra;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;

public class GizmoRotatorStratVisuals : IMovementStrategyVisuals
{
    public DragRotateAroundAxis strat;

    private GameObject fixedGizmoRotator;
    private GameObject movingGizmoRotator;
    private GameObject gizmoRotationIndicatorParent;
    private GameObject gizmoRotatorPrefab;

    private Vector3 hitPos;
    private GameObject gizmoOb;
    private Vector3 startingRotatorEulers;

    public GizmoRotatorStratVisuals(GameObject gizmoRotatorPrefab, Vector3 hitPos, GameObject gizmoOb)
    {
        this.gizmoRotatorPrefab = gizmoRotatorPrefab;
        this.hitPos = hitPos;
        this.gizmoOb = gizmoOb;
    }

    public void SetMovementStrat(IMovementStrategy strat)
    {
        this.strat = strat as DragRotateAroundAxis;
        // Projects the hit point onto the plane through the axis origin whose normal is the axis,
        // so the look target lies in the plane of rotation.
        hitPos = new Plane(this.strat.RotationAxis.direction, this.strat.RotationAxis.origin)
            .ClosestPointOnPlane(hitPos);
    }
    
    public void Setup(TransformData obWorldPos)
    {
        gizmoRotationIndicatorParent = new GameObject("Gizmo Rotation Indicator");
        gizmoRotationIndicatorParent.AddComponent<TransformCopierScript>();
        gizmoRotationIndicatorParent.GetComponent<TransformCopierScript>().SetupSources(gizmoOb, false, true, true);
        // The parent's rotation is also set once directly, so the rotators are aimed from the
        // right orientation before any copying happens.
        gizmoRotationIndicatorParent.transform.eulerAngles = gizmoOb.transform.eulerAngles;
            
        fixedGizmoRotator =
            GameObject.Instantiate(gizmoRotatorPrefab,
                gizmoRotationIndicatorParent.transform);
        fixedGizmoRotator.transform.LookAt(hitPos);
            
        movingGizmoRotator =
            GameObject.Instantiate(gizmoRotatorPrefab,
                gizmoRotationIndicatorParent.transform);
        movingGizmoRotator.transform.LookAt(hitPos);
        // Stored so every update rebuilds the moving rotator from this start instead of adding up
        // per-event deltas.
        startingRotatorEulers = movingGizmoRotator.transform.eulerAngles;

        gizmoRotationIndicatorParent.SetLayerRecursive(Layers.OnlyInSpectatorOverlay);
     
        strat.TotalRotationChange.ChangedEvent += TotalRotationChangeOnChangedEvent;
        // Applies the current total at once; the handler ignores oldValue, so 0 is harmless.
        TotalRotationChangeOnChangedEvent(strat.TotalRotationChange.Value, 0);
    }

    private void TotalRotationChangeOnChangedEvent(float newValue, float oldValue)
    {
        // Reset, then rotate by the whole total: totals of 30 and then 45 leave the rotator at 45
        // degrees from the start, not 75.
        movingGizmoRotator.transform.eulerAngles = startingRotatorEulers;
        movingGizmoRotator.transform.Rotate(strat.RotationAxis.direction, newValue, Space.World);
    }

    public void Shutdown()
    {
        strat.TotalRotationChange.ChangedEvent -= TotalRotationChangeOnChangedEvent;
        // Destroying the parent also removes both rotator children.
        GameObject.Destroy(gizmoRotationIndicatorParent);
    }
}
