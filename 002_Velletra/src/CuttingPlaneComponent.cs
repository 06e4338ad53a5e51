/*
 * Keeps a static registry of active box-shaped cutting volumes, each with its own size, border and
 * skip-tag settings. Initialize builds the collider and visualizer. Unity's enable, disable and
 * destroy callbacks keep the registry in step with whether the object is active. Update records
 * each frame whether the transform moved.
 */
using System.Collections.Generic;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;
using UnityEngine;

public class CuttingPlaneComponent : MonoBehaviour, IProhibitRuntimeObjectOptimization, ILiveJournalInitializable
{
    /// <summary>
    /// Shared by every instance. Entries are added by Initialize when the object is active, and on
    /// re-enable only when CuttingBox is set.
    /// </summary>
    public static HashSet<CuttingPlaneComponent> AllCuttingVolumesInScene = new HashSet<CuttingPlaneComponent>();

    public Vector3 CuttingPlaneSize { get => size; set => size = value; }
    [SerializeField] Vector3 size;

    public Color CuttingBorderColor { get => borderColor; set => borderColor = value; }
    [SerializeField] Color borderColor;

    public float CuttingBorderSize { get => borderSize; set => borderSize = value; }
    [SerializeField] float borderSize;

    public List<string> TagsToSkip { get => layersToSkip; set => layersToSkip = value; }
    [SerializeField] List<string> layersToSkip;

    public BoxCollider CuttingBox;
    public bool TransformChanged;

    private Vector3 lastPos, lastRot, lastScl;


    public void Initialize(PropertyId rootId)
    {
        // The collider and visualizer are created only when no BoxCollider exists yet, so
        // CuttingPlaneSize must be set before this runs. If a collider already exists, CuttingBox
        // keeps whatever value it had.
        if (GetComponent<BoxCollider>() == null)
        {
            CuttingBox = gameObject.AddComponent<BoxCollider>();
            CuttingBox.size = CuttingPlaneSize;

            gameObject.AddComponent<CuttingPlaneVisualizer>().Setup(this);
        }


        // Moves the whole hierarchy onto the IgnoreRaycast layer.
        gameObject.SetLayerRecursive(Layers.IgnoreRaycast);
        if (gameObject.activeInHierarchy)
            AllCuttingVolumesInScene.Add(this);
    }

    void Update()
    {
        // True only on a frame where position, Euler rotation or lossy scale differs from the last
        // frame's values. On the first frame the stored values are zero vectors.
        TransformChanged = transform.position != lastPos || transform.eulerAngles != lastRot || transform.lossyScale != lastScl;
        lastPos = transform.position; lastRot = transform.eulerAngles; lastScl = transform.lossyScale;
    }

    void OnEnable()
    {
        if (CuttingBox != null)
        {
            if (!AllCuttingVolumesInScene.Contains(this))
                AllCuttingVolumesInScene.Add(this);
        }
    }

    private void OnDisable()
    {
        if (AllCuttingVolumesInScene.Contains(this))
            AllCuttingVolumesInScene.Remove(this);
    }

    private void OnDestroy()
    {
        if (AllCuttingVolumesInScene.Contains(this))
            AllCuttingVolumesInScene.Remove(this);
    }


}
