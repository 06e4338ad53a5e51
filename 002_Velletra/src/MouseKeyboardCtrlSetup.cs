/*
 * Builds the mouse-and-keyboard controller on this GameObject at start. It adds the controller
 * components, gives each one the same context accessor over the screen context, and wires a
 * ModeInteractor and a ModeController to each other.
 */
using Velletra.UI.Content;
using UnityEngine;

public class MouseKeyboardCtrlSetup : MonoBehaviour
{
    
    void Start()
    {
        ControllerRoot controller = gameObject.AddComponent<ControllerRoot>();
        PopupPlacerScreen popupPlacerScreen = gameObject.AddComponent<PopupPlacerScreen>();
        IContextAccessor contextAccessor = new ControllerContextAccessor(Singletons.ScreenContext(), gameObject);
        gameObject.AddComponent<KeyboardInputHandler>().SetContext(contextAccessor);
        
        ModeController modeController = gameObject.AddComponent<ModeController>();
        modeController.SetContext(contextAccessor);
        
        ModeInteractor modeInteractor = gameObject.AddComponent<ModeInteractor>();
        modeInteractor.SetContext(contextAccessor);
        modeInteractor.Setup(new OverridingScreenDefocusMode(), new VelletraUiMode(), new UiInteractionMode(), modeController);
        
        // Both components exist before either Setup call, since each is handed the other.
        modeController.Setup(modeInteractor, new EmptyMode());
        
        gameObject.AddComponent<ControllerAudioManager>().SetContext(contextAccessor);
    }
}
