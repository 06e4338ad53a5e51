/*
 * Draws a measurement: markers at the placed points joined by lines, a marker at the point being
 * placed, and three coloured legs showing the x, y and z parts of a world offset.
 * MeasuringModeRenderer keeps one more MeasuringPointRenderer than there are points. It rewrites
 * all of them when the points, active point or path flag change. The legs refresh only when the
 * offset or the reference transform change. ShutdownRenderingVisuals undoes what
 * SetupRenderingVisuals created and subscribed.
 */
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;

/// <summary>Renders xyz visuals for a set of points</summary>
public class MeasuringPointRenderer
{
    public ISetting<Vector3> point1 = new Setting<Vector3>();
    public ISetting<Vector3> point2 = new Setting<Vector3>();

    private GameObject container;
    private GameObject pointOb1;
    private GameObject pointOb2;
    private GameObject pointLine;

    /// <summary>
    /// All three objects live under one container so Shutdown can destroy them together; they start
    /// hidden until a point is set.
    /// </summary>
    public MeasuringPointRenderer()
    {
        this.container = new GameObject("LineContainer");
        this.pointOb1 = GameObject.Instantiate(Singletons.WellKnownAssets().MeasuringPoint, container.transform);
        this.pointOb2 = GameObject.Instantiate(Singletons.WellKnownAssets().MeasuringPoint, container.transform);
        this.pointLine = GameObject.Instantiate(Singletons.WellKnownAssets().MeasuringLine, container.transform);
        
        this.pointOb1.SetActive(false);
        this.pointOb2.SetActive(false);
        this.pointLine.SetActive(false);
        
        point1.ChangedEvent += PosOnChangedEvent;
        point2.ChangedEvent += PosOnChangedEvent;
        
        EstablishPointVisuals();
    }

    private void PosOnChangedEvent(Vector3 newvalue, Vector3 oldvalue)
    {
        EstablishPointVisuals();
    }

    private void EstablishPointVisuals()
    {
        var pt1Val = point1.Value;
        var pt2Val = point2.Value;

        // Vector3.zero counts as unset, so the pair shows once either point is non-zero; objects
        // are only switched on here, so zeroing both points later leaves them visible at the
        // origin.
        var setActive = pt1Val != Vector3.zero || pt2Val != Vector3.zero;

        if(!pointOb1.activeSelf)
            pointOb1.SetActive(setActive);
        if(!pointOb2.activeSelf)
            pointOb2.SetActive(setActive);
        if(!pointLine.activeSelf)
            pointLine.SetActive(setActive);
        
        pointOb1.transform.position = pt1Val;
        pointOb2.transform.position = pt2Val;
        // The line sits at point2, faces point1 and is stretched along local z by the distance
        // between them; equal points give a zero-length line.
        pointLine.transform.position = pt2Val;
        pointLine.transform.LookAt(pt1Val);
        pointLine.transform.localScale = new Vector3(1, 1, pt1Val.FromTo(pt2Val).magnitude);
    }

    public void Shutdown()
    {
        point1.ChangedEvent -= PosOnChangedEvent;
        point2.ChangedEvent -= PosOnChangedEvent;
        GameObject.Destroy(container);
    }
}

public class MeasuringModeRenderer
{
    /// <summary>
    /// Holds currentPoints.Count + 1 renderers: the first marks the first point alone, each later
    /// one joins a point to its predecessor, and the last marks the active point.
    /// </summary>
    private List<MeasuringPointRenderer> renderPoints = new List<MeasuringPointRenderer>();
    private IReadonlyNotifyList<Vector3> currentPoints;
    private IReadonlySetting<Vector3> activePoint;
    private IReadonlySetting<Transform> relativeObject;
    private IReadonlySetting<Vector3> worldXYZ;
    private IReadonlySetting<bool> isPath;

    private GameObject lineParent;
    private Transform xLine;
    private Transform yLine;
    private Transform zLine;

    public void SetupRenderingVisuals(NotifyList<Vector3> pts, 
        IReadonlySetting<Vector3> activePt, 
        IReadonlySetting<Transform> relOb,
        IReadonlySetting<Vector3> worldDist, 
        IReadonlySetting<bool> path)
    {
        currentPoints = pts;
        activePoint = activePt;
        relativeObject = relOb;
        worldXYZ = worldDist;
        isPath = path;

        currentPoints.ItemAddedEvent += EstablishPointValues;
        currentPoints.ItemRemovedEvent += EstablishPointValues;
        currentPoints.ItemChangedEvent += CurrentPointsOnItemChangedEvent;
        
        activePoint.ChangedEvent += EstablishPointValues;

        isPath.ChangedEvent += EstablishPointValues;
        
        worldXYZ.ChangedEvent += DisplayXYZ;
        relativeObject.ChangedEvent += DisplayXYZ;

        lineParent = new GameObject("XYZ Lines Parent");
        
        xLine = GameObject.Instantiate(Singletons.WellKnownAssets().MeasuringLine, lineParent.transform).transform;
        xLine.GetComponentInChildren<MeshRenderer>(true).material.color = Color.red;

        yLine = GameObject.Instantiate(Singletons.WellKnownAssets().MeasuringLine, lineParent.transform).transform;
        yLine.GetComponentInChildren<MeshRenderer>(true).material.color = Color.blue;

        zLine = GameObject.Instantiate(Singletons.WellKnownAssets().MeasuringLine, lineParent.transform).transform;
        zLine.GetComponentInChildren<MeshRenderer>(true).material.color = Color.green;
        
        DisplayXYZ();
        EstablishPointValues();
    }
    
    private void CurrentPointsOnItemChangedEvent(IReadonlyNotifyList<Vector3> list, int index)
    {
        EstablishPointValues();
    }

    /// <summary>
    /// These overloads adapt each subscribed event's delegate shape to the same full refresh.
    /// </summary>
    private void EstablishPointValues(Vector3 newvalue, Vector3 oldvalue)
    {
        EstablishPointValues();
    }

    private void EstablishPointValues(IReadonlyNotifyList<Vector3> list, Vector3 item)
    {
        EstablishPointValues();
    }

    private void EstablishPointValues(IReadonlyNotifyList<Vector3> list, Vector3 item, int index)
    {
        EstablishPointValues();
    }

    private void EstablishPointValues(bool newvalue, bool oldvalue)
    {
        EstablishPointValues();
    }

    /// <summary>
    /// Example with points A, B, C and active point P: the four renderers get A-A, A-B, B-C and
    /// P-P.
    /// </summary>
    private void EstablishPointValues()
    {
        //First, set the correct number of send points necessary
        GetCorrectNumberOfRenderPoints();

        for (int i = 0; i < currentPoints.Count; i++)
        {
            if (i == 0)
            {
                renderPoints[i].point1.Value = currentPoints[i];
                renderPoints[i].point2.Value = currentPoints[i];
            }
            else
            {
                renderPoints[i].point1.Value = currentPoints[i-1];
                renderPoints[i].point2.Value = currentPoints[i];
            }
            
        }
                
        var lastPoint = renderPoints[currentPoints.Count];
        lastPoint.point1.Value = activePoint.Value;
        lastPoint.point2.Value = activePoint.Value;
    }

    /// <summary>
    /// Grows by appending and shrinks by shutting down from the front; order does not matter
    /// because every pair is rewritten afterwards.
    /// </summary>
    private void GetCorrectNumberOfRenderPoints()
    {
        var pointsCount = currentPoints.Count + 1;

        if (pointsCount > renderPoints.Count)
        {
            var missingCount = pointsCount - renderPoints.Count;
            for (int i = 0; i < missingCount; i++)
            {
                renderPoints.Add(new MeasuringPointRenderer());
            }
        }
        else if(pointsCount < renderPoints.Count)
        {
            var extraCount = renderPoints.Count - pointsCount;
            for (int i = 0; i < extraCount; i++)
            {
                renderPoints[0].Shutdown();
                renderPoints.RemoveAt(0);
            }
        }
    }
    
    private void DisplayXYZ(Transform newValue, Transform oldValue)
    {
        DisplayXYZ();
    }

    private void DisplayXYZ(Vector3 newValue, Vector3 oldValue)
    {
        DisplayXYZ();
    }
    
    private void DisplayXYZ()
    {
        // With fewer than two points the legs collapse to zero scale rather than being hidden.
        if (currentPoints.Count <= 1)
        {
            var zero = Vector3.zero;
            xLine.localScale = zero;
            yLine.localScale = zero;
            zLine.localScale = zero;
            
            return;
        }
        
        var pointA = renderPoints.First().point1.Value;
        // Anchored at the first placed point, which EstablishPointValues wrote into the first
        // renderer.
        lineParent.transform.position = pointA;
        
        var translateB = worldXYZ.Value;
        
        // With a reference transform, the parent copies its rotation and world scale and the
        // offset is re-expressed in its local space. Example: world offset (6, 0, 0), unrotated
        // reference of scale 2, gives (3, 0, 0), and the x leg spans 3 × 2 = 6 world units.
        if (relativeObject.Value != null)
        {
            lineParent.transform.eulerAngles = relativeObject.Value.eulerAngles;
            lineParent.transform.localScale = relativeObject.Value.lossyScale;
            
            var newPointA = relativeObject.Value.InverseTransformPoint(pointA);
            var newPointB = relativeObject.Value.InverseTransformPoint(pointA + translateB);
            translateB = (newPointB - newPointA);
        }
        else
        {
            lineParent.transform.eulerAngles = Vector3.zero;
            lineParent.transform.localScale = Vector3.one;
        }
        
        xLine.localPosition = new Vector3(translateB.x , 0, 0);
        // Thickness uses the reciprocal of the parent scale so it stays constant; length is the
        // absolute component.
        xLine.localScale = new Vector3(1/lineParent.transform.localScale.x, 1/lineParent.transform.localScale.y, Mathf.Abs(translateB.x));
        // Legs run corner to corner: x from the first point, y from x's end, z from y's end, each
        // placed at its far end and turned toward the previous corner.
        xLine.LookAt(renderPoints.First().point1.Value);
        
        yLine.localPosition = new Vector3(translateB.x, translateB.y, 0);
        yLine.localScale = new Vector3(1/lineParent.transform.localScale.x, 1/lineParent.transform.localScale.y, Mathf.Abs(translateB.y));
        yLine.LookAt(xLine);
        
        zLine.localPosition = new Vector3(translateB.x, translateB.y, translateB.z);
        zLine.localScale = new Vector3(1/lineParent.transform.localScale.x, 1/lineParent.transform.localScale.y, Mathf.Abs(translateB.z));
        zLine.LookAt(yLine);
    }

    public void ShutdownRenderingVisuals()
    {
        currentPoints.ItemAddedEvent -= EstablishPointValues;
        currentPoints.ItemRemovedEvent -= EstablishPointValues;
        currentPoints.ItemChangedEvent -= CurrentPointsOnItemChangedEvent;
        
        activePoint.ChangedEvent -= EstablishPointValues;

        isPath.ChangedEvent -= EstablishPointValues;
        
        worldXYZ.ChangedEvent -= DisplayXYZ;
        relativeObject.ChangedEvent -= DisplayXYZ;

        foreach (var renderPoint in renderPoints)
        {
            renderPoint.Shutdown();
        }
        renderPoints.Clear();
        
        // Destroying the parent also removes the three legs.
        GameObject.Destroy(lineParent);
    }
}
