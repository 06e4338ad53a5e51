/*
 * Reports the sibling Slider's value when a pointer presses and when it releases, letting
 * listeners bracket a drag with start and end values.
 */
using MenuBindings;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class VelletraSliderBindings : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public UnityFloatEvent OnSliderBegin;
    public UnityFloatEvent OnSliderEnd;

    public void OnPointerDown(PointerEventData eventData) => OnSliderBegin?.Invoke(GetComponent<Slider>().value);
    public void OnPointerUp(PointerEventData eventData) => OnSliderEnd?.Invoke(GetComponent<Slider>().value);
}
