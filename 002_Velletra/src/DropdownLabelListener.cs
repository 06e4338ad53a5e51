/*
 * On request, raises onLabelChanged with the text of the dropdown's selected option, caching the
 * required TMP_Dropdown on first use.
 */
using UnityEngine;
using UnityEngine.Events;
using TMPro;

[RequireComponent(typeof(TMP_Dropdown))]
public class DropdownLabelListener : MonoBehaviour
{
    public MenuBindings.UnityStringEvent onLabelChanged;

    private TMP_Dropdown dropdown;

    public void CheckLabel()
    {
        if (!dropdown) TryGetComponent(out dropdown);
        onLabelChanged.Invoke(dropdown.options[dropdown.value].text);
    }
}
