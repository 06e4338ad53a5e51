/*
 * Builds a desktop mouse controller when it starts. Root, data and placer components go on this
 * object. Two child objects are then created, each with its own context accessor: one for scene
 * interaction and one for UI interaction. Each child gets an input handler, a mode interactor and
 * a ray pointing handler, and only the scene child also gets a mode controller. The focus watcher
 * is tied to the UI context and the audio manager to the scene context. A gizmo root is
 * instantiated, and a cursor setter receives both contexts.
 */
using Velletra.Holo;
using UnityEngine;

public class MouseCtrlSetup : MonoBehaviour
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

        gameObject.AddComponent<FocusDeleteWatcher>().SetContext(uiInteractionContext);
        gameObject.AddComponent<ControllerAudioManager>().SetContext(sceneInteractionContext);
        
        Debug.LogError($"Will instantiate GizmoRoot");
        Instantiate(Singletons.WellKnownAssets().GizmoRoot);
        Debug.LogError($"FInished instantiate GizmoRoot");
        
        Debug.LogError($"GizmoRoot instantiated from MouseCtrlSetup");
        
        gameObject.AddComponent<CursorSetter>();
        // The cursor setter is set up last, so both contexts and their handlers already exist when
        // it receives them.
        gameObject.GetComponent<CursorSetter>().Setup(uiInteractionContext, sceneInteractionContext);
    }

    private void SetupSceneInteractorContext(GameObject subContextRoot, IContextAccessor subContext)
    {
        subContextRoot.AddComponent<MouseInputHandler>().SetContext(subContext);
        
        var modeController = subContextRoot.AddComponent<ModeController>();
        modeController.SetContext(subContext);
        
        var modeInteractor = subContextRoot.AddComponent<ModeInteractor>();
        modeInteractor.SetContext(subContext);
        
        var raypointingHandler = subContextRoot.AddComponent<RayPointingHandler>();
        raypointingHandler.SetContext(subContext);
        
        // The scene context passes its mode controller into the interactor and uses
        // UiInteractionMode(false), where the UI context passes null and true.
        modeInteractor.Setup(
            new OverridingMenuCloseDesktopMode(),
            new VelletraUiMode(),
            new UiInteractionMode(false),
            modeController,
            new DefaultMouseMode());
        
        // The controller can be set up only after the interactor exists, because it receives that
        // interactor along with its starting ExplorerMode.
        modeController.Setup(modeInteractor, new ExplorerMode());

        raypointingHandler.Setup();
    }
    
    private void SetupUIInteractorContext(GameObject subContextRoot, IContextAccessor subContext)
    {
        subContextRoot.AddComponent<MouseUIInputHandler>().SetContext(subContext);
        
        var modeInteractor = subContextRoot.AddComponent<ModeInteractor>();
        modeInteractor.SetContext(subContext);
        
        var raypointingHandler = subContextRoot.AddComponent<RayPointingHandler>();
        raypointingHandler.SetContext(subContext);
        
        // The UI context has no mode controller, so null fills that slot. It uses screen-defocus
        // and UI mouse modes in place of the scene's menu-close and mouse modes.
        modeInteractor.Setup(
            new OverridingScreenDefocusMode(),
            new VelletraUiMode(),
            new UiInteractionMode(true),
            null,
            new DefaultMouseUiMode());
        
        raypointingHandler.Setup();
    }
}
