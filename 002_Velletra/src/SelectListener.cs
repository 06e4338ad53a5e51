/*
 * Raises onSelected with the pointer data as soon as a pointer is pressed on this object, not on
 * release.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[DisallowMultipleComponent]
public class SelectListener : MonoBehaviour, IPointerDownHandler
{
    [Serializable] public class UnityBaseEvent : UnityEvent<PointerEventData> { }

    public UnityBaseEvent onSelected;

    public void OnPointerDown(PointerEventData eventData)
    {
        onSelected.Invoke(eventData);
    }
}
