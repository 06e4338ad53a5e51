using System.Collections.Generic;
using Velletra.Base;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;

/// <summary>
/// Lays the frame out around a content size: the backing, then each side, then the four corners.
/// </summary>
public class Board : MonoBehaviour, IPrefabFrameComponent
{
    public delegate void Destroyed();

    public event Destroyed OnDestroyEvent;

    public GameObject RightSide;
    public GameObject LeftSide;
    public GameObject TopSide;
    public GameObject BottomSide;

    public GameObject TopLeftCorner;
    public GameObject TopRightCorner;
    public GameObject BottomLeftCorner;
    public GameObject BottomRightCorner;

    public GameObject Backing;

    public ISetting<Vector2> CurrentSize;

    public string PrefabFrameComponentId => "frame";

    /// <summary>
    /// Sets the position of the children in each of the sides to be positioned appropriate given an overall board size
    /// </summary>
    /// <param name="size"></param>
    /// <param name="side"></param>
    private void SetSideSize(float size, GameObject side)
    {
        //First time through we are placing all the objects that have fitpiecetosiblings == false
        foreach (var component in side.GetComponentsInChildren<BoardPiece>())
        {
            // Sub-components are skipped in both passes; pieces not fitted to siblings are placed
            // first, at a fraction of the side length, so the fitted pieces have fixed neighbours
            // to fit between.
            if(!component.FitPieceToSiblings && !component.IsSubComponent)
                component.transform.localPosition = new Vector3(size * component.Percentage, -component.Bounds.size.y / 2,
                    0);
        }
        
        //Second time through we fit all the pieces that have fitpiecetosiblings == true
        foreach (var component in side.GetComponentsInChildren<BoardPiece>())
        {
            if (component.FitPieceToSiblings && !component.IsSubComponent)
            {
                component.FitToSiblings();
            }
        }
    }

    /// <summary>
    /// This function resets the board back to the initial state in Unity
    /// </summary>
    public void ResetAll()
    {
        // Sides and corners go back to the origin with no rotation, so each call to SetSize starts
        // from the same layout whatever size came before.
        TopRightCorner.transform.localPosition = Vector3.zero;
        TopLeftCorner.transform.localPosition = Vector3.zero;

        BottomRightCorner.transform.localPosition = Vector3.zero;
        BottomLeftCorner.transform.localPosition = Vector3.zero;

        TopSide.transform.localRotation = Quaternion.identity;
        TopSide.transform.localPosition = Vector3.zero;

        BottomSide.transform.localRotation = Quaternion.identity;
        BottomSide.transform.localPosition = Vector3.zero;

        LeftSide.transform.localRotation = Quaternion.identity;
        LeftSide.transform.localPosition = Vector3.zero;

        RightSide.transform.localRotation = Quaternion.identity;
        RightSide.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// This is called by the users and it contains all the sizing information for the board
    /// </summary>
    /// <param name="size"></param>
    public void SetSize(Vector2 size)
    {
        // Reset first, because the positions below are set absolutely and the side rotations would
        // otherwise build on the previous call.
        ResetAll();

        // The first call creates the setting; later calls write into it so that observers keep
        // watching one object.
        if (CurrentSize != null)
            CurrentSize.Value = size;
        else
            CurrentSize = new Setting<Vector2>(size);

        
        //Start with backing since it really doesn't have any other dependencies, everything is dependent on backing except backing is dependent on the sides
        Backing.GetComponent<BoardPiece>().FitBackground(size);

        //Then place the corners

        //Top Right first since other corners are based on it
        TopRightCorner.transform.localPosition = new Vector3(size.x + TopRightCorner.GetComponent<BoardPiece>().Bounds.size.x / 2,
            0, 0);

        //Second Bottom Right as it is based on Top Right
        BottomRightCorner.transform.localPosition = new Vector3(
            size.x + BottomRightCorner.GetComponent<BoardPiece>().Bounds.size.x / 2, 0, 0);

        //Third Top Left as it is based on bottom Right
        TopLeftCorner.transform.localPosition = new Vector3(-TopLeftCorner.GetComponent<BoardPiece>().Bounds.size.x / 2,
            0, 0);

        //Fourth Bottom Left as it is based on Top Left
        BottomLeftCorner.transform.localPosition = new Vector3(
            -BottomLeftCorner.GetComponent<BoardPiece>().Bounds.size.x / 2, 0, 0);

        //Then Place the sides

        //Top Side is based on Corners

        //Establish basic prefab geometry / size
        SetSideSize(size.x, TopSide);

        //Rotate Top Side
        TopSide.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));

        //Move Top Side
        TopSide.transform.localPosition = new Vector3(size.x / 2, size.y / 2, 0);

        //Bottom Side is based on Corners

        //Establish basic prefab geometry / size
        SetSideSize(size.x, BottomSide);
        //Rotate Bottom Side
        BottomSide.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));

        //Move Bottom Side
        BottomSide.transform.localPosition = new Vector3(-size.x / 2, -size.y / 2, 0);


        // These corner positions are taken along the side being laid out next and are overwritten
        // at the end.
        TopLeftCorner.transform.localPosition = new Vector3(-TopLeftCorner.GetComponent<BoardPiece>().Bounds.size.x / 2, 0, 0);
        BottomLeftCorner.transform.localPosition = new Vector3(size.y + BottomLeftCorner.GetComponent<BoardPiece>().Bounds.size.x / 2, 0, 0);

        //Left Side is based on Corners


        //Establish basic prefab geometry / size
        SetSideSize(size.y, LeftSide);
        //Rotate Left side
        LeftSide.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -90));

        //Move Left side
        LeftSide.transform.localPosition = new Vector3(-size.x / 2, size.y / 2, 0);

        TopRightCorner.transform.localPosition = new Vector3(-TopRightCorner.GetComponent<BoardPiece>().Bounds.size.x / 2, 0, 0);
        BottomRightCorner.transform.localPosition = new Vector3(size.y + BottomRightCorner.GetComponent<BoardPiece>().Bounds.size.x / 2, 0, 0);

        //Right Side is based on corners

        //Establish basic prefab geometry / size
        SetSideSize(size.y, RightSide);
        //Rotate Right side
        RightSide.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));

        //Move Right side
        RightSide.transform.localPosition = new Vector3(size.x / 2, -size.y / 2, 0);

        //Thid time through we are going to fit all the corners to the exact size here
        TopLeftCorner.transform.localPosition = new Vector3(-size.x / 2 - TopLeftCorner.GetComponent<BoardPiece>().Bounds.size.x / 2,
            size.y / 2 + TopLeftCorner.GetComponent<BoardPiece>().Bounds.size.y / 2, 0);
        // Final corner positions sit just outside the content edges. Example: size (4, 2) with a
        // corner 0.2 wide and high puts the top-right corner at (2.1, 1.1).
        TopRightCorner.transform.localPosition = new Vector3(size.x / 2 + TopRightCorner.GetComponent<BoardPiece>().Bounds.size.x / 2,
            size.y / 2 + TopRightCorner.GetComponent<BoardPiece>().Bounds.size.y / 2, 0);
        BottomLeftCorner.transform.localPosition = new Vector3(-size.x / 2 - BottomLeftCorner.GetComponent<BoardPiece>().Bounds.size.x / 2,
            -size.y / 2 - BottomLeftCorner.GetComponent<BoardPiece>().Bounds.size.y / 2, 0);
        BottomRightCorner.transform.localPosition = new Vector3(size.x / 2 + BottomRightCorner.GetComponent<BoardPiece>().Bounds.size.x / 2,
            -size.y / 2 - BottomRightCorner.GetComponent<BoardPiece>().Bounds.size.y / 2, 0);

        
        //Update controllers to reset the size of any relevant focus colliders
        this.gameObject?.GetComponentInAllParents<ObjectFocusColliderBuilder>()?.RecalculateFocusColliders();

        //Clear Mesh collider temporarily
        //Disable the mesh colliders temporailry and then reactivate them after 1 frame.
        //Otherwise they will constantly be checking each colliders for collisions between other mesh colliders
        foreach (MeshCollider meshColliders in this.gameObject.GetComponentsInChildren<MeshCollider>(true))
        {
            // Colliders stay disabled for one frame after the resize and are re-enabled below.
            meshColliders.enabled = false;
        }
        
        Singletons.Scheduler().ExecInMainThreadAfterFrames(1, () =>
        {
            // The board may be destroyed before the frame passes, so the re-enable is skipped
            // then.
            if (!this.NullOrDestroyed()) // On piece destroy can cause this async experess to call play after the object is deleted and destroy the content due to error
            {
                foreach (MeshCollider meshColliders in this.gameObject.GetComponentsInChildren<MeshCollider>(true))
                {
                    meshColliders.enabled = true;
                }    
            }

        }, ("SetSize"));
    }

    
}
