/*
 * Adds a RASCALSkinnedMeshCollider to its GameObject, but only after content post-load setup has
 * run. ContentPostLoadSetup sets the flag and adds the collider if the object is active.
 * Re-enabling the object later adds it through OnEnable if it is still missing. The
 * existing-component check stops a second one from being added.
 */
using Assets.ObjectControllers;
using UnityEngine;

public class DeferredSkinnedMeshCollider : MonoBehaviour, IContentPostLoadSetup
{
    private bool isPostLoad;

    private void OnEnable()
    {
        OnAwake();
    }

    private void OnAwake()
    {
        if (isActiveAndEnabled && isPostLoad)
        {
            if (gameObject.GetComponent<RASCALSkinnedMeshCollider>() == null)
                CreateIt();
        }
    }

    private void CreateIt()
    {
        if (gameObject.GetComponent<RASCALSkinnedMeshCollider>() == null){
            var rascal = gameObject.AddComponent<RASCALSkinnedMeshCollider>();
            // These settings are applied only to a newly added collider; one that is already
            // present keeps its own settings.
            rascal.enableUpdatingOnStart = true;
            rascal.asyncUpdating = true;
            rascal.useThreadedColMeshBaking = true;
            rascal.meshUpdateThreshold = .05f;
        }
    }

    public void ContentPostLoadSetup()
    {
        isPostLoad = true;

        if (isActiveAndEnabled)
            CreateIt();
    }

    public void Shutdown()
    {
    }
}
