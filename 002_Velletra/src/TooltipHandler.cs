/*
 * Creates a spatial tooltip canvas on Awake and places it at the device's tooltip hand offset. The
 * canvas gets a LookAtSpatialEyes component, lays its children out in a row and sizes itself to
 * them. PlaceTooltip moves a given tooltip onto this canvas.
 */
using Velletra.EngineConnector;
using Velletra.Holo;
using Velletra.UI.Content;
using Velletra.UI.Content.MenuManagement;
using UnityEngine;
using UnityEngine.UI;

public class TooltipHandler : MonoBehaviour
{
    private Canvas canvas;

    public void Awake()
    {
        canvas = VelletraCanvasHelper.CreateSpatialCanvas("Controller Tooltip Canvas", 
            VelletraCanvasHelper.MenuLevel.Tooltip, .001f);
        
        canvas.gameObject.AddComponent<LookAtSpatialEyes>();
        canvas.gameObject.AddComponent<HorizontalLayoutGroup>();
        
        var fitter = canvas.gameObject.AddComponent<ContentSizeFitter>();
        fitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
        fitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
        
        canvas.transform.localPosition = DeviceInfo.Info.SpatialCanvasPreferences.TooltipHandPlacement;
    }

    public void PlaceTooltip(GameObject currTooltip)
    {
        // Once parented with defaults, the tooltip becomes part of the horizontal layout, so it
        // changes the canvas's fitted size.
        HelperFunctions.SetParentAndDefaults(currTooltip.transform, canvas.transform);
    }
}
