/*
 * A Selectable toolbar entry that owns a panel and reports hover, click and cancel to its
 * ToolbarGroup through C# events. Registration follows both the group property and the enabled
 * state.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ToolbarItem : Selectable, ICancelHandler, IPointerClickHandler
{
    [SerializeField] private ToolbarGroup _group;
    public ToolbarGroup group
    { 
        get
        {
            return _group;
        }
        set
        {
            // Reassigning the same group does nothing. Otherwise the old group drops this item and
            // the new one takes it, but only while enabled, since OnEnable and OnDisable cover the
            // rest.
            if (_group == value) return;
            if (enabled && _group)
                _group.UnregisterItem(this);
            _group = value;
            if (enabled && _group)
                _group.RegisterItem(this);
        }
    }

    public GameObject panel;

    public event Action<ToolbarItem, PointerEventData> onEnter;
    public event Action<ToolbarItem, PointerEventData> onClick;
    public event Action<ToolbarItem, BaseEventData> onCancel;
    public event Action<ToolbarItem> onHover;

    public UnityEvent onClicked = new UnityEvent();

    protected override void OnEnable()
    {
        base.OnEnable();
        if (_group)
            _group.RegisterItem(this);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        if (_group)
            _group.UnregisterItem(this);
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        // onHover fires before the base enter handling; the group uses it to track the selected
        // item.
        onHover?.Invoke(this);
        base.OnPointerEnter(eventData);
    }
    public void OnCancel(BaseEventData eventData)
    {
        onCancel?.Invoke(this, eventData);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // The group's handler runs first, so the open state has already flipped when onClicked
        // listeners run.
        onClick?.Invoke(this, eventData);
        onClicked.Invoke();
    }
}
