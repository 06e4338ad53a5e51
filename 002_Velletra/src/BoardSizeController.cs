/*
 * Holds board dimensions as a fixed base height times a scalar, plus a width/height ratio, and
 * pushes every change to the surface controller, board, surface transforms, meshes and colliders.
 * Each setter updates the ratio or scalar and then calls UpdateBoardScale. That method resizes
 * everything, swaps between the one-sided and two-sided mesh, and disables the surface mesh
 * colliders for one frame before the scheduler re-enables them.
 */
using System.Collections.Generic;
using Velletra.Base.Core;
using Velletra.Base.Math;
using Velletra.Comm;
using Velletra.Comm.Prop;
using UnityEngine;
using Velletra.EngineConnector;

public class BoardSizeController : MonoBehaviour
{
    public const float DefaultFrameWidth = 0.05f;
    public const float DefaultFrameDepth = 0.05f;
    public const float DefaultBackFrameDepth = 0.02f;

    /// <summary>
    /// Example: a scalar of 2 gives a height of 3 and, at 16/9, a width of about 5.33.
    /// </summary>
    public float Height => fixedBoardSize * CurrentScalar;
    public float Width  => Height * CurrentRatio;
    public float CurrentScalar { get; private set; } = 1f;
    public float CurrentRatio { get; private set; } = 16f/9f;
    static float fixedBoardSize = 1.5f;
    private float defaultScalar = 1;
    private float defaultRatio = 16f / 9f;
    
    //As children or the entire contents of a velletra.prefab
    public List<GameObject> Surfaces = new List<GameObject>();
    public GameObject MenuParent;
    public Board Board;
    public AnnotationSurfaceController SurfaceController;
    public GameObject BoardSurfaceParent;
    public bool TwoSidedBoard;

    public float TopHeight = DefaultFrameWidth;
    public float BottomHeight = DefaultFrameWidth;
    public float LeftWidth = DefaultFrameWidth;
    public float RightWidth = DefaultFrameWidth;

    /// <summary>
    /// Stores the ratio (x/y) and scalar both as defaults and as the current values, then applies
    /// them.
    /// </summary>
    public void InitializeBoardDefaultValues(Float2 aspectRatio, float scalar) {
        defaultRatio = aspectRatio.x / aspectRatio.y;
        defaultScalar = scalar;
        CurrentScalar = defaultScalar;
        CurrentRatio = defaultRatio;
        UpdateBoardScale();
    }
    public void SetBoardRatioAndScale(Float2 aspectRatio, float scale) {
        CurrentRatio = aspectRatio.x / aspectRatio.y;
        CurrentScalar = scale;
        UpdateBoardScale();
    }
    public void SetBoardRatio(float ratio) {
        CurrentRatio = ratio;
        UpdateBoardScale();
    }

    public void UpdateBoardScale()
    {
        if (SurfaceController != null)
            SurfaceController.UpdateBoardSize(Width, Height);
        if (Board != null)
        {
            Board.SetSize(new Vector2(Width, Height));
            // The backing is shown only for one-sided boards.
            Board.Backing?.gameObject?.SetActive(!TwoSidedBoard);
        }

        SetBoardMeshes();

        foreach(var surface in Surfaces) {
            // A 5.33 x 3 board scales each surface to (0.533, 1, 0.3).
            surface.transform.localScale = new Vector3(Width, 1, Height) * 0.1f;
        }

        // Surface mesh colliders stay disabled until one frame later; the destroyed-check skips
        // re-enabling if this controller is gone by then.
        foreach(var collider in Surfaces) {
            var c = collider.GetComponent<MeshCollider>();
            if(c != null) c.enabled = false;
        }

        Singletons.Scheduler().ExecInMainThreadAfterFrames(1, ()=> {
            if(!this.NullOrDestroyed()) {
                foreach(var collider in Surfaces) {
                    var c = collider.GetComponent<MeshCollider>();
                    if(c != null) c.enabled = true;
                }
            }

        }, nameof(UpdateBoardScale));

    }

    /// <summary>
    /// Only affects colliders whose object also has DrawingSurfaceParameters; the MeshFilter and
    /// the collider get the same mesh, one-sided or two-sided according to TwoSidedBoard.
    /// </summary>
    private void SetBoardMeshes()
    {
        var meshColliders = BoardSurfaceParent.GetComponentsInChildren<MeshCollider>();
        foreach (var meshCollider in meshColliders)
        {
            if(meshCollider.GetComponent<DrawingSurfaceParameters>() != null)
            {
                var mesh = meshCollider.GetComponent<MeshFilter>();
                if (TwoSidedBoard)
                {
                    mesh.mesh = Singletons.WellKnownBoardAssets().TwoSidedBoardMesh;
                }
                else
                {
                    mesh.mesh = Singletons.WellKnownBoardAssets().BoardMesh;
                }
                meshCollider.sharedMesh = mesh.mesh;
            }
        }
    }
}
