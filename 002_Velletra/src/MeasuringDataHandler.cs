/*
 * Tracks the points of a distance measurement and publishes running totals as observable settings.
 * Callers drive it through AlertMeasuringModeChange to start or stop the renderer, SetActivePoint
 * to move the live point, FinalizePoint to commit points and TryUpdateLastPoint to edit the last
 * one. Each list add or remove, each active-point change and each Path toggle runs
 * RecalculateData. That method sums segment lengths and vectors in world space and also in the
 * local space of the relative object when one is set.
 */
using System.Linq;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;

public class MeasuringDataHandler
{
    /// <summary>
    /// Assigned in the constructor as translations of the private relative object and point list,
    /// so they follow those values as they change.
    /// </summary>
    public IReadonlySetting<string> RelativeObjectString;
    public IReadonlySetting<bool> IsMeasuring;
    public IReadonlySetting<bool> HasRelativeObject;

    public string GetUnitLetters()
    {
        switch (DisplayedUnits.Value)
        {
            case ScaleUnits.Feet:
                return "ft";
            case ScaleUnits.Meters:
                return "m";
            case ScaleUnits.Centimeters:
                return "cm";
            case ScaleUnits.Millimeters:
                return "mm";
            case ScaleUnits.Inches:
                return "in";
            default:
                return "";
        }
    }

    public ISetting<float> CurrentWorldSpaceDistance = new Setting<float>();
    public ISetting<float> CurrentLocalSpaceDistance = new Setting<float>();
    public ISetting<Vector3> CurrentWorldSpaceDistanceCoordinates = new Setting<Vector3>();
    public ISetting<Vector3> CurrentLocalSpaceDistanceCoordinates = new Setting<Vector3>();
    /// <summary>
    /// Takes the user's grid units once, at construction, as its starting value.
    /// </summary>
    public ISetting<ScaleUnits> DisplayedUnits = new Setting<ScaleUnits>(UserSettings.Instance.GridUnits.Value);

    /// <summary>
    /// When true, every finalized point is appended to form a polyline; when false, the measurement
    /// is a single segment of at most two points.
    /// </summary>
    public ISetting<bool> Path = new Setting<bool>(false);

    private readonly ISetting<Transform> relativeObject = new Setting<Transform>();
    private readonly NotifyList<Vector3> currentPoints = new NotifyList<Vector3>();
    private readonly ISetting<Vector3> activePoint = new Setting<Vector3>();

    private readonly MeasuringModeRenderer renderer = new MeasuringModeRenderer();

    private readonly ISetting<bool> measureModeActive = new Setting<bool>(false);

    public MeasuringDataHandler()
    {
        RelativeObjectString
            = relativeObject.Translating(ro =>
                ro != null ? "Relative to " + ro.gameObject.name : "");
        HasRelativeObject
            = relativeObject.Translating(ro =>
                ro != null);

        // True once at least one point has been committed.
        IsMeasuring
            = currentPoints.CountSetting.Translating(c =>
                c > 0);

        currentPoints.ItemAddedEvent += CurrentPointsOnItemAddedEvent;
        currentPoints.ItemRemovedEvent += CurrentPointsOnItemRemovedEvent;

        activePoint.ChangedEvent += ActivePointOnChangedEvent;

        Path.ChangedEvent += PathOnChangedEvent;

        measureModeActive.ChangedEvent += MeasureModeActiveOnChangedEvent;
    }

    public void AlertMeasuringModeChange(bool modeActive)
    {
        measureModeActive.Value = modeActive;

        // Leaving the mode discards committed points so the next session starts empty.
        if (!modeActive)
        {
            currentPoints.Clear();
        }
    }

    public void ClearPoints()
    {
        currentPoints.Clear();
    }

    public void SetActivePoint(Vector3 point)
    {
        activePoint.Value = point;
    }

    public void TryUpdateLastPoint(Vector3 point)
    {
        // Does nothing until a first point has been committed.
        if (currentPoints.Count > 0)
        {
            // Replacing an item is not covered by the added and removed handlers subscribed in the
            // constructor, so the totals are recomputed here directly.
            currentPoints[currentPoints.Count - 1] = point;
            RecalculateData();
        }
    }

    public void FinalizePoint(Vector3 point, Transform relativeOb)
    {
        // The first point of a measurement fixes the object its local-space values are measured
        // against.
        if (currentPoints.Count == 0)
        {
            relativeObject.Value = relativeOb;
        }

        if (Path.Value)
        {
            currentPoints.Add(point);
        }
        else
        {
            // In single-segment mode the stored value is activePoint, not the point argument. A
            // third commit starts over: with points A and B already stored, the list is cleared,
            // the relative object replaced, and the active point becomes the new sole start point.
            if (currentPoints.Count >= 2)
            {
              currentPoints.Clear();
              relativeObject.Value = relativeOb;
              currentPoints.Add(activePoint.Value);
            }
            else
            {
              currentPoints.Add(activePoint.Value);
            }
        }
    }

    private void MeasureModeActiveOnChangedEvent(bool newvalue, bool oldvalue)
    {
        // Passes the renderer the same list and settings this class updates, so the visuals follow
        // the measurement without extra calls.
        if(newvalue)
            renderer.SetupRenderingVisuals(currentPoints, activePoint, relativeObject, CurrentWorldSpaceDistanceCoordinates, Path);
        else
            renderer.ShutdownRenderingVisuals();
    }

    void PathOnChangedEvent(bool newvalue, bool oldvalue)
    {
        RecalculateData();
    }

    private void ActivePointOnChangedEvent(Vector3 newvalue, Vector3 oldvalue)
    {
        RecalculateData();
    }

    private void CurrentPointsOnItemAddedEvent(IReadonlyNotifyList<Vector3> list, Vector3 item, int index)
    {
        RecalculateData();
    }

    private void CurrentPointsOnItemRemovedEvent(IReadonlyNotifyList<Vector3> list, Vector3 item)
    {
        RecalculateData();
    }

    private void RecalculateData()
    {
        float worldSpaceDistance = 0;
        Vector3 worldSpaceCoords = Vector3.zero;
        float localSpaceDistance = 0;
        Vector3 localSpaceCoords = Vector3.zero;

        // Works on a snapshot copy of the point list.
        var points = currentPoints.ToList();

        // Each pass handles the segment from point i-1 to point i; with fewer than two points
        // every total stays zero. Example: (0,0,0), (3,0,0), (3,4,0) gives distance 3+4 = 7 and
        // coordinates (3,4,0).
        for (int i = 1; i < points.Count; i++)
        {
            var worldSpaceCoord = HelperFunctions.FromTo(points[i - 1], points[i]);
            worldSpaceDistance += worldSpaceCoord.magnitude;
            worldSpaceCoords += worldSpaceCoord;
            if (relativeObject.Value != null)
            {
                // Both endpoints are converted into the relative object's local space, so its
                // scale affects the result: under a uniform scale of 2, a 4-unit world segment
                // counts as 2.
                var localSpaceCoord = HelperFunctions.FromTo(relativeObject.Value.InverseTransformPoint(points[i - 1]), relativeObject.Value.InverseTransformPoint(points[i]));
                localSpaceDistance += localSpaceCoord.magnitude;
                localSpaceCoords += localSpaceCoord;
            }
            else
            {
                // Without a relative object the local totals simply mirror the world running
                // totals.
                localSpaceDistance = worldSpaceDistance;
                localSpaceCoords = worldSpaceCoords;
            }
        }

        CurrentLocalSpaceDistance.Value = localSpaceDistance;
        CurrentWorldSpaceDistance.Value = worldSpaceDistance;

        CurrentWorldSpaceDistanceCoordinates.Value = worldSpaceCoords;
        CurrentLocalSpaceDistanceCoordinates.Value = localSpaceCoords;
    }
}
