/*
 * Builds a touch-driven controller when it starts. Root, data and placer components go on this
 * object. Two child objects are then created, each with its own context accessor: one for scene
 * interaction and one for UI interaction. Each child gets a touch input handler, a mode interactor
 * and a ray pointing handler, and only the scene child also gets a mode controller. The audio
 * manager is tied to the scene context and the focus watcher to the UI context, and a gizmo root
 * is instantiated. No cursor setter is added here.
 */
using Velletra.Holo;
using UnityEngine;

public class TouchCtrlSetup : MonoBehaviour
{
    private void Start()
    {
        gameObject.AddComponent<ControllerRoot>();
        
        //Components needed for this controller.
        //If you aren't using the "Device info" approach that uses ControllerDataContainer, you should set up the data the others need.
        gameObject.AddComponent<ControllerDataContainer>();
        gameObject.AddComponent<Velletra.UI.Content.TooltipPlacerScreen>();
        gameObject.AddComponent<Velletra.UI.Content.ContextMenuPlacerScreen>();
        gameObject.AddComponent<Velletra.UI.Content.AlertPlacerScreen>();
        gameObject.AddComponent<Velletra.UI.Content.DialogPlacerScreen>();
        gameObject.AddComponent<Velletra.UI.Content.PopupPlacerScreen>();
        gameObject.AddComponent<SpectatorCameraSpecifier>();
        gameObject.AddComponent<SplatterVisualizerDesktop>();

        //Scene interactor setup
        var sceneRoot = new GameObject("SceneInteractionContext");
        sceneRoot.transform.SetParent(transform, false);

        // Both contexts are built from the same screen context and this controller object. They
        // differ only in the root passed, which is the child that holds that context's components.
        var sceneInteractionContext = new ControllerContextAccessor(Singletons.ScreenContext(), gameObject,
            sceneRoot, false);

        SetupSceneInteractorContext(sceneRoot, sceneInteractionContext);
        
        //UI interactor setup
        var UIRoot = new GameObject("UIInteractionContext");
        UIRoot.transform.SetParent(transform, false);
        
        var uiInteractionContext = new ControllerContextAccessor(Singletons.ScreenContext(), gameObject,
            UIRoot, false);
        
        SetupUIInteractorContext(UIRoot, uiInteractionContext);

        gameObject.AddComponent<ControllerAudioManager>().SetContext(sceneInteractionContext);

        gameObject.AddComponent<FocusDeleteWatcher>().SetContext(uiInteractionContext);
        
        Debug.LogError($"Will instantiate GizmoRoot");
        Instantiate(Singletons.WellKnownAssets().GizmoRoot);
        Debug.LogError($"FInished instantiate GizmoRoot");
        
        Debug.LogError($"GizmoRoot instantiated from TouchCntrlSetup");
        
    }

    private void SetupSceneInteractorContext(GameObject subContextRoot, IContextAccessor subContext)
    {
        subContextRoot.AddComponent<TouchInputHandler>().SetContext(subContext);
        
        var modeController = subContextRoot.AddComponent<ModeController>();
        modeController.SetContext(subContext);
        
        var modeInteractor = subContextRoot.AddComponent<ModeInteractor>();
        modeInteractor.SetContext(subContext);
        
        var raypointingHandler = subContextRoot.AddComponent<RayPointingHandler>();
        raypointingHandler.SetContext(subContext);
        
        // The scene context passes its mode controller and uses UiInteractionMode(false) and
        // DefaultTouchMode. The UI context passes null and true instead.
        modeInteractor.Setup(
            new OverridingMenuCloseDesktopMode(),
            new VelletraUiMode(),
            new UiInteractionMode(false),
            modeController,
            new DefaultTouchMode());
        
        // Set up after the interactor, because the controller receives that interactor along with
        // its starting ExplorerMode.
        modeController.Setup(modeInteractor, new ExplorerMode());

        raypointingHandler.Setup();
    }
    
    private void SetupUIInteractorContext(GameObject subContextRoot, IContextAccessor subContext)
    {
        subContextRoot.AddComponent<TouchUIInputHandler>().SetContext(subContext);
        
        var modeInteractor = subContextRoot.AddComponent<ModeInteractor>();
        modeInteractor.SetContext(subContext);
        
        var raypointingHandler = subContextRoot.AddComponent<RayPointingHandler>();
        raypointingHandler.SetContext(subContext);
        
        // The UI context has no mode controller, so null fills that slot. Unlike the scene
        // context, it adds an UnderridingMenuCloseTouchMode after its default touch UI mode.
        modeInteractor.Setup(
            new OverridingScreenDefocusMode(),
            new VelletraUiMode(),
            new UiInteractionMode(true),
            null,
            new DefaultTouchUiMode(),
            new UnderridingMenuCloseTouchMode());
        
        raypointingHandler.Setup();
    }
}
