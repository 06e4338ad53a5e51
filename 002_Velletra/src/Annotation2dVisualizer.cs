/*
 * Shows and hides 2D annotation objects on an annotation surface according to the board state
 * being displayed. Setup takes the active create-annotation ops from the journal object's watcher
 * and registers the sibling AnnotationSurfaceController with the rendering controller. Shutdown
 * destroys every built object and unregisters the surface. Two dictionaries share PropertyId keys:
 * builtAnnotationsLookup holds the GameObjects, and renderableAnnotationsLookup holds each
 * annotation's board state and time. ShowVisibleDrawings uses that board state to decide
 * visibility and the times of the visible annotations to set their render order.
 */
using System;
using System.Collections.Generic;
using Velletra.Base.Collections;
using Velletra.Base.Math;
using Velletra.Base.ProcessSys;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;
using UnityEngine;
using Quaternion = System.Numerics.Quaternion;
using Vector3 = System.Numerics.Vector3;

public class Annotation2dVisualizer : MonoBehaviour, ILiveJournalObjectVisualizer
{
    public Dictionary<PropertyId, GameObject> builtAnnotationsLookup = new Dictionary<PropertyId, GameObject>();
    
    //To track the time of animated shapes (currently text with bounce, fade, typewrite, char by char visual effects)
    public Dictionary<PropertyId, Pair<BoardStateLive, LiveTime>> renderableAnnotationsLookup =
        new Dictionary<PropertyId, Pair<BoardStateLive, LiveTime>>();

    /// <summary>
    /// Mapping of AnnotationIDs to their NotifyCreate2dAnnotation settings
    /// </summary>
    public NotifyDictionary<PropertyId, OpInfo<OpCreate2dAnnotationLive>> Annotation2ds;

    public void Setup(LiveJournalObject journalOb)
    {
        Annotation2ds = journalOb.GetMultiEntryWatcher<PropertyId, OpCreate2dAnnotationLive>(op => op.ObjectContextPath).ActiveOps;

        var annotationSurface = GetComponent<AnnotationSurfaceController>();
        Singletons.RenderingController().WatchBoard(annotationSurface);
    }

    public void Shutdown()
    {
        foreach(var rendered in builtAnnotationsLookup.Values)
        {
            Destroy(rendered);
        }
        builtAnnotationsLookup.Clear();
        
        var annotationSurface = GetComponent<AnnotationSurfaceController>();
        Singletons.RenderingController().UnwatchBoard(annotationSurface);
    }

    public void HideAllDrawings()
    {
        foreach (var rendered in builtAnnotationsLookup.Values)
        {
            rendered.SetActive(false);
        }
    }

    /// <summary>
    /// Every key in renderableAnnotationsLookup must also be in builtAnnotationsLookup, or the
    /// indexer throws KeyNotFoundException.
    /// </summary>
    public void ShowVisibleDrawings(BoardStateLive surfaceState)
    {
        var orders = ComputeTimeOrders(surfaceState);

        foreach (var rendered in renderableAnnotationsLookup)
        {
            if (VisibleOnBoardState(rendered.Value.A, surfaceState))
            {
                // The object is activated first because the TMP_Text lookup below skips inactive
                // objects, so text under a hidden annotation would not get its order.
                builtAnnotationsLookup[rendered.Key].SetActive(true);

                var gosInside = Singletons.SessionObjectTracker().FindGameObjectWithId(rendered.Key);

                foreach (var mr in gosInside.GetComponentsInChildren<MeshRenderer>(true))
                {
                    // Times that sort higher get higher queue values, so those annotations draw
                    // over the ones before them. Using .material gives each renderer its own
                    // material instance.
                    mr.material.renderQueue = orders[rendered.Value.B];
                }

                foreach (var mr in gosInside.GetComponentsInChildren<TMPro.TMP_Text>())
                {
                    mr.fontMaterial.renderQueue = orders[rendered.Value.B];
                }
            }
            else
            {
                builtAnnotationsLookup[rendered.Key].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Returns true if the specified row is visible on the given board at the specified point in the timeline.
    /// </summary>
    public static bool VisibleOnBoardState(BoardStateLive opBoardState, BoardStateLive surfaceState)
    {
        // Besides an exact match, start states carry forward: an op at FrameStart 3 shows on a
        // surface at FrameStart 5, but not on one at FrameStart 2.
        return opBoardState.Equals(surfaceState) || 
               (opBoardState is BoardStateStart aBS && surfaceState is BoardStateStart sBS && aBS.FrameStart < sBS.FrameStart);
    }

    private Dictionary<LiveTime, int> ComputeTimeOrders(BoardStateLive surfaceState)
    {
        var allVisibleTimes = new List<LiveTime>();

        foreach (var rendered in renderableAnnotationsLookup.Values)
        {
            if (VisibleOnBoardState(rendered.A, surfaceState))
            {
                allVisibleTimes.Add(rendered.B);
            }
        }

        // Sort position becomes the order: visible times t3, t1, t2 map to t1=0, t2=1, t3=2. Equal
        // times share one key, so they all get the last index written.
        allVisibleTimes.Sort();
        var ret = new Dictionary<LiveTime, int>();

        for (var i = 0; i < allVisibleTimes.Count; i++)
        {
            ret[allVisibleTimes[i]] = i;
        }

        return ret;
    }
}
