/*
 * Mirrors a journal object's active line operations as LineRenderer children. Setup subscribes to
 * the watcher's add, change and remove events and replays the operations already present. Each
 * handler then creates, updates or destroys the child for one key, and Shutdown undoes all of it.
 * How each operation is drawn is left to the subclass's Apply.
 */
using System.Collections.Generic;
using UnityEngine;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.LiveJournal;

namespace Velletra.EngineConnector
{
    /// <summary>
    /// Shows the line drawings of its object's journal: one LineRenderer child per active line
    /// operation, kept in step as operations are added, changed and removed.
    /// </summary>
    public abstract class ALineVisualizer<TOp> : MonoBehaviour, ILiveJournalObjectVisualizer where TOp : OpLive
    {
        /// <summary>
        /// One renderer per operation key; an entry may hold a renderer whose object was destroyed
        /// elsewhere, which Unity's null comparison below catches.
        /// </summary>
        readonly Dictionary<string, LineRenderer> lines = new Dictionary<string, LineRenderer>();
        readonly Setting<float> currentCost = new Setting<float>(0f);
        LiveJournalObjectKeyedEntryWatcher<string, TOp> watcher;

        /// <summary>The drawing's weight: the number of line points shown.</summary>
        public IReadonlySetting<float> CurrentCost => currentCost;

        public void Setup(LiveJournalObject journalOb)
        {
            // Shutting down first lets Setup be called again without doubled subscriptions or
            // leftover lines.
            Shutdown();
            if (journalOb == null)
                return;
            watcher = journalOb.GetMultiEntryWatcher<string, TOp>(info => info.Id);
            watcher.ActiveOps.ItemAddedEvent += OnAdded;
            watcher.ActiveOps.ItemChangedEvent += OnChanged;
            watcher.ActiveOps.ItemRemovedEvent += OnRemoved;
            // Replaying the current operations through OnAdded gives a line to those that were
            // active before the handlers were attached.
            foreach (var kv in watcher.ActiveOps)
                OnAdded(kv.Key, kv.Value);
        }

        public void Shutdown()
        {
            if (watcher != null)
            {
                watcher.ActiveOps.ItemAddedEvent -= OnAdded;
                watcher.ActiveOps.ItemChangedEvent -= OnChanged;
                watcher.ActiveOps.ItemRemovedEvent -= OnRemoved;
                watcher.Shutdown();
                watcher = null;
            }
            foreach (var l in lines.Values)
            {
                if (l != null)
                    Destroy(l.gameObject);
            }
            lines.Clear();
            // With every line cleared the cost drops to 0.
            ComputeAndUpdateCost();
        }

        /// <summary>Recounts <see cref="CurrentCost"/> from the lines shown.</summary>
        public void ComputeAndUpdateCost()
        {
            // Adds up the point count of every live line: lines of 5 and 12 points give 17.
            // Adding, changing and removing lines do not call this, so the cost changes only here
            // and in Shutdown.
            float points = 0;
            foreach (var l in lines.Values)
            {
                if (l != null)
                    points += l.positionCount;
            }
            currentCost.Value = points;
        }

        void OnAdded(string key, OpInfo<TOp> info)
        {
            var go = new GameObject("Line " + key);
            go.transform.SetParent(transform, false);
            go.layer = gameObject.layer;
            var lr = go.AddComponent<LineRenderer>();
            // Points in local space follow this object when it moves.
            lr.useWorldSpace = false;
            lines[key] = lr;
            Apply(lr, info.Op);
        }

        void OnChanged(string key, OpInfo<TOp> info, OpInfo<TOp> prev)
        {
            // A missing or destroyed renderer is rebuilt as if the operation were new.
            if (lines.TryGetValue(key, out var lr) && lr != null)
                Apply(lr, info.Op);
            else
                OnAdded(key, info);
        }

        void OnRemoved(string key, OpInfo<TOp> info)
        {
            if (lines.TryGetValue(key, out var lr) && lr != null)
                Destroy(lr.gameObject);
            lines.Remove(key);
        }

        /// <summary>Sets the line's points (in this object's space), colour and width from the operation.</summary>
        protected abstract void Apply(LineRenderer line, TOp op);
    }
}
