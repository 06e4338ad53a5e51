using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Keyboard Tab navigation: tracks the menus opened on the screen and moves the UI selection
/// through the selectable elements of the most recently opened one that is still open.
/// </summary>
public class TabbablesDataContainer : DataContainerData
{
    private readonly List<GameObject> containers = new List<GameObject>();

    /// <summary>
    /// Makes container the one Tab moves through (until a later one is tracked or it closes).
    /// </summary>
    public void TrackTabContainer(GameObject container)
    {
        if (container == null)
            return;
        containers.Remove(container);
        containers.Add(container);
    }

    /// <summary>
    /// Selects the next (or, backwards, the previous) interactable element after the current
    /// selection, wrapping around; fromStart begins at the first (or last) element instead.
    /// </summary>
    public void TabToNextObject(bool backwards, bool fromStart)
    {
        var eventSystem = EventSystem.current;
        var container = CurrentContainer();
        if (eventSystem == null || container == null)
            return;

        var selectables = container.GetComponentsInChildren<Selectable>()
            .Where(s => s.IsInteractable() && s.gameObject.activeInHierarchy)
            .ToList();
        if (selectables.Count == 0)
            return;

        var current = fromStart ? -1 : selectables.FindIndex(s => s.gameObject == eventSystem.currentSelectedGameObject);
        int next;
        if (current < 0)
            next = backwards ? selectables.Count - 1 : 0;
        else
            next = (current + (backwards ? -1 : 1) + selectables.Count) % selectables.Count;

        eventSystem.SetSelectedGameObject(selectables[next].gameObject);
    }

    private GameObject CurrentContainer()
    {
        containers.RemoveAll(c => c == null);
        for (int i = containers.Count - 1; i >= 0; i--)
        {
            if (containers[i].activeInHierarchy)
                return containers[i];
        }
        return null;
    }
}
