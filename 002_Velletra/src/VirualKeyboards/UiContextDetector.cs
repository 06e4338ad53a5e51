using UnityEngine;
using UnityEngine.EventSystems;

namespace VirualKeyboards
{
    /// <summary>
    /// Remembers which input context last pressed this UI element (null when it was selected
    /// without a pointer press, for example by keyboard).
    /// </summary>
    public class UiContextDetector : MonoBehaviour, IPointerDownHandler, IDeselectHandler
    {
        public IContextAccessor DownContext { get; private set; }

        public void OnPointerDown(PointerEventData eventData)
        {
            DownContext = (eventData as VelletraPointerEvent)?.Context;
        }

        public void OnDeselect(BaseEventData eventData)
        {
            DownContext = null;
        }
    }
}
