/*
 * Mirrors 3D line entries from a live journal as GameObjects keyed by context path. Setup
 * subscribes, builds or reactivates an object for each active entry, and then updates them all a
 * second time. Removal only deactivates an object, so re-adding the same path reuses it. Shutdown
 * unsubscribes, shuts down the visualizer components and destroys every built object.
 */
using System;
using System.Collections.Generic;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop;
using UnityEngine;

public class Draw3DLineController : ILiveJournalCreationVisualizer
{
    /// <summary>
    /// Entries stay in this dictionary after journal removal; only their active state changes.
    /// </summary>
    public Dictionary<PropertyId, GameObject> built3dAnnos = new Dictionary<PropertyId, GameObject>();
    
    private NotifyDictionary<PropertyId, OpInfo<OpLine3dLive>> line3ds;

    public void Setup(LiveJournalCreationHandler journalOb)
    {
        line3ds = journalOb.GetMultiEntryWatcher<PropertyId, OpLine3dLive>(op => op.ObjectContextPath).ActiveOps;
        line3ds.ItemAddedEvent += Line3DsOnItemAddedEvent;
        line3ds.ItemChangedEvent += Line3DsOnItemChangingEvent;
        line3ds.ItemRemovedEvent += Line3DsOnItemRemovingEvent;
        
        foreach (var line3d in line3ds)
            Line3DsOnItemAddedEvent(line3d.Key, line3d.Value);
        
        foreach (var line3d in line3ds.Values)
            UpdateItem(line3d);
    }
    
    private void Line3DsOnItemRemovingEvent(PropertyId key, OpInfo<OpLine3dLive> item)
    {
        // The dictionary indexer throws if no object was ever built for this path.
        built3dAnnos[item.Op.ObjectContextPath].SetActive(false);
    }
    
    private void Line3DsOnItemChangingEvent(PropertyId key, OpInfo<OpLine3dLive> replacement, OpInfo<OpLine3dLive> prev)
    {
        UpdateItem(replacement);
    }
    
    private void Line3DsOnItemAddedEvent(PropertyId key, OpInfo<OpLine3dLive> item)
    {
        // An object that was deactivated earlier is switched back on and refreshed rather than
        // rebuilt.
        if (built3dAnnos.ContainsKey(item.Op.ObjectContextPath))
        {
            built3dAnnos[item.Op.ObjectContextPath].SetActive(true);
            UpdateItem(item);
        }
        else
        {
            built3dAnnos[item.Op.ObjectContextPath] = Line3dHelper.BuildLine3D(item.GetOpId(), item.Op, null, false);
            UpdateItem(item);
        }
    }

    private void UpdateItem(OpInfo<OpLine3dLive> item)
    {
        // The whole dictionary is handed over, not just the single object for this op.
        Line3dHelper.UpdateLine3D(item.GetOpId(), item.Op, built3dAnnos, false);
    }
    
    public void Shutdown()
    {
        if (line3ds != null)
        {
            line3ds.ItemAddedEvent -= Line3DsOnItemAddedEvent;
            line3ds.ItemChangedEvent -= Line3DsOnItemChangingEvent;
            line3ds.ItemRemovedEvent -= Line3DsOnItemRemovingEvent;
        }

        foreach (var drawn3d in built3dAnnos.Values)
        {
            // Inactive children are included (true), so visualizers on deactivated lines are shut
            // down as well before the object is destroyed.
            foreach (var obj in drawn3d.GetComponentsInChildren<ILiveJournalObjectVisualizer>(true))
                obj.Shutdown();
            
            UnityEngine.Object.Destroy(drawn3d);
        }
    }
}
