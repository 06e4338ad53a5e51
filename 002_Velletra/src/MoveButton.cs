/*
 * Ties a move button to the mobile tools: enabling it runs the tools menu's move action, and
 * disabling it hides all gizmos through the handler cached in Awake.
 */
using UnityEngine;

public class MoveButton : MonoBehaviour
{
    private GizmoHandler_Mobile gizmoHandlerMobile;

    private void Awake()
    {
        if (gizmoHandlerMobile == null)
        {
            gizmoHandlerMobile = FindObjectOfType<GizmoHandler_Mobile>();
        }
    }

    private void OnEnable()
    {
         FindObjectOfType<ToolsMenuBindings_Mobile>()?.OnMoveClicked();
    }

    private void OnDisable()
    {
        gizmoHandlerMobile?.HideAllOnDisable();
    }
}
