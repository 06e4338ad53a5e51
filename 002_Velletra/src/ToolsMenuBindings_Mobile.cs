/*
 * Mobile tools menu that switches between move, scale and rotate gizmos and shows which one is
 * active. Each tool handler calls the inherited MoveMode, and on first use it finds and caches the
 * scene's GizmoHandler_Mobile. It then shows that tool's gizmos, colours its own icon purple and
 * the other two grey. Each step is logged at error level. OnBuildMenuClicked shows the add button
 * after a short delay.
 */
using Velletra.Base.Core;
using Velletra.EngineConnector;
using Velletra.UI.Content.ToolsMenu;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ToolsMenuBindings_Mobile : ToolsMenuBindings
{
    private GizmoHandler_Mobile gizmoHandlerMobile;

    [SerializeField] private GameObject addButton;
    [SerializeField] private Image moveImage;
    [SerializeField] private Image scaleImage;
    [SerializeField] private Image rotateImage;

    public void OnMoveClicked()
    {
        Debug.LogError("OnMoveClicked started 1 ");
        MoveMode();
        Debug.LogError("OnMoveClicked started 2 ");
        // Must run before the gizmo call below; if the scene has no GizmoHandler_Mobile, the field
        // stays null and that call throws.
        GetGizmoHandlerMobile();
        Debug.LogError("OnMoveClicked started 3 ");
        gizmoHandlerMobile.ShowMoveTools();
        Debug.LogError("OnMoveClicked started 4 ");

        moveImage.color = PurpleColor();
        scaleImage.color = Color.grey;
        rotateImage.color = Color.grey;

        Debug.LogError("OnMoveClicked finished");
    }

    public void OnScaleClicked()
    {
        Debug.LogError("OnScaleClicked started 1 ");
        MoveMode();
        Debug.LogError("OnScaleClicked started 2 ");
        GetGizmoHandlerMobile();
        Debug.LogError("OnScaleClicked started 3 ");
        gizmoHandlerMobile.ShowScaleTools();
        Debug.LogError("OnScaleClicked started 4 ");

        moveImage.color = Color.grey;
        scaleImage.color = PurpleColor();
        rotateImage.color = Color.grey;

        Debug.LogError("OnScaleClicked finished");
    }

    public void OnRotateClicked()
    {
        Debug.LogError("OnRotateClicked started 1 ");
        MoveMode();
        Debug.LogError("OnRotateClicked started 2 ");
        GetGizmoHandlerMobile();
        Debug.LogError("OnRotateClicked started 3 ");
        gizmoHandlerMobile.ShowRotateTools();
        Debug.LogError("OnRotateClicked started 4 ");

        moveImage.color = Color.grey;
        scaleImage.color = Color.grey;
        rotateImage.color = PurpleColor();

        Debug.LogError("OnRotateClicked finished");
    }

    public void OnBuildMenuClicked()
    {
        // The coroutine runs on this component, so deactivating this object within the 0.05 second
        // wait stops it and the button stays as it was.
        StartCoroutine(DelayedCall(() =>
        {
            addButton.SetActive(true);
        }));
    }

    /// <summary>
    /// Searches the scene only while the field is null, so a found handler is reused. A destroyed
    /// handler compares equal to null under Unity's equality rules, which triggers a fresh search.
    /// </summary>
    private void GetGizmoHandlerMobile()
    {
        if (gizmoHandlerMobile == null)
        {
            gizmoHandlerMobile = FindObjectOfType<GizmoHandler_Mobile>();
            Debug.LogError("Gizmo Root Handler checking: " + (gizmoHandlerMobile == null));
        }
        else
        {
            Debug.LogError("gizmoHandler already available");
        }
    }

    private Color PurpleColor()
    {
        // Opaque purple with alpha 255, converted implicitly from Color32 to Color.
        return new Color32(127, 1, 205, 255);
    }

    private IEnumerator DelayedCall(UnityEngine.Events.UnityAction action)
    {
        yield return new WaitForSeconds(.05f);
        action();
    }
}
