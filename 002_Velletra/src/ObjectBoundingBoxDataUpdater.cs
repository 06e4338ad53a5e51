using Velletra.Base.Core;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;


/// <summary>
/// Keeps the local and world bounds of this hierarchy as observable settings. Recalculation runs on
/// the main thread 0.3 s after a request.
/// </summary>
public class ObjectBoundingBoxDataUpdater : MonoBehaviour, Assets.ObjectControllers.IContentPostLoadSetup
{
    //need object to calculate bounding box,
    //needs to run this BB calculation when loaded or on new pos
    ISetting<Bounds> livelocalbounds = new Setting<Bounds>(new Bounds(Vector3.zero, Vector3.zero)); 
    ISetting<Bounds> liveworldbounds = new Setting<Bounds>(new Bounds(Vector3.zero, Vector3.zero)); 
    public void ContentPostLoadSetup()
    {
        TriggerColliderRecalculations();
    }

    public Bounds LiveLocalBounds => livelocalbounds.Value;
    public Bounds LiveWorldBounds => liveworldbounds.Value;

    public IReadonlySetting<Bounds> LiveLocalBoundsSetting => livelocalbounds;  
    public IReadonlySetting<Bounds> LiveWorldBoundsSetting => liveworldbounds;  

    public void TriggerColliderRecalculations()
    {
        ScheduleColliderRecalc();
    }
    
    private bool refocusQueued;
    private float lastRefocusTime;
    private const float refocusTimeDelay = .3f;
    private void ScheduleColliderRecalc()
    {
        // Requests made while one is queued are dropped. A burst of calls therefore yields one
        // recalculation, 0.3 s after the first call.
        if (refocusQueued) return;
        refocusQueued = true;
        
        Singletons.Scheduler().ExecInMainThreadAfterDelay(refocusTimeDelay, () =>
        {
            // The object may have been destroyed during the delay.
            if (this.NullOrDestroyed()){return;} 
            
            // Shutdown clears this flag, which cancels a pending recalculation.
            if (refocusQueued)
            {
                //the axisaligned box returns data relative to the current transform, we need to be relative to 0, while keeping our not zero size
                var aabb = HelperFunctions.GetRelativeHierarchyBoundsAtLevel(gameObject);

                //was ISetting livelocalbounds is now Bounds live calculated and the live data updated so things linked to it such as collider size is also updated
                Bounds localizedBound = aabb.ToBounds(); 
                // Clamps each axis so the stored size is never negative.
                localizedBound.size = new(Mathf.Max(localizedBound.size.x, 0), Mathf.Max(localizedBound.size.y, 0), Mathf.Max(localizedBound.size.z, 0));
                livelocalbounds.Value = localizedBound; 
                // This is the axis-aligned box around the local box after this transform is
                // applied. For example, a 1×1×1 box rotated 45° about Y spans about 1.414 in X and
                // Z.
                liveworldbounds.Value = new OrientedBox(aabb, transform.localToWorldMatrix.ToMatrix34()).GetBoundingBox().ToBounds(); 
            }
            
            lastRefocusTime = Time.time;
            refocusQueued = false;
        }, "ScheduleColliderRecalc");
    }

    public void Shutdown()
    {
        refocusQueued = false;
    } 
}
