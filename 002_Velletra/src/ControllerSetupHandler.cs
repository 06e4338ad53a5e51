/*
 * Builds the objects and components for one VR controller under a given parent transform. The root
 * object holds shared services plus the mode, interaction and ray components. A beam child at the
 * given pose holds the placers, teleport, input handling and visualizers, and a touchpad child at
 * the given pose and uniform scale holds the touch-pad menu. A single ControllerContextAccessor is
 * passed to the components that take a context, with SetContext called before each Setup. Finally,
 * the new controller copies the explicit mode of another existing controller.
 */
using UnityEngine;
using Velletra.UI.Content;
using Velletra.EngineConnector;

public static class ControllerSetupHandler
{
    public static void SetupControllerParts(Transform parent, Vector3 beamPos, Vector3 beamRotation, Vector3 touchpadPos, Vector3 touchpadRotation, float touchpadScale)
    {
        var root = new GameObject("Velletra Controller Interactors");
        // Passing false keeps the root's default local pose, so it sits at the parent's origin.
        root.transform.SetParent(parent, false);
        root.AddComponent<TooltipHandler>();
        var beamRoot = new GameObject("Beam Root");
        // The default SetParent keeps world placement; position and rotation are then overwritten
        // locally, while local scale is left at whatever preserves world scale.
        beamRoot.transform.SetParent(root.transform);
        beamRoot.transform.localPosition = beamPos;
        beamRoot.transform.localEulerAngles = beamRotation;

        var touchpadRoot = new GameObject("Touchpad Root");
        touchpadRoot.transform.SetParent(root.transform);
        touchpadRoot.transform.localPosition = touchpadPos;
        touchpadRoot.transform.localEulerAngles = touchpadRotation;
        touchpadRoot.transform.localScale = new Vector3(touchpadScale, touchpadScale, touchpadScale);

        root.AddComponent<ControllerRoot>().IsVrController = true;
        root.AddComponent<ControllerDataContainer>();
        touchpadRoot.gameObject.AddComponent<TrackpadParent>();
        beamRoot.AddComponent<ControllerPointingParent>();

        // One accessor, built from the spatial context and the parent object, is shared by every
        // component of this controller.
        var currLocalContext = new ControllerContextAccessor(Singletons.SpatialContext(), parent.gameObject, null, true);
        root.AddComponent<ControllerAudioManager>().SetContext(currLocalContext);
        var modeController = root.AddComponent<ModeController>();
        modeController.SetContext(currLocalContext);
        var modeInteractor = root.AddComponent<ModeInteractor>();
        modeInteractor.SetContext(currLocalContext);
        var rayHandler = root.AddComponent<RayPointingHandler>();
        rayHandler.SetContext(currLocalContext);

        // Mode controller and interactor reference each other through Setup, so these calls come
        // only after all three components exist and have their context.
        modeController.Setup(modeInteractor, new SceneInteractionMode());
        modeInteractor.Setup(new OverridingSpatialDefocusMode(), new VelletraUiMode(), new UiInteractionMode(false), modeController, new DefaultVRMode(), null);
        rayHandler.Setup();

        beamRoot.AddComponent<DialogPlacerSpatial>().Setup(currLocalContext);
        beamRoot.AddComponent<TooltipPlacerSpatial>().Setup(currLocalContext);
        beamRoot.AddComponent<ContextMenuPlacerSpatial>().Setup(currLocalContext);
        beamRoot.AddComponent<PopupPlacerSpatial>();

        touchpadRoot.gameObject.AddComponent<ContextTouchPadMenuHandler>().SetContext(currLocalContext);
        touchpadRoot.gameObject.GetComponent<ContextTouchPadMenuHandler>().Setup();

        beamRoot.gameObject.AddComponent<TeleportHandler>().SetContext(currLocalContext);
        beamRoot.gameObject.GetComponent<TeleportHandler>().Setup();

        root.AddComponent<MarkerFeedbackHandler>().SetContext(currLocalContext);

        // Beam and pen visualizers are parented with false to keep the prefab's local pose; the
        // draw-mode visualizer is given an explicit local pose 0.15 forward instead.
        var localBeam = GameObject.Instantiate(Singletons.WellKnownAssets().BeamVisualizer);
        localBeam.SetContext(currLocalContext);
        localBeam.transform.SetParent(beamRoot.transform, false);
        var localpen = GameObject.Instantiate(Singletons.WellKnownAssets().PenVisualizer);
        localpen.SetContext(currLocalContext);
        localpen.transform.SetParent(beamRoot.transform, false);
        var drawMode = GameObject.Instantiate(Singletons.WellKnownAssets().FreeDrawModeVisualizer);
        drawMode.transform.SetParent(beamRoot.transform);
        drawMode.transform.localEulerAngles = Vector3.zero;
        drawMode.transform.localPosition = new Vector3(0, 0, 0.15f);

        var appearanceHandler = root.AddComponent<ControllerAppearanceHandler>();
        appearanceHandler.SetContext(currLocalContext);
        appearanceHandler.Setup(Singletons.WellKnownAssets().ControllerMaterial);

        root.AddComponent<FocusDeleteWatcher>().SetContext(currLocalContext);
        // Input and haptic components come from the device-based provider; the haptic executor
        // receives a context only if it is a ControllerAttachment.
        DeviceBasedInterfaceProvider.AttachInputHandler(beamRoot).SetContext(currLocalContext);
        (DeviceBasedInterfaceProvider.AttachHapticPulseExecutor(root) as ControllerAttachment)?.SetContext(currLocalContext);
        root.AddComponent<VRCameraSpecifier>();
        root.AddComponent<SplatterVisualizerVR>();
        // Asks the LocalHandsRenderer found among the root's ancestors to refresh once all
        // components are in place.
        root.GetComponentInAllParents<LocalHandsRenderer>().RefreshHandVisuals();

        // Defaults to scene interaction. A controller context whose root does not contain this
        // parent counts as the other controller, and its explicit mode is copied. If both contexts
        // qualify, the right one wins because it is checked second.
        IMode lastMode = new SceneInteractionMode();
        if (Singletons.LeftControllerContext() != null && !parent.gameObject.IsDeepChildOf(Singletons.LeftControllerContext().Get<ControllerRoot>().gameObject))
        {
            lastMode = Singletons.LeftControllerContext().Get<ModeController>().ExplicitMode.Value;
        }
        if (Singletons.RightControllerContext() != null && !parent.gameObject.IsDeepChildOf(Singletons.RightControllerContext().Get<ControllerRoot>().gameObject))
        {
            lastMode = Singletons.RightControllerContext().Get<ModeController>().ExplicitMode.Value;
        }

        // Each recognised mode type is recreated as a new instance, and DrawMode carries over the
        // old instance's context; a mode of any other type leaves the mode set up above.
        if (lastMode is DrawMode)
        {
            modeController.SetNewExplicitMode(new DrawMode((lastMode as DrawMode).context));
        }
        if (lastMode is TypeTextMode)
        {
            modeController.SetNewExplicitMode(new TypeTextMode());
        }
        if (lastMode is SceneInteractionMode)
        {
            modeController.SetNewExplicitMode(new SceneInteractionMode());
        }
        if (lastMode is Draw3DMode)
        {
            modeController.SetNewExplicitMode(new Draw3DMode());
        }
        if (lastMode is MeasuringMode)
        {
            modeController.SetNewExplicitMode(new MeasuringMode());
        }
    }
}
