/*
 * Sets up flat ambient light and a default reflection probe. It throttles probe re-rendering with
 * a priority heap that one coroutine drains, one probe per 0.1 s. Queue requests run at once, then
 * at most once more per scheduler interval. Environment GI updates are collapsed into one delayed
 * call. It also shows a selection room with a waiting-room skybox while the session state is
 * LoggedIn, LoggedOut or Connecting. Probe and lighting updates are skipped in AR.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Collections;
using Unity.AI.Navigation;
using Velletra.UI.Content;
using Velletra.EngineConnector;

public class EnvironmentController : MonoBehaviour
{
    public List<ReflectionProbeEntry> reflectionProbes = new List<ReflectionProbeEntry>();
    /// <summary>
    /// Keyed by negated priority, so Pop returns the highest priority first. A probe can have
    /// several entries; only the one whose key matches its currentPriority is live.
    /// </summary>
    MinHeap<ReflectionProbeEntry> reflectionRenderQueue = new MinHeap<ReflectionProbeEntry>();
    private bool inAr => Singletons.GlobalDataContainer().Get<ArModeHandler>().InArMode.Value;

    [SerializeField] GameObject selectionRoomObject;
    [SerializeField] Material waitingRoomSkybox;
    public ReflectionProbe StartingReflectionPrefab;
    public ReflectionProbe defaultReflectionProbe;

    NavMeshSurface surface;

    void Start()
    {
        defaultReflectionProbe = Instantiate(StartingReflectionPrefab, transform);
        defaultReflectionProbe.hdr = false;
        reflectionProbes.Add(new ReflectionProbeEntry { probe = defaultReflectionProbe, sourceImportance = 0 });

        RenderSettings.ambientMode = AmbientMode.Flat;

        RenderSettings.reflectionBounces = 2;

        RenderSettings.ambientLight = new Color(0.75f, 0.75f, 0.75f);

        Singletons.GlobalDataContainer().Get<SessionStateData>().SessionState.ChangedEvent += HandleSessionStateChange;

        // The room is created once at start whatever the session state is; later openings and
        // closings go through HandleSessionStateChange.
        Singletons.Scheduler().ExecInMainThread(CreateSelectionRoom, nameof(Start));
    }

    public void AssignSkybox(Material mat)
    {
        RenderSettings.skybox = mat;
        QueueUpdateReflectionProbes();
    }

    Coroutine liveRenderingCoroutine;
    bool envLightDirty;

    public void QueueUpdateReflectionProbes()
    {
        if (inAr) return;

        // Example: a first call runs a queue pass and schedules a check after 1 scheduler unit.
        // Calls before that check only set requeueDirty. The check then runs one more pass and
        // reschedules, or clears requeueTask so the next call runs at once.
        if (requeueTask == null)
        {
            //Need to make sure we delay this just a tad so it doesn't go crazy
            DoQueueReflectionProbes();
            requeueTask = Singletons.Scheduler().BaseScheduler.InsertTask(1, DelayUpdateReflectionProbesCheck, nameof(QueueUpdateReflectionProbes));
        }
        else
            requeueDirty = true;
    }

    bool requeueDirty;
    Velletra.Base.Scheduler.IScheduledHandle requeueTask;

    private void DelayUpdateReflectionProbesCheck()
    {
        if (requeueDirty)
        {
            DoQueueReflectionProbes();
            requeueDirty = false;
            requeueTask = Singletons.Scheduler().BaseScheduler.InsertTask(1, DelayUpdateReflectionProbesCheck, nameof(DelayUpdateReflectionProbesCheck));
        }
        else
            requeueTask = null;
    }

    private void DoQueueReflectionProbes()
    {
        foreach (ReflectionProbeEntry rpe in reflectionProbes)
        {
            // The priority is sqrt(distance) minus Time.time. A probe 16 away at time 10 gets -6.
            // At time 11 it needs a distance above 25 to beat -6 and get a new entry.
            float priority = CalculateReflectionProbePriority(rpe);
            
            //If we have never queued before, queue it now
            if (rpe.currentPriority == null)
            {
                rpe.currentPriority = priority;
                // Negated so the min-heap yields the largest priority first.
                reflectionRenderQueue.Insert(-rpe.currentPriority.Value, rpe);
            }
            else if (priority > rpe.currentPriority.Value)//If the priority we have is greater, add a new queue entry (the old one will be invalidated) and update stored priority 
            {
                rpe.currentPriority = priority;
                reflectionRenderQueue.Insert(-rpe.currentPriority.Value, rpe);
            }
        }

        // Only one draining coroutine runs at a time; new entries join the heap it is already
        // reading.
        if (liveRenderingCoroutine == null)
            liveRenderingCoroutine = StartCoroutine(RerenderReflectionProbes());
    }

    private IEnumerator RerenderReflectionProbes()
    {
        while (reflectionRenderQueue.Count > 0)
        {
            try
            {
                // The key is read before Pop so it can be checked against the entry's current
                // priority. A replacement entry has a higher priority, so it pops before the older
                // copies. Clearing currentPriority after it renders makes those copies fail the
                // match and get skipped.
                double priorityOfEntry = -reflectionRenderQueue.PeekKey();
                var entry = reflectionRenderQueue.Pop();

                //If this is an old entry, ignore it
                if (entry.currentPriority == null || !Velletra.Base.Math.Helpers.Matches(entry.currentPriority.Value, priorityOfEntry))
                {
                    entry.currentPriority = null;
                    continue;
                }

                // Cleared so the next queue pass inserts this probe again.
                entry.currentPriority = null;

                // Probes removed from the list, and inactive ones, are dropped here. Their cleared
                // priority lets a later pass queue them again.
                if (!reflectionProbes.Contains(entry)) continue;
                if (!entry.probe.gameObject.activeInHierarchy) continue;

                entry.probe.RenderProbe();
                entry.probe.IsFinishedRendering(0);
            }
            catch (System.Exception e)
            {
                // A failing probe is logged and the loop moves on to the next entry.
                Debug.Log($"error in reflection probes render {e}");
            }

            yield return new WaitForSeconds(0.1f);
        }

        liveRenderingCoroutine = null;
    }

    private float CalculateReflectionProbePriority(ReflectionProbeEntry rpe)
    {
        return Mathf.Sqrt(Vector3.Distance(Singletons.ActiveCameraTracker().ActiveCamera.Value.transform.position, rpe.probe.transform.position)) - Time.time;
    }

    public void AddReflectionProbe(ReflectionProbe probe, int importance)
    {
        // A probe that is already registered is ignored.
        if (reflectionProbes.Any(p => p.probe == probe))
            return;

        probe.cullingMask = Layers.ReflectionProbeMask;

        ReflectionProbeEntry refEnt = new ReflectionProbeEntry { probe = probe, sourceImportance = importance };
        reflectionProbes.Add(refEnt);

        QueueUpdateReflectionProbes();
    }

    public void RemoveReflectionProbe(ReflectionProbe probe)
    {
        // Entries for this probe left in the heap are skipped by the Contains check at render
        // time.
        reflectionProbes.RemoveAll(e => e.probe == probe);
    }

    public class ReflectionProbeEntry
    {
        public ReflectionProbe probe;
        public int sourceImportance;
        /// <summary>
        /// Null while the probe has no live heap entry.
        /// </summary>
        public float? currentPriority;
    }

    Coroutine envLightingCoroutine;

    public void UpdateEnvironmentLighting()
    {
        if (inAr) return;

        // While an update is waiting, further calls return. A burst within 0.1 s therefore ends in
        // one DynamicGI.UpdateEnvironment.
        if (envLightDirty && envLightingCoroutine != null)
            return;

        envLightingCoroutine = StartCoroutine(UpdateLightingCoroutine());
    }

    private IEnumerator UpdateLightingCoroutine()
    {
        envLightDirty = true;
        yield return new WaitForSeconds(0.1f);
        DynamicGI.UpdateEnvironment();
        envLightDirty = false;
        envLightingCoroutine = null;
    }


    GameObject selectionRoomInst;

    private void HandleSessionStateChange(SessionStateData.State newValue, SessionStateData.State oldValue)
    {
        // Only moves into or out of the open set act; going from Connecting to LoggedIn changes
        // nothing.
        if (SelectionRoomShouldBeOpen(newValue) && !SelectionRoomShouldBeOpen(oldValue))
        {
            CreateSelectionRoom();
        }
        else if (!SelectionRoomShouldBeOpen(newValue) && SelectionRoomShouldBeOpen(oldValue))
        {
            RemoveSelectionRoom();
        }
    }

    private bool SelectionRoomShouldBeOpen(SessionStateData.State state)
    {
        return state == SessionStateData.State.LoggedIn ||
               state == SessionStateData.State.LoggedOut ||
               state == SessionStateData.State.Connecting;
    }

    void CreateSelectionRoom()
    {
        // Only spatial devices without spatial AR get a room.
        if (DeviceInfo.Info.HasSpatialAr || !DeviceInfo.Info.HasSpatial)
            return;

        if (DeviceInfo.Info.HasScreen)
            Velletra.UI.Content.ScreenUi_Dialogs.Dialogs.CloseDialogById("envProgress");

        // Always true here, because the check above already returned when HasSpatial is false.
        if (DeviceInfo.Info.HasSpatial)
        {
            selectionRoomInst = Instantiate(selectionRoomObject);
            selectionRoomInst.transform.SetParent(transform);
        }

        // Assigning the skybox also queues a reflection probe update.
        AssignSkybox(Instantiate(waitingRoomSkybox));

    }

    void RemoveSelectionRoom()
    {
        if (!selectionRoomInst.NullOrDestroyed())
            Destroy(selectionRoomInst);
    }
}
