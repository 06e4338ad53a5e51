// Stand-in for the RASCAL skinned mesh collider asset: the settings the code sets, as data. No
// physics mesh is baked from the skinned mesh here.
using UnityEngine;

public class RASCALSkinnedMeshCollider : MonoBehaviour
{
    public bool enableUpdatingOnStart;
    public bool asyncUpdating;
    public bool useThreadedColMeshBaking;
    public float meshUpdateThreshold;
}
