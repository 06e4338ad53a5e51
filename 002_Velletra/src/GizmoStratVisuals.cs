/*
 * Turns a gizmo part on for the length of a movement by setting the supplied setting true in Setup
 * and false in Shutdown; the movement strategy is ignored.
 */
using Velletra;
using Velletra.Base.Settings;
using UnityEngine;

public class GizmoStratVisuals : IMovementStrategyVisuals
{
    private ISetting<bool> gizmoPartEnabled;

    public GizmoStratVisuals(ISetting<bool> partEnabled)
    {
        this.gizmoPartEnabled = partEnabled;
    }

    public void SetMovementStrat(IMovementStrategy strat)
    {

    }

    public void Setup(TransformData worldTransform)
    {
        gizmoPartEnabled.Value = true;
    }

    public void Shutdown()
    {
        gizmoPartEnabled.Value = false;
    }
}
