/*
 * Every IntervalSeconds the trigger reads both selector sets and tests each pair of A and B
 * containers for overlapping world spheres. It then compares the overlapping pairs with the ones
 * from the previous pass. OnActivate creates both resolvers and runs the first Check, and each
 * Check reschedules itself on the scheduler. OnDeactivate cancels the pending pass, shuts the
 * resolvers down and forgets the touching set. The touching set is the only state carried from one
 * pass to the next.
 */
using System.Collections.Generic;
using Jint.Native;
using Velletra.Base.Scheduler;
using Velletra.Comm.Prop;
using Velletra.HoloScript.RoomScriptingSystem;
using Velletra.HoloScript.RoomScriptingSystem.Triggers;
using Velletra.HoloScript.Runtime.Selectors;

namespace Velletra.HoloScript.Impl
{
    /// <summary>
    /// Checks every <see cref="IntervalSeconds"/> which objects of set A touch which objects of set B (by
    /// their geometric shapes) and fires {change: "enter" | "exit", a, b} when a pair starts or stops
    /// touching. Pairs touching at activation count as entering.
    /// </summary>
    public class IntersectionTriggerImpl : BuiltInTrigger
    {
        public const double IntervalSeconds = 0.1;

        private readonly IntersectionTrigger data;
        private readonly ViewSelector vsa;
        private readonly ViewSelector vsb;
        private readonly IGeometricObject geoA;
        private readonly IGeometricObject geoB;
        private readonly PropertySetManager origin;
        /// <summary>
        /// Ordered pairs (a from set A, b from set B) that overlapped on the last pass. A container
        /// in both sets can appear as both (x, y) and (y, x).
        /// </summary>
        private readonly HashSet<(PropertySetManager, PropertySetManager)> touching = new HashSet<(PropertySetManager, PropertySetManager)>();
        private ViewSelectorDynamicResolver resolverA;
        private ViewSelectorDynamicResolver resolverB;
        /// <summary>
        /// Handle of the next scheduled Check, kept so OnDeactivate can cancel it.
        /// </summary>
        private IScheduledHandle pending;

        public IntersectionTriggerImpl(ScriptingSystem sys, IntersectionTrigger data, ViewSelector vsa, IGeometricObject geoA, ViewSelector vsb, IGeometricObject geoB)
            : base(sys)
        {
            this.data = data;
            this.vsa = vsa;
            this.vsb = vsb;
            this.geoA = geoA;
            this.geoB = geoB;
            // Captured at construction. It is null when there is no contextual script, and the
            // resolvers then start from the properties root.
            origin = sys.RuntimeImpl.ContextualContext?.ContextScript.ScriptInitiatorContext.OriginatingPropertyContainer;
        }

        protected override void OnActivate()
        {
            resolverA = new ViewSelectorDynamicResolver(Sys, origin, vsa);
            resolverB = new ViewSelectorDynamicResolver(Sys, origin, vsb);
            Check();
        }

        private void Check()
        {
            // When not initialized, this returns without rescheduling, so the polling loop ends
            // here.
            if (!Initialized)
                return;
            var now = new HashSet<(PropertySetManager, PropertySetManager)>();
            foreach (var a in Snapshot(resolverA))
            {
                // A container whose geometry gives no world sphere is skipped for every pair.
                var sa = geoA.GetWorldSphere(a);
                if (sa == null)
                    continue;
                foreach (var b in Snapshot(resolverB))
                {
                    // A container is never tested against itself, so an object in both sets does
                    // not touch itself.
                    var sb = a == b ? null : geoB.GetWorldSphere(b);
                    if (sb != null && sa.CalcSphereIntersects(sb))
                        now.Add((a, b));
                }
            }
            foreach (var pair in now)
            {
                // HashSet.Add returns true only for pairs not already touching, so a pair that
                // keeps overlapping reports "enter" once.
                if (touching.Add(pair))
                    Report("enter", pair);
            }
            // Pairs absent from this pass report "exit" and are dropped. The state changes even
            // when Report filters the event out: with intersectionType "enter", an exit is
            // forgotten silently and the next overlap reports "enter" again.
            touching.RemoveWhere(pair =>
            {
                if (now.Contains(pair))
                    return false;
                Report("exit", pair);
                return true;
            });
            // Rescheduling happens after all enter and exit reports for this pass.
            pending = Sys.Scheduler.InsertTask(IntervalSeconds, Check, "script intersection");
        }

        private static PropertySetManager[] Snapshot(ViewSelectorDynamicResolver r)
        {
            // Copying the live result to an array keeps the nested loops independent of changes
            // made to it during the pass.
            var list = new List<PropertySetManager>(r.Result);
            return list.ToArray();
        }

        private void Report(string change, (PropertySetManager a, PropertySetManager b) pair)
        {
            // "both" passes every change; any other setting passes only the equal change, so
            // "exit" drops all "enter" events.
            if (data.intersectionType != "both" && data.intersectionType != change)
                return;
            // Ids are turned into strings now, so the lambda given to Fire captures plain strings
            // rather than the containers.
            var a = pair.a.AbsoluteId.ToString();
            var b = pair.b.AbsoluteId.ToString();
            Fire(() =>
            {
                var o = new JsObject(Sys.Engine);
                o.Set("change", change);
                o.Set("a", a);
                o.Set("b", b);
                return o;
            });
        }

        protected override void OnDeactivate()
        {
            pending?.Cancel();
            pending = null;
            resolverA?.Shutdown();
            resolverB?.Shutdown();
            resolverA = resolverB = null;
            // Clearing makes pairs that still overlap at the next activation report "enter" again.
            touching.Clear();
        }
    }
}
