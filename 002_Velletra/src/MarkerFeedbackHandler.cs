/*
 * Turns changes in the controller's drawing state into feedback: a haptic tick when drawing starts
 * or stops, a chalk sound on start, and a tick every frame while drawing. It also switches the
 * controller beam off for as long as drawing lasts.
 */
using Velletra.Base;
using Velletra.Base.Settings;
using Velletra.UI.Content;

public class MarkerFeedbackHandler : ControllerAttachment
{
    private DrawingStateHolder drawingData;

    private void Start()
    {
        drawingData = ContextHelpers.ControllerDataContainer(Context).Get<DrawingStateHolder>();
        drawingData.IsDrawing.ChangedEvent += DrawingStateChange;

        // Old value false means a controller already drawing at start gets the start sound and
        // tick.
        DrawingStateChange(drawingData.IsDrawing.Value, false);
    }

    private void DrawingStateChange(bool newIsDrawing, bool oldIsDrawing)
    {
        if (!newIsDrawing && oldIsDrawing)
        {
            //Play soft click (one time) when we stop annotating.
            Context.Get<IHapticPulseExecutor>().HapticPulse(HapticPulseType.SingleTick);
        }
        
        if (newIsDrawing && !oldIsDrawing)
        {
            GetComponent<ControllerAudioManager>().TryPlaySingleClip(Velletra.UI.Content.AssetsAccessor.Sounds.Instance.StringToAudioClip("chalkboard"));
            //Play soft click (one time) when we start annotating.
            Context.Get<IHapticPulseExecutor>().HapticPulse(HapticPulseType.SingleTick);
        }
        
        // Runs on every change, including the initial call, so the beam follows the drawing state.
        ContextHelpers.ControllerDataContainer(Context).Get<LocalBeamData>().BeamActive.Value = !newIsDrawing;
    }

    private void Update()
    {
        // Play light clicks while annotating.
        if (drawingData.IsDrawing.Value)
        {
            Context.Get<IHapticPulseExecutor>().HapticPulse(HapticPulseType.SingleTick);
        }
    }

    private void OnDestroy()
    {
        drawingData.IsDrawing.ChangedEvent -= DrawingStateChange;
    }
}
