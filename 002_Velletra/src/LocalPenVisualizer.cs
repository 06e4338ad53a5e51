/*
 * Shows the pen model on a controller and keeps it in step with the shared pen state: marker and
 * eraser size, marker and cap colour, and which of marker, cap or eraser is visible. Start
 * instantiates the model and subscribes to the pen settings and mode controller. It then calls
 * each handler once with the current value, so the model matches before any change arrives.
 * OnDestroy removes the same subscriptions, and the whole model shows only in draw or eraser mode.
 */
using Velletra.Base;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;

public class LocalPenVisualizer : ControllerAttachment
{
    // Assigned via prefab
    public AnnotateDisplayersIdentifier AnnotateOptionsPrefab;
    public GameObject EmptyMarkerPrefab;

    private AnnotateDisplayersIdentifier annotateOptions;
    private MeshRenderer markerHeadMesh;
    private PenStateData penData;

    private void Start()
    {
        annotateOptions = Instantiate(AnnotateOptionsPrefab);
        // false keeps the prefab's local pose, so the model sits relative to the controller.
        annotateOptions.transform.SetParent(transform, false);

        markerHeadMesh = annotateOptions.Marker.GetComponentInChildren<MeshRenderer>();
        penData = Context.Get<DisplaySpaceDataContainer>().Get<PenStateData>();

        penData.Draw2D.MarkerWidth.ChangedEvent += UpdateMarkerWidth;
        penData.Draw2D.EraserWidth.ChangedEvent += UpdateEraserWidth;
        penData.Draw2D.MarkerColor.ChangedEvent += UpdateMarkerColor;
        penData.PenMode_Draw2D.ChangedEvent += UpdateDrawingType;
        penData.PenMode_Text.ChangedEvent += UpdateTypingType;

        UpdateMarkerWidth(penData.Draw2D.MarkerWidth.Value, penData.Draw2D.MarkerWidth.Value);
        UpdateEraserWidth(penData.Draw2D.EraserWidth.Value, penData.Draw2D.EraserWidth.Value);
        UpdateMarkerColor(penData.Draw2D.MarkerColor.Value, penData.Draw2D.MarkerColor.Value);
        // Text pen mode is not applied here; it only takes effect on its next change.
        UpdateDrawingType(penData.PenMode_Draw2D.Value, penData.PenMode_Draw2D.Value);

        // Check current mode
        Context.Get<ModeController>().ModeChangeEvent += OnModeChangeEvent;
        OnModeChangeEvent(Context.Get<ModeController>().Mode.Value, null);
    }

    private void OnModeChangeEvent(IMode newValue, IMode oldValue)
    {
        // Only turn on pen model in draw/eraser mode.
        annotateOptions.gameObject.SetActive(newValue is DrawMode or EraserMode);
    }

    private void UpdateMarkerWidth(float newWidth, float old)
    {
        // Width 5 gives an x and y scale of 0.4, while depth stays 1.
        const float multFactor = 0.08f;
        annotateOptions.Marker.transform.localScale = new Vector3(newWidth * multFactor, newWidth * multFactor, 1);
    }

    private void UpdateEraserWidth(float newWidth, float old)
    {
        // Width 5 gives an x and y scale of 0.1, a quarter of the marker's scale for the same
        // width.
        const float multFactor = 0.02f;
        annotateOptions.Eraser.transform.localScale = new Vector3(newWidth * multFactor, newWidth * multFactor, 1);
    }

    private void UpdateMarkerColor(Color newColor, Color oldColor)
    {
        // Reading .material gives each renderer its own material instance, so the shared asset is
        // untouched; the cap search includes inactive children, so a hidden cap already has the
        // colour when shown.
        markerHeadMesh.material.SetMatColor(newColor);

        //Updating the color of the marker cap
        foreach (var meshRenderer in annotateOptions.PenCap.GetComponentsInChildren<MeshRenderer>(true))
            meshRenderer.material.SetMatColor(newColor);
    }

    private void UpdateDrawingType(PenStateData.PenModeTypes_Draw2D newMode, PenStateData.PenModeTypes_Draw2D oldMode)
    {
        // At most one of marker, cap or eraser is active, and any mode but Eraser or Capped shows
        // the marker; UpdateTypingType writes the same three objects, so whichever event fires
        // last decides.
        annotateOptions.Marker.SetActive(newMode != PenStateData.PenModeTypes_Draw2D.Eraser && newMode != PenStateData.PenModeTypes_Draw2D.Capped);
        annotateOptions.PenCap.SetActive(newMode == PenStateData.PenModeTypes_Draw2D.Capped);
        annotateOptions.Eraser.SetActive(newMode == PenStateData.PenModeTypes_Draw2D.Eraser);
    }

    private void UpdateTypingType(PenStateData.PenModeTypes_Text newMode, PenStateData.PenModeTypes_Text oldMode)
    {
        annotateOptions.Marker.SetActive(newMode != PenStateData.PenModeTypes_Text.Eraser && newMode != PenStateData.PenModeTypes_Text.Capped);
        annotateOptions.PenCap.SetActive(newMode == PenStateData.PenModeTypes_Text.Capped);
        annotateOptions.Eraser.SetActive(newMode == PenStateData.PenModeTypes_Text.Eraser);
    }

    private void OnDestroy()
    {
        penData.Draw2D.MarkerWidth.ChangedEvent -= UpdateMarkerWidth;
        penData.Draw2D.EraserWidth.ChangedEvent -= UpdateEraserWidth;
        penData.Draw2D.MarkerColor.ChangedEvent -= UpdateMarkerColor;
        penData.PenMode_Draw2D.ChangedEvent -= UpdateDrawingType;
        penData.PenMode_Text.ChangedEvent -= UpdateTypingType;
        Context.Get<ModeController>().ModeChangeEvent -= OnModeChangeEvent;

    }
}
