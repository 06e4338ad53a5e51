/*
 * Tracks which of the scene's cutting volumes apply to this object and shares that list with
 * per-material appliers. Start attaches one MaterialCuttingVolumeApplier for each material found
 * under the object, and all of them read Cutters. Update adds and drops volumes and removes those
 * gone from the scene. It calls NotifyChanges at most once per frame when membership or any volume
 * transform changed.
 */
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;

//Applies to RT-synced cuttable objects
public class ObjectCuttingVolumeStateController : MonoBehaviour
{
    public CrudeNotifyList<CuttingPlaneComponent> Cutters = new CrudeNotifyList<CuttingPlaneComponent>();

    private void Start()
    {
        // Add cutting volume applier to the materials
        var componentAccessor = gameObject.GetComponentInChildren<HoloComponentAccessor>(true);
        // The true argument makes the search include inactive children.
        foreach (var c in componentAccessor.IdComponents.Components)
        {
            if (c.Object is Material m)
            {
                gameObject.AddComponent<MaterialCuttingVolumeApplier>().Setup(m, Cutters);
            }
        }
    }

    private void Update()
    {
        var changesMade = false;
        
        foreach (var plane in CuttingPlaneComponent.AllCuttingVolumesInScene)
        {
            var objectBounds = gameObject.GetComponentInAllParents<ObjectFocusColliderBuilder>().BoundsCollider.bounds;

            // A plane is kept when it is inactive or disabled, or when its box bounds overlap the
            // collider bounds of the ObjectFocusColliderBuilder. Otherwise it is removed.
            if (!plane.isActiveAndEnabled || plane.CuttingBox.bounds.Intersects(objectBounds))
            {
                if (!Cutters.Contains(plane))
                {
                    Cutters.Add(plane);
                    changesMade = true;
                }
            }
            else if (Cutters.Contains(plane))
            {
                Cutters.Remove(plane);
                changesMade = true;
            }
        }

        // Walks backwards so that RemoveAt does not shift entries that are still unchecked.
        for (int i = Cutters.Count - 1; i >= 0; --i)
        {
            if (!CuttingPlaneComponent.AllCuttingVolumesInScene.Contains(Cutters[i]))
            {
                Cutters.RemoveAt(i);
                changesMade = true;
            }
        }
        
        // If a transform has changed, we should update
        foreach (var plane in CuttingPlaneComponent.AllCuttingVolumesInScene)
        {
            // A moved volume anywhere in the scene forces a notify, even one that is not in
            // Cutters.
            if (plane.TransformChanged)
            {
                changesMade = true;
            }
        }

        if (changesMade)
        {
            Cutters.NotifyChanges();
        }
    }

    public List<CuttingPlaneComponent> GetCuttingVolumes()
    {
        return Cutters.ToList();
    }
}
