using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Assets.Scripts.ObjectsSystem;
using Velletra.Base.Collections;
using Velletra.Base.Core;
using Velletra.Base.Math;
using Velletra.Base.ProcessSys;
using Velletra.Base.ProcessSys.Logger;
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.Comm.Comm.RestApi;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;
using Velletra.UI.Content;
using UnityEngine;
using Object = UnityEngine.Object;

namespace _Level_Of_Detail
{
    public class LODController : MonoBehaviour
    {
        private Dictionary<PropertyId, LoDObjectEntry> lodObjects = new Dictionary<PropertyId, LoDObjectEntry>();
        private Queue<PropertyId> updateQueue = new Queue<PropertyId>();
        
        public enum LoDControllerStatusEnum
        {
            Stopped,
            Processing,
            Steady,
            Stopping
        }

        public class LoDObjectEntry
        {
            public ILoDCapableObjectTypeManager ob;
            public string name;
            
            // Track the variant's we can ask for
            public Dictionary<ObjectAssetIdentifier, LoDCapability> caps;
            public LoDCapability assignedAs;
            // Note: these are based on the relative 'quality' of each asset category, quantified earlier...
            // Note[2]: so the idea is that, e.g., if we're at LoD0, and we are deemed a hog, that 50% cost means we're likely to never hit the "higher" than Lod0
            // ... because that LoD0 cost is way lower than what we think the higher is, e.g. the original (or even 2K/4K).
            public LoDCapability highestTracked;
            public LoDCapability lowestTracked;

            // Utilities
            public bool awaitingInitialLoad = true;

            // Any given frame, what we decided on
            public float lodScore;
            public float lodError;
            public LoDCapability targetLoD;

            public ProcessTask<bool> activeWork;
        }
        
        private Setting<LoDControllerStatusEnum> status = new Setting<LoDControllerStatusEnum>(LoDControllerStatusEnum.Stopped);
        public IReadonlySetting<LoDControllerStatusEnum> Status => status;
        
        private Setting<int> initialObjectLoadsRemaining = new Setting<int>(0);
        public IReadonlySetting<int> InitialObjectLoadsRemaining => initialObjectLoadsRemaining;
        
        private Setting<int> totalObjects = new Setting<int>(0);
        public IReadonlySetting<int> TotalObjectCount => totalObjects;
        
        private bool isActive;
        private bool sentWarning;
        private bool sentBlock;

        private float threshold_QualMult = 1f;
        private float threshold_LoadMult = 1f;
        private float threshold_DeviceMult = 1f;
        
        private float threshold_Base_HighUp = 0.16f;
        private float threshold_Base_HighDown = 0.13f;
        /// <summary>
        /// Both thresholds scale by the same product. Example: Fast (2) with load mult 1 and device
        /// mult 1 gives up = 0.32 and down = 0.26. Higher multipliers mean fewer objects reach
        /// their highest level.
        /// </summary>
        private float threshold_HighUp => threshold_Base_HighUp * threshold_QualMult * threshold_LoadMult * threshold_DeviceMult;
        private float threshold_HighDown => threshold_Base_HighDown * threshold_QualMult * threshold_LoadMult * threshold_DeviceMult;

        private bool devicePrefersLod0;
        private bool preferLoD0;
        
        private IProcessFeedback lodLog;


        public LoDCostCounter ActiveCost => activeCost;
        public LoDCostCounter MaxCost => maxCost;
        public LoDCostCounter MinCost => minCost;
        
        private LoDCostCounter activeCost = new LoDCostCounter();
        private LoDCostCounter maxCost = new LoDCostCounter();
        private LoDCostCounter minCost = new LoDCostCounter();

        private const int MAX_PARALLELISM = 8;
        private const int MAX_UPDATESPERFRAME = 4;
        
        public void Start()
        {
            UserSettings.Instance.GraphicSettingSelection.Bind(UpdateGraphicsModeThreshold);
            
            var di = DeviceInfo.Info;
            
            devicePrefersLod0 = di.LoDSystemForceLoDs;
            
            loadLevel_Block = di.LoDBlockThreshold;
            loadLevel_Warning = di.LoDWarningThreshold;
            threshold_DeviceMult = di.LoDSystemThresholdMultiplier;
        }

        /// <summary>
        /// Performance and Fast set preferLoD0 and Normal and Quality clear it. Every entry's
        /// options are re-chosen only when that flag actually changes, and never while the device
        /// forces LoD0. Threshold multipliers apply to the next scoring pass.
        /// </summary>
        private void UpdateGraphicsModeThreshold(GraphicSettings s)
        {
            switch (s)
            {
                case GraphicSettings.Performance:
                    threshold_QualMult = 4f;
                    if (!devicePrefersLod0 && !preferLoD0)
                    {
                        preferLoD0 = !preferLoD0;

                        foreach (var kvp in lodObjects)
                        {
                            UpdateLoDOptionSelection(kvp.Value);
                        }
                    }
                    break;
                case GraphicSettings.Fast:
                    threshold_QualMult = 2f;
                    if (!devicePrefersLod0 && !preferLoD0)
                    {
                        preferLoD0 = true;

                        foreach (var kvp in lodObjects)
                        {
                            UpdateLoDOptionSelection(kvp.Value);
                        }
                    }
                    break;
                case GraphicSettings.Normal:
                    threshold_QualMult = 1f;
                    if (!devicePrefersLod0 && preferLoD0)
                    {
                        preferLoD0 = false;

                        foreach (var kvp in lodObjects)
                        {
                            UpdateLoDOptionSelection(kvp.Value);
                        }
                    }
                    break;
                case GraphicSettings.Quality:
                default:
                    threshold_QualMult = 0.5f;
                    if (!devicePrefersLod0 && preferLoD0)
                    {
                        preferLoD0 = false;

                        foreach (var kvp in lodObjects)
                        {
                            UpdateLoDOptionSelection(kvp.Value);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Duplicate ids are ignored and do not change any counters. The complexity check runs
        /// after UpdateLoDOptionSelection has presented this object to maxCost, so the new object's
        /// maximum cost is included. threshold_LoadMult is recomputed only here, not on Unregister.
        /// </summary>
        public void Register(PropertyId id, ILoDCapableObjectTypeManager lod, string name)
        {
            if (lodObjects.ContainsKey(id))
            {
                return;
            }
            lodLog = lodLog ?? LoggerTask.LogTask("LoD Events");
            lodLog.Messages.Info($"LoD object registered: {id}/{name}");
            
            totalObjects.Value += 1;
            
            // It always starts out queued for initial load, but we allow for it to be defunct destroyed etc.
            initialObjectLoadsRemaining.Value += 1;

            var entry = new LoDObjectEntry {name = name, ob = lod, assignedAs = null, caps = lod.QueryLoDCapabilities()};
            UpdateLoDOptionSelection(entry);
            
            
            // Default differs per-device, based on testing, but here's the gist:
            //      HMD: each vertex adds 4 bytes x 8 senses = 32 bytes per vertex, and we can realistically fit ~6M vertices in memory of a scene.
            //      That's about 200MB for verts alone, but then we get textures as well, and nobody can guarantee that our texture dedup system for larger models is up to par.
            //      I suggest at 2GB we start degrading, and at 4GB of "LoDBytes" we start blocking new content.
            //      Only about 3.4GB practical is open to Material Preview Extended, and about 8GB is the risky (but rarely seen) max for most HMD Android.
            //      2GB and 4GB are reasonable, if we're aggressive on degradation.
            //      We need to _also_ account for the fact that the average asset, the largest category, is likely shrinking- right now, 2K textures.

            if (maxCost.TotalCost.Value > loadLevel_Block)
            {
                if (!sentBlock)
                {
                    Singletons.GetOneContextForEachDisplaySpace().ForEach(c =>
                    {
                        DialogHelper.Create.OkMessage(c, "lod", "Space Complexity Warning",
                            $"Warning! This space has become very complex (>{PrettyString.ToPrettySize(loadLevel_Block)}). Detail will be reduced to try and keep your experience smooth. Consider reducing the count or size of objects within the space to keep things running well!\n", 0);
                    });
                    sentBlock = true;
                }
                threshold_LoadMult = 4;
            }
            else if (maxCost.TotalCost.Value > loadLevel_Warning)
            {
                if (!sentWarning)
                {
                    Singletons.GetOneContextForEachDisplaySpace().ForEach(c =>
                    {
                        DialogHelper.Create.OkMessage(c, "lod", "Space Complexity Warning",
                            $"Warning! This space has become somewhat complex (>{PrettyString.ToPrettySize(loadLevel_Warning)}). Detail will be reduced to try and keep your experience smooth.", 0);
                    });
                    sentWarning = true;
                }
                // Dropping back below the block level re-arms the block dialog, so it can show
                // again if the space grows past the block level a second time.
                sentBlock = false;

                // Between the warning and block levels the multiplier scales linearly from 2 to 4.
                // Example: warning 2e9, block 4e9 and a total of 3e9 give 3.
                threshold_LoadMult = Interp.Lerp(2, 4, (float)(maxCost.TotalCost.Value - loadLevel_Warning) / (float)(loadLevel_Block - loadLevel_Warning));
            }
            else
            {
                sentBlock = false;
                sentWarning = false;
                if (maxCost.TotalCost.Value < loadLevel_Warning/2)
                {
                    // Minimum LoD Mult
                    threshold_LoadMult = 1;
                }
                else
                {
                    // Something between 1 and warning (just decreasing detail a bit)
                    threshold_LoadMult = Interp.Lerp(1, 2, (float)(maxCost.TotalCost.Value - loadLevel_Warning/2) / (loadLevel_Warning/2f));
                }
            }
            
            
            // The entry joins the round-robin queue and waits for a scoring pass. Until it loads,
            // awaitingInitialLoad keeps it counted in initialObjectLoadsRemaining.
            lodObjects.Add(id, entry);
            updateQueue.Enqueue(id);
        }

        // Device dependent- 2GB on HMD will NOT fly, couldn't get 2GB out of viture on single frame somehow
        private long loadLevel_Warning = 2000_000_000;
        // 4GB forced a crash on the Index within 30 seconds.
        private long loadLevel_Block = 4000_000_000;

        /// <summary>
        /// The old choices are removed from maxCost and minCost before choosing again and re-added
        /// afterwards, so each entry counts exactly once in each counter. Skipping either half
        /// would drift the totals that drive warnings and threshold_LoadMult.
        /// </summary>
        private void UpdateLoDOptionSelection(LoDObjectEntry e)
        {
            if (e.highestTracked != null)
            {
                maxCost.Unpresent(e.highestTracked);
            }
            if (e.lowestTracked != null)
            {
                minCost.Unpresent(e.lowestTracked);
            }
            
            e.highestTracked = null;
            e.lowestTracked = null;
            
            // Mobile has finicky UI issues about loading models at 2x original scale,
            //      so we're temporarily pulling them back to our old 1x scales.

            // If the device, or the device+user preference, preference LoDs, then put the category to use LOD1 for best evaluated
            var lod0Chosen = false;
            // With LoD0 preferred, the span is LoD0 to LoD1, or LoD0 alone if LoD1 is missing.
            // Without SimpleLoD0 it falls through to the BaseQuality search below.
            if (preferLoD0 || devicePrefersLod0)
            {
                if (e.caps.TryGetValue(ObjectAssetIdentifier.SimpleLoD0, out var lod0x))
                {
                    e.highestTracked = lod0x;
                    
                    if (e.caps.TryGetValue(ObjectAssetIdentifier.SimpleLoD1, out var lod1))
                    {
                        e.lowestTracked = lod1;
                    }
                    else
                    {
                        e.lowestTracked = e.highestTracked;
                    }
                    lod0Chosen = true;
                }
            }
            
            // Set up the highest with the prioritized order ... (if it has 4K, use 4K as highest, etc.)
            if (!lod0Chosen && FindCanonical(e.caps, out var original))
            {
                e.highestTracked = original;
                
                // Set lowest when we have it...
                if (e.caps.TryGetValue(ObjectAssetIdentifier.SimpleLoD1, out var lod1))
                {
                    e.lowestTracked = lod1;
                }
                else if (e.caps.TryGetValue(ObjectAssetIdentifier.SimpleLoD0, out var lod0))
                {
                    e.lowestTracked = lod0;
                }
                else
                {
                    e.lowestTracked = e.highestTracked;
                }
            }
            
            // On phones the highest level is collapsed to the lowest, so scoring can never raise
            // detail there.
            if (DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.PhoneiOS || DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.PhoneAndroid)
            {
                // Force _LITERALLY EVERYTHING_ to half res if we're on the phone.
                
                // The old stretched packing seems to be way less problematic on mobile, than the old original-scale on mobile
                //     and the old original-scaled is the default for all platforms we don't match the phone.
                e.highestTracked = e.lowestTracked;
                Debug.Log($"UpdateLoDOptionSelection: {preferLoD0} : {devicePrefersLod0} : {e.highestTracked?.AssetCategory} : {e.lowestTracked?.AssetCategory}");
            }

            if (e.highestTracked != null)
            {
                maxCost.Present(e.highestTracked);
            }
            if (e.lowestTracked != null)
            {
                minCost.Present(e.lowestTracked);
            }
        }

        /// <summary>
        /// Returns the first BaseQuality entry in dictionary enumeration order; the order is not
        /// defined when there are several.
        /// </summary>
        private bool FindCanonical(Dictionary<ObjectAssetIdentifier, LoDCapability> caps, out LoDCapability asset)
        {
            foreach (var c in caps)
            {
                if (c.Key.assetCategory == ObjectAssetCategoryEnum.BaseQuality)
                {
                    asset = c.Value;
                    return true;
                }
            }
            asset = null;
            return false;
        }
        
        /// <summary>
        /// This undoes Register in reverse: initial-load count, total, cost counters, then any
        /// running load. The id is removed from ActiveLoads here, so Update does not see a finished
        /// task for a removed entry.
        /// </summary>
        public void Unregister(PropertyId id)
        {
            if (!lodObjects.TryGetValue(id, out var lodObjectEntry)) return;
            
            lodLog?.Messages?.Info($"LoD object UNregistered: {id}");

            if (lodObjectEntry.awaitingInitialLoad)
            {
                initialObjectLoadsRemaining.Value -= 1;
                lodObjectEntry.awaitingInitialLoad = false;
            }
            
            totalObjects.Value -= 1;

            // Passing along some attributes
            if (lodObjectEntry.highestTracked != null)
            {
                maxCost.Unpresent(lodObjectEntry.highestTracked);
            }

            if (lodObjectEntry.lowestTracked != null)
            {
                minCost.Unpresent(lodObjectEntry.lowestTracked);
            }
            
            lodObjectEntry.highestTracked = null;
            lodObjectEntry.lowestTracked = null;

            if (lodObjectEntry.assignedAs != null)
            {
                activeCost.Unpresent(lodObjectEntry.assignedAs);
            }

            if (lodObjectEntry.activeWork != null)
            {
                lodObjectEntry.activeWork.Cancel();
                ActiveLoads.Remove(id);
                lodObjectEntry.activeWork = null;
            }

            lodObjects.Remove(id);
        }

        public void ResumeLoads()
        {
            lodLog?.Messages?.Info("LoD Resume");
            isActive = true;
            updateAllNextFrame = true;
            lodLog?.Messages?.Info($"On resume, minLoad={minCost.TotalCost.Value}, maxLoad={maxCost.TotalCost.Value}, active={activeCost.TotalCost.Value}");
        }

        public void SuspendLoads()
        {
            lodLog?.Messages?.Info("LoD Suspend");
            isActive = false;
        }

        List<PropertyId> ActiveLoads = new List<PropertyId>();

        private bool updateAllNextFrame;
        
        private List<UnityEngine.Camera> activeCameras = new List<UnityEngine.Camera>();
        /// <summary>
        /// Finished tasks are reaped first, so parallel slots free up before the active and
        /// parallelism checks. When full, the method returns before rescoring, so the queue is not
        /// advanced while eight loads are running.
        /// </summary>
        public void Update()
        {
            if (lodObjects.Count <= 0)
                return;
            
            // Track any finished load requests in the outbound queue
            for (int i = 0; i < ActiveLoads.Count;)
            {
                var id = ActiveLoads[i];
                
                // Don't forget to cull objects that have been removed...
                if (!lodObjects.TryGetValue(id, out var lodObjectEntry))
                {
                    // Removing at i shifts the next item into slot i, which is why i is not
                    // incremented.
                    ActiveLoads.RemoveAt(i);
                    
                    // Do not increment i!
                    continue;
                }
                
                // Process still running
                if (lodObjectEntry.activeWork.ProcessState.Value == ProcessTaskState.Running)
                {
                    i++;
                    continue;
                }
                lodLog?.Messages?.Info($"LoD Task for {id}/{lodObjectEntry.name} complete.");

                if (lodObjectEntry.awaitingInitialLoad)
                {
                    lodObjectEntry.awaitingInitialLoad = false;
                    initialObjectLoadsRemaining.Value -= 1;
                }
                
                lodObjectEntry.activeWork = null;
                ActiveLoads.RemoveAt(i);

                // Do not increment i!
            }
            if (!isActive)
            {
                // While suspended, running loads are allowed to finish; the status reads Stopped
                // only once none remain.
                if (ActiveLoads.Count == 0)
                    status.Value = LoDControllerStatusEnum.Stopped;
                return;
            }

            if (ActiveLoads.Count >= MAX_PARALLELISM)
            {
                return;
            }
            
            
            if (updateAllNextFrame)
            {
                lodLog?.Messages?.Info($"Updating full queue ({updateQueue.Count} loddable objects).");
                // After resume every queued object is rescored once, so the first pick sees fresh
                // scores for all objects. Otherwise only four are rescored per frame.
                RunUpdateQueue(updateQueue.Count);
                updateAllNextFrame = false;
            }
            else
            {
                RunUpdateQueue(MAX_UPDATESPERFRAME);
            }
            // There are spots available to do work
            if (MAX_PARALLELISM > ActiveLoads.Count)
            {
                // LODObjects should be sorted at the start of this frame now...
                var toIssue = lodObjects.FindBest(e => e.Value.lodError);

                if (toIssue.Value.lodError > MIN_ERRORTOREISSUE)
                {
                    lodLog?.Messages?.Info($"  Queuing up object {toIssue.Key}/{toIssue.Value.name} with lodScore={toIssue.Value.lodScore}, lodError={toIssue.Value.lodError}, to lod={toIssue.Value.targetLoD.AssetCategory}.");

                    if (toIssue.Value.assignedAs != null)
                    {
                        // activeCost is switched to the target before the load completes, so it
                        // reflects requested levels, not loaded ones.
                        activeCost.Unpresent(toIssue.Value.assignedAs);
                    }
                    
                    activeCost.Present(toIssue.Value.targetLoD);
                    
                    var assetRemoving = toIssue.Value.targetLoD;
                    
                    // Clearing the error and target stops this entry being chosen again before its
                    // task registers as running.
                    toIssue.Value.lodError = -1;
                    toIssue.Value.targetLoD = null;

                    toIssue.Value.assignedAs = assetRemoving;

                    var loadTask = new ProcessTask<bool>($"Load {toIssue.Key}/{toIssue.Value.name} at {toIssue.Value.assignedAs.AssetCategory}");
                    loadTask.Setup(
                        pf =>
                        {
                            // Only first loads report progress to room loading tracking.
                            if (toIssue.Value.awaitingInitialLoad)
                            {
                                Singletons.GlobalDataContainer().Get<RoomLoadingData>().TrackLoad($"{toIssue.Key}", pf.Progress);
                            }

                            return toIssue.Value.ob.SwitchToAndLoad(toIssue.Value.assignedAs, pf); 
                        },
                        new ProgressStep("SwitchToAndLoad", "Load Object"));

                    toIssue.Value.activeWork = loadTask;

                    Singletons.Scheduler().ExecInMainThreadTask(() => loadTask.Execute(), "Update");
                    ActiveLoads.Add(toIssue.Key);
                    lodLog?.Messages?.Info($"After issuing, minLoad={minCost.TotalCost.Value}, maxLoad={maxCost.TotalCost.Value}, active={activeCost.TotalCost.Value}");
                }
            }

            if (ActiveLoads.Count == 0)
            {
                if (status.Value != LoDControllerStatusEnum.Steady)
                {
                    lodLog?.Messages?.Info("Active Loads empty. Moving to Steady Status");
                }
                status.Value = LoDControllerStatusEnum.Steady;
            }
            else
            {
                status.Value = LoDControllerStatusEnum.Processing;
            }
        }

        private void RunUpdateQueue(int ct)
        {
            // Start by re-fetching details on the cameras...
            activeCameras.Clear();
            
            if (Singletons.DeviceInitManager().Device.Spectator != null)
            {
                activeCameras.Add(Singletons.DeviceInitManager().Device.Spectator.CurrentCamera);
            }

            if (Singletons.DeviceInitManager().Device.CameraRigAccessor != null)
            {
                activeCameras.AddRange(Singletons.DeviceInitManager().Device.CameraRigAccessor.GetAllCameras());
            }
            
            var streaming = Singletons.ApplicationStreamService().CurrentApplicationStream.Value?.StreamingFromCamera;

            if (streaming != null)
            {
                activeCameras.Add(streaming);
            }
            
            
            // The queue is round-robin. Each scored id goes back to the tail. Ids no longer
            // registered are dropped by not being re-enqueued.
            var min = Math.Min(ct, updateQueue.Count);
            for (var i = 0; i < min; i++)
            {
                var id = updateQueue.Dequeue();
                // Make sure we turn 'em over repeatedly...
                if (lodObjects.TryGetValue(id, out var lodObjectEntry))
                {
                    UpdateLodEntry(lodObjectEntry);
                    updateQueue.Enqueue(id);
                }
            }
        }

        private const float MIN_ERRORTOREISSUE = 0.1f;

        /// <summary>
        /// lodError is the priority Update uses to pick one entry to load. -1 means nothing to do.
        /// Scores between threshold_HighDown and threshold_HighUp leave it at -1. This gap is the
        /// hysteresis that stops an object flipping between levels every frame.
        /// </summary>
        private void UpdateLodEntry(LoDObjectEntry e)
        {
            // Update score
            var score = CalculateLodScoreFor(e);
            e.lodScore = score;

            e.lodError = -1;
            
            // Entries with a load in flight are rescored but never retargeted; their error stays
            // -1 so they are not picked again.
            if (e.activeWork != null) return;

            // If it's not even visible, always push down to lowest detail...
            if (score <= 0)
            {
                // An error of 0 is below MIN_ERRORTOREISSUE, so invisible objects are not actually
                // issued a load here; the null target only records that nothing is wanted.
                e.lodError = 0;
                e.targetLoD = null;
                return;
            }

            // Any lower, and the capability would be null
            if (e.assignedAs == null)
            {
                if (e.lodScore > threshold_HighUp)
                {
                    e.targetLoD = e.highestTracked;
                }
                else
                {
                    e.targetLoD = e.lowestTracked;
                }
                // Objects never loaded get 2 + score. Scores sit near 0..1 plus bias, so first
                // loads outrank any quality switch of an already loaded object.
                e.lodError = 2 + e.lodScore;
            }
            // And if we're actually lower than (or at) ORIGINAL, which is the min of this in most cases ...
            else if (e.lodScore < threshold_HighDown)
            {
                e.targetLoD = e.lowestTracked;
                if (e.assignedAs != e.targetLoD)
                {
                    // The error is the distance past the threshold, so objects whose score sits
                    // furthest from the threshold are switched first.
                    e.lodError = threshold_HighDown - e.lodScore;
                }
            }
            // Not lower... but higher...
            else if (e.lodScore > threshold_HighUp)
            {
                e.targetLoD = e.highestTracked;
                if (e.assignedAs != e.targetLoD)
                {
                    e.lodError = e.lodScore - threshold_HighUp;
                }
            }
        }

        /// <summary>
        /// The final score is the best camera score, times visibility (0 if never visible, 0.5 if
        /// visible once but not now, 1 if visible now), plus lodBias. Any exception returns 0,
        /// which sends the entry down the "not visible" path in UpdateLodEntry. That includes Max
        /// over an empty camera list, which throws in LINQ.
        /// </summary>
        private float CalculateLodScoreFor(LoDObjectEntry e)
        {
            LoDDecisionMakingInfo inf;
            try
            {
                inf = e.ob.QueryLoDDecisionInfo();
                var assetScore = (inf.everBeenVisible ? 1 : 0) * (inf.visible ? 1 : 0.5f);
                
                return activeCameras.Max(cam => CalculateCameraScore(cam, e, inf)) * assetScore + inf.lodBias;
            }
            catch
            {
                // Scores one camera from 0 to 1. Inside the bounding radius the score is always 1.
                // Beyond it the score decays exponentially in units of radius and is scaled by
                // facing. Example: radius 2 and distance 12 give exp(-(12-2)*0.1/2) = exp(-0.5) ≈
                // 0.61. That is then multiplied by 1.0 dead ahead, 0.7 side-on or 0.4 directly
                // behind.
                return 0;
            }
        }

        private float CalculateCameraScore(Camera cam, LoDObjectEntry e, LoDDecisionMakingInfo inf)
        {
            var position = inf.currentBounds.position;
            // Radius is floored at 1 so that tiny or zero-radius bounds cannot make the decay
            // divide by near zero and collapse to 0 a few units away.
            var radius = MathF.Max(1, inf.currentBounds.radius);
            
            var directionFromCamera = (position - cam.transform.position);
            var distance = directionFromCamera.magnitude;
			
            if (distance < radius) return 1f;

            // Distance (inside radius) = 0, decay = exp(0)
            var distanceScore = MathF.Exp(-(distance - radius)*MIN_ERRORTOREISSUE/radius);
            
            // The dot product of unit vectors lies in -1..1, so facingBonus lies in 0.4..1.0.
            // Objects behind a camera are damped rather than zeroed.
            var facingBonus = 0.7f + 0.3f * Vector3.Dot(directionFromCamera/distance, cam.transform.forward);
            
            return distanceScore * facingBonus;
        }



        public string DescribeCurrentState()
        {
            // Cost totals are multiplied by 8 before formatting. Level counts only include objects
            // with an assigned level, so objects still awaiting their first load appear in none of
            // them.
            var desc = $"LoD Controller Status: {status.Value}\nTotal Active Objects: {lodObjects.Count}\nMinimum Estimated Cost: {PrettyString.ToPrettySize(minCost.TotalCost.Value * 8)}\nCurrent Estimated Cost: {PrettyString.ToPrettySize(activeCost.TotalCost.Value * 8)}\nMaximum Estimated Cost: {PrettyString.ToPrettySize(maxCost.TotalCost.Value * 8)}\nObjects at full res: {lodObjects.Count(o => o.Value.assignedAs?.AssetCategory?.assetCategory == ObjectAssetCategoryEnum.BaseQuality)}\nObjects at LoD 0 (half res): {lodObjects.Count(o => o.Value.assignedAs?.AssetCategory?.assetCategory == ObjectAssetCategoryEnum.SimpleLoD && o.Value.assignedAs?.AssetCategory?.assetCategoryParameter == "0")}\nObjects at LoD 1 (quarter res): {lodObjects.Count(o => o.Value.assignedAs?.AssetCategory?.assetCategory == ObjectAssetCategoryEnum.SimpleLoD && o.Value.assignedAs?.AssetCategory?.assetCategoryParameter == "1")}\nLoads in progress: {ActiveLoads.Count}";

            if (DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.PhoneAndroid || DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.PhoneiOS)
            {
                if (AppInfo.DevOrStageBuild)
                {
                    var s = "";
                    Dictionary<string, string> cats = new Dictionary<string, string>();

                    foreach (var lodObject in lodObjects.Keys)
                    {
                        var objectc = lodObjects[lodObject].assignedAs?.AssetCategory?.ToString() ?? "";
                        if (cats.ContainsKey(objectc))
                        {
                            cats[objectc] += lodObjects[lodObject].name;
                        }
                        else
                        {
                            cats.Add(objectc, lodObjects[lodObject].name);
                        }

                        
                    }

                    foreach (var k in cats.Keys)
                    {
                        s += " CHECK: " + k + " :: " + cats[k];
                    }

                    desc += s;
                }
            }

            return desc;
        }
    }
}
