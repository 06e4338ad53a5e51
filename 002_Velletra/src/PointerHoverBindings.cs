/*
 * Tracks whether the pointer is over this UI element. It exposes that state under the key Hovered
 * in the inherited bools map and raises OnHoverChanged on each enter and exit.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Velletra.Base.Settings;
using Velletra.UI;

public class PointerHoverBindings : MenuBindingsAttachment,
    IPointerEnterHandler,
    IPointerExitHandler
{
    private readonly Setting<bool> hovered = new Setting<bool>(false);

    public MenuBindings.UnityBoolEvent OnHoverChanged;


    void Awake()
    {
        // The same Setting object stays registered, and later changes only update its Value.
        bools["Hovered"] = hovered;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        hovered.Value = true;
        OnHoverChanged?.Invoke(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        hovered.Value = false;
        OnHoverChanged?.Invoke(false);
    }
}
