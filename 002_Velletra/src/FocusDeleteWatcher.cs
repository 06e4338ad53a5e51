/*
 * Each frame, removes from the current selection any space selection whose object the session
 * tracker can no longer find. In a multi-selection, each missing item is toggled off; a single
 * missing selection clears the whole selection.
 */
using System.Linq;
using Assets.Scripts.Misc;
using Velletra.EngineConnector;

public class FocusDeleteWatcher : ControllerAttachment
{
    void Update()
    {
        SelectionData sd = Context.ControllerDataContainer().Get<SelectionData>();

        UpdateSelectionForDeletions(sd);
    }

    private void UpdateSelectionForDeletions(SelectionData sd)
    {
        if (sd.SelectedObject.Value == null)
            return;

        if (sd.SelectedObject.Value is MultiSelection multi)
        {
            // Collected into a list first so the toggles below don't change the collection being
            // filtered. Entries that are not space selections are left alone.
            var multiToRemove = multi.Multi.Where(sel => sel is ISpaceSelection space && Singletons.SessionObjectTracker().FindGameObjectWithId(space.PropertyNodeId).NullOrDestroyed()).ToList();

            foreach (var selectionToRemove in multiToRemove)
                sd.ToggleSelectionOfObject(((ISpaceSelection)selectionToRemove).PropertyNodeId);
        }
        else if (sd.SelectedObject.Value is ISpaceSelection space)
        {
            if (Singletons.SessionObjectTracker().FindGameObjectWithId(space.PropertyNodeId).NullOrDestroyed())
                sd.SelectNone();
        }
    }
}
