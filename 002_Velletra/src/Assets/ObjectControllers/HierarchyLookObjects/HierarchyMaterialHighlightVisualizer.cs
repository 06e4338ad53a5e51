/*
 * Mirrors a journal object's visible highlight operation onto the HierarchyHighlightController of
 * the same GameObject. Setup subscribes to the watched value and applies its current state at
 * once. Each later change adds or removes one highlight under the key "journal", and Shutdown
 * unsubscribes.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LiveApi;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.LiveJournal;
using Velletra.SystemProxy;
using UnityEngine;

namespace Assets.ObjectControllers.HierarchyLookObjects
{
    public class HierarchyMaterialHighlightVisualizer : MonoBehaviour, ILiveJournalObjectVisualizer
    {
        private IReadonlySetting<OpInfo<OpSetPartHighlightLive>> setHighlight;

        public void Setup(LiveJournalObject journalOb)
        {
            setHighlight = journalOb.GetSingleEntryWatcher<OpSetPartHighlightLive>().VisibleOperation;

            setHighlight.ChangedEvent += SetHighlightOnChangedEvent;

            // Passing null as the old value applies an already set highlight right away. If no
            // operation is visible yet, the both-null check turns this call into a no-op.
            SetHighlightOnChangedEvent(setHighlight.Value, null);
        }

        private void SetHighlightOnChangedEvent(OpInfo<OpSetPartHighlightLive> newValue, OpInfo<OpSetPartHighlightLive> oldValue)
        {
            if (newValue == null && oldValue == null)
                return;

            var highlightController = gameObject.GetComponent<HierarchyHighlightController>();

            // Only an operation with Set true adds a highlight. A cleared value or one with Set
            // false removes the same "journal" entry, so this class manages a single slot.
            if (newValue != null && newValue.Op != null && newValue.Op.Set)
            {
                highlightController.AddHighlight("journal", newValue.Op.HighlightData);
            }
            else
            {
                highlightController.RemoveHighlight("journal");
            }
        }

        public void Shutdown()
        {
            // Guards against Shutdown running before Setup.
            if (setHighlight != null)
            {
                setHighlight.ChangedEvent -= SetHighlightOnChangedEvent;
            }
        }
    }
}
