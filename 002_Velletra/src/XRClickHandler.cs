using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class XRClickHandler : MonoBehaviour, IPointerClickHandler
{
    public UnityEvent onScreenClick;
    public UnityEvent onSpatialClick;

    public void OnPointerClick(PointerEventData eventData)
    {
        //3D Input
        if (eventData is VelletraPointerEvent cpe)
        {
            IContextAccessor context = cpe.Context;
            // A Velletra event without a context counts as a screen click, as do all other pointer
            // events.
            if(context == null)
            {
                onScreenClick.Invoke();
                return;
            }

            if(context.IsVr())
            {
                onSpatialClick.Invoke();
            }
            else
            {
                onScreenClick.Invoke();
            }
        }
        else 
        {
            onScreenClick.Invoke();
        }
    }
}
