/*
 * Two small components. One relays pointer clicks from the EventSystem to a UnityEvent together
 * with the event data. The other invokes onComplete once, delay seconds after Start.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ClickHandlerEvent : MonoBehaviour, IPointerClickHandler
{
    public UnityPointerEvent onClick = new UnityPointerEvent();

    public void OnPointerClick(PointerEventData eventData)
    {
        onClick.Invoke(eventData);
    }

    [System.Serializable]
    public class UnityPointerEvent : UnityEvent<PointerEventData> { }
}

public class DelayAction : MonoBehaviour
{
    [Min(0.01f)]
    public float delay = 1;
    public UnityEvent onComplete;

    private WaitForSeconds wait;

    void Start()
    {
        // The wait object is built once from delay, so changing delay after Start has no effect.
        wait = new WaitForSeconds(delay);
        StartCoroutine(Delaying(onComplete.Invoke));
    }

    private IEnumerator Delaying(Action action)
    {
        yield return wait;

        action?.Invoke();
    }
}
