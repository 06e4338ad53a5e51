/*
 * After content loads, builds a separate focus collider for an object and keeps it matched to the
 * object's world bounding box. ContentPostLoadSetup finds or adds an ObjectBoundingBoxDataUpdater,
 * creates a grouped parent object, instantiates the shared box collider asset under it on the
 * focus collider layer, and sets up the SnapPointsTracker with the same updater. It then
 * subscribes to world bound changes, and each change moves and rescales the collider. Shutdown
 * unsubscribes and destroys the parent.
 */
using System;
using Assets.ObjectControllers;
using Velletra.Base.Core;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using Velletra.HoloScript;
using UnityEngine;

using Velletra.UI.Content;


public class ObjectFocusColliderBuilder : MonoBehaviour, IContentPostLoadSetup 
{
    public MeshCollider BoundsCollider;
    GameObject focusColliderParent;
    public GameObject FocusCollider;
    ObjectBoundingBoxDataUpdater bbdu;

    public void ContentPostLoadSetup()
    {
        bbdu = gameObject.GetComponent<ObjectBoundingBoxDataUpdater>();
        if (bbdu == null)
        {
            bbdu = gameObject.AddComponent<ObjectBoundingBoxDataUpdater>();
        }

        focusColliderParent = new GameObject(gameObject.name + " Focus Collider Parent"); 
        GameObjectGrouper.AddGameObjectToGroup(focusColliderParent, "Object Focus Colliders");
            
        FocusCollider = UnityEngine.Object.Instantiate(Singletons.WellKnownAssets().backfaceBoxCollider, focusColliderParent.transform, false); 
        FocusCollider.SetLayerRecursive(Layers.FocusColliders);
            
        BoundsCollider = FocusCollider.GetComponent<MeshCollider>();
        
        // The object must already carry a SnapPointsTracker, because the GetComponent result is
        // used without a null check.
        gameObject.GetComponent<SnapPointsTracker>().Setup(bbdu);

        //Listen for when the bb is updated
        bbdu.LiveWorldBoundsSetting.ChangedEvent += LiveBoundsSettingOnChangedEvent;
            
        RecalculateFocusColliders();
    }
        
    private void LiveBoundsSettingOnChangedEvent(Bounds newvalue, Bounds oldvalue)
    {
        RecalculateFocusColliders();
    }

    public void RecalculateFocusColliders()
    {
        // Returns early before setup and after Shutdown, when no parent exists.
        if (focusColliderParent == null)
        {
            return;
        }   
            
        FocusCollider.transform.position = bbdu.LiveWorldBounds.center;

        // Extents are half-sizes, so doubling them gives the full size; for example, extents (1,
        // 0.5, 2) scale the box to (2, 1, 4).
        var extdub = bbdu.LiveWorldBounds.extents * 2;
            
        Vector3 nonNegativeSize = new Vector3(Mathf.Max(0, extdub.x), Mathf.Max(0, extdub.y),
            Mathf.Max(0, extdub.z)); 
        FocusCollider.transform.localScale = nonNegativeSize;
    }

    public void Shutdown()
    {
        if (bbdu != null)
        {
            bbdu.LiveWorldBoundsSetting.ChangedEvent -= LiveBoundsSettingOnChangedEvent;
        }
        bbdu = null;
            
        // The parent may already be destroyed, so it is destroyed here only if it still exists.
        if (!focusColliderParent.NullOrDestroyed())
        {
            Destroy(focusColliderParent);
        }

        focusColliderParent = null;
    }
}
