/*
 * Swaps screen-space canvases as the session state changes. In a room it rebuilds the room canvas
 * and removes the lobby canvas. Otherwise it keeps a lobby canvas, rebinds the lobby manager to it
 * and removes the room canvas. The same handler runs once at construction and again whenever a
 * room is joined, so the room canvas is rebuilt even without a state change.
 */
using Velletra.Base.Settings;
using Velletra.UI.Content.MenuManagement;
using MenuBindings;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Velletra.UI.Content
{
    /// <summary>
    /// This class sets up menu modes
    /// </summary>
    public class ScreenUi_Base
    {
        private readonly LobbyUIManager lobbyManager;
        private LobbyCanvas lobbyCanvas;
        private GameObject roomCanvas;
        private GameObject parentContainer;
        private readonly ISetting<SessionStateData.State> state;
        
        public ScreenUi_Base()
        {
            lobbyManager = new LobbyUIManager();
            state = Singletons.GlobalDataContainer().Get<SessionStateData>().SessionState;
            state.ChangedEvent += StateOnChangedEvent;
            // Runs the handler immediately so the correct canvas exists before the first change
            // event; the old value passed is not read by the handler.
            StateOnChangedEvent(state.Value, SessionStateData.State.Connecting);
            
            Singletons.DesktopScenePointerContext().Get<DisplaySpaceDataContainer>().Get<DesktopPersistentMenusData>();
            
            Singletons.SessionSelectionController().JoinedRoom += s => StateOnChangedEvent(s, s);
        }

        private void StateOnChangedEvent(SessionStateData.State newState, SessionStateData.State oldState)
        {
            if (newState == SessionStateData.State.InRoom)
            {
                // Any previous room canvas is destroyed first, so rejoining a room always yields a
                // fresh one.
                if (roomCanvas != null)
                    Object.Destroy(roomCanvas.gameObject);
                
                roomCanvas = Object.Instantiate(Singletons.UiPrefabLookup().GetUiPrefabByName("Room Canvas"));
                GameObjectGrouper.AddCanvasToGroup(roomCanvas.gameObject, GameObjectGrouper.CanvasGroupEnum.ScreenSpaceCanvases);
                
                if (lobbyCanvas != null)
                    Object.Destroy(lobbyCanvas.gameObject);
            }
            else
            {
                if (lobbyCanvas == null)
                {
                    var lobby = Object.Instantiate(Singletons.UiPrefabLookup().GetUiPrefabByName("Lobby Canvas"));
                    lobbyCanvas = lobby.GetComponent<LobbyCanvas>();
                    GameObjectGrouper.AddCanvasToGroup(lobbyCanvas.gameObject, GameObjectGrouper.CanvasGroupEnum.ScreenSpaceCanvases);

                    if (parentContainer != null)
                        Object.Destroy(parentContainer);
                    
                    // The manager is disposed and set up again against the new canvas's Parent
                    // transform each time a lobby canvas is created.
                    lobbyManager.Dispose();
                    lobbyManager.Setup(false, lobbyCanvas.Parent);
                }
                
                ScreenUi_Dialogs.Dialogs?.CloseDialogById("envProgress");

                if (roomCanvas != null)
                    Object.Destroy(roomCanvas.gameObject);
            }
        }
    }
}
