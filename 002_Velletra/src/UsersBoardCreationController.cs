/*
 * On start, builds a world-space canvas under this object and fills it with the "Users Menu"
 * prefab pinned to the top of the canvas. It sets the menu's layer one frame later and resizes a
 * sibling Board to fit.
 */
using Velletra;
using Velletra.UI.Content;
using Velletra.UI.Content.MenuManagement;
using UnityEngine;

public class UsersBoardCreationController : MonoBehaviour
{
    private void Start()
    {
        // The canvas and the menu share this size in UI units, and the board below is sized from
        // it as well.
        Vector2 BOARD_SIZE = new Vector2(230f, 780f);
        
        Debug.Log("Create Usersboard here!");

        var usersCanvas = VelletraCanvasHelper.CreateWorldSpaceCanvas("Board User List Canvas",
            VelletraCanvasHelper.MenuLevel.Base, transform, 0.002691f);
        
        usersCanvas.transform.localPosition = new Vector3(0, 0, 0.001f);
        usersCanvas.transform.localEulerAngles = new Vector3(90, 0, 180);

        usersCanvas.GetComponent<RectTransform>().sizeDelta = BOARD_SIZE;

        var usersPrefab = Singletons.UiPrefabLookup().GetUiPrefabByName("Users Menu");

        var usersMenu =
            Instantiate(usersPrefab, usersCanvas.transform).GetComponent<UsersListMenuBindings>();

        var usersMenuRectTransform = usersMenu.GetComponent<RectTransform>();

        // With anchors and pivot at the top centre and a zero anchored position, the menu's top
        // edge sits at the top of the canvas, centred horizontally.
        usersMenuRectTransform.anchorMin = new Vector2(0.5f,
            1f);

        usersMenuRectTransform.anchorMax = new Vector2(0.5f, 1f);

        usersMenuRectTransform.pivot = new Vector2(0.5f, 1f);

        usersMenuRectTransform.sizeDelta = BOARD_SIZE;
        usersMenuRectTransform.anchoredPosition = Vector2.zero;
        
        
        // Deferred by one frame through the scheduler, so the menu keeps its prefab layer until
        // then.
        Singletons.Scheduler().ExecInMainThreadAfterFrames(1, () =>
        {
            MenuBindings.LayerHelper.SetLayerRecursively(usersMenu.transform, Layers.Default);

        }, "Start");
        
        // Only the first Board found under the parent is resized. With 230 by 780, the size passed
        // to ToUISpace is 345 by 1170.
        if (gameObject.transform.parent != null && gameObject.transform.parent.GetComponentInChildren<Board>())
        {
            gameObject.transform.parent.GetComponentInChildren<Board>()
                .SetSize(WorldSpaceUISpaceConverter.ToUISpace(BOARD_SIZE * 1.5f));
        }
    }
    
    

    private void OnDestroy()
    {
        
    }
}
