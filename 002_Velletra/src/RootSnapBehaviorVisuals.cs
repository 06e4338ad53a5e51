/*
 * Shows a snap marker for a SnapToOtherObjects strategy. The marker is created when showingVisual
 * turns true, destroyed when it turns false, and moved to visualPos whenever that has a value.
 * Setup subscribes and syncs to the current values; Shutdown unsubscribes and destroys any marker.
 */
using Velletra.Base.Settings;
using UnityEngine;
using Velletra.EngineConnector;

public class RootSnapBehaviorVisuals : IMovementStrategyVisuals
{
    SnapToOtherObjects strat;
    GameObject visual;

    public void SetMovementStrat(IMovementStrategy s)
    {
        // The "as" cast yields null for any strategy other than SnapToOtherObjects, and Setup
        // reads strat without a check.
        strat = s as SnapToOtherObjects;
    }

    public void Setup(TransformData obWorldPos)
    {
        strat.showingVisual.ChangedEvent += ShowingVisualOnChangedEvent;
        strat.visualPos.ChangedEvent += VisualPosOnChangedEvent;
        ShowingVisualOnChangedEvent(strat.showingVisual.Value, false);
        VisualPosOnChangedEvent(strat.visualPos.Value, Vector3.zero);
    }

    private void VisualPosOnChangedEvent(Vector3? newvalue, Vector3? oldvalue)
    {
        if (!visual.NullOrDestroyed() && newvalue != null)
        {
            visual.transform.position = newvalue.Value;
        }
    }

    private void ShowingVisualOnChangedEvent(bool newvalue, bool oldvalue)
    {
        if(newvalue && visual.NullOrDestroyed())
        {
            visual = GameObject.Instantiate(Singletons.WellKnownAssets().SnapPoint);
            // A newly created marker is placed at the current position right away, since position
            // changes made while no marker existed were dropped.
            VisualPosOnChangedEvent(strat.visualPos.Value, Vector3.zero);
        }
        else if(!newvalue && !visual.NullOrDestroyed())
        {
            GameObject.Destroy(visual);
        }
    }

    public void Shutdown()
    {
        strat.showingVisual.ChangedEvent -= ShowingVisualOnChangedEvent;
        strat.visualPos.ChangedEvent -= VisualPosOnChangedEvent;

        ShowingVisualOnChangedEvent(false, false);
    }
}
