/*
 * Returns an empty, non-scaling object carrying a UsersBoardCreationController. The size, mesh and
 * board root arguments are ignored.
 */
using UnityEngine;

public class UsersBoardDisplaySurface : GenericBoardSurface
{
    /// <summary>
    /// base.GetSurface is not called, so no mesh, renderer or collider is made here.
    /// </summary>
    public override GameObject GetSurface(float width, float height, Mesh surfaceMesh, GameObject boardRoot)
    {
        SurfaceName = "UserBoard Display";
        ScalingSurface = false;
        var UsersBoardParent = new GameObject("Future UserBoard Parent");
        UsersBoardParent.AddComponent<UsersBoardCreationController>();
        return UsersBoardParent;
    }
}
