/*
 * Resets an object's materials by removing, in one journal operation, the live journal entries
 * that set its material properties. Two property lookups feed one OpRemoveOpsLive. The first
 * covers every property in the object's material contexts. The second covers only the
 * material-related properties of its holo part containers.
 */
using System.Collections.Generic;
using System.Linq;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ContainerContext;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.EngineConnector.LiveUnityManagement;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ResetMaterialExecutor : MonoBehaviour
{
    public static void ResetAllObjectMaterials(PropertyId ob)
    {
        var rootObj = Singletons.SessionController().RoomSystem.PropertiesRoot.SearchForContainer(ob);
        var lookup = new PropertyContextsLookup<HoloMaterialContext>(rootObj);
        // All entry ids collect in this single PropertyUpdate removal, so the whole reset is
        // posted as one operation.
        var opRemove = new OpRemoveOpsLive(OpRemoveOpsLive.RemovalTypes.PropertyUpdate)
        {
            OpsToRemove = new List<string>()
        };
        
        //Reset material props
        foreach (var keyValuePair in lookup.AllContextContainers)
        {
            ResetMaterialPropertiesToDefaults(keyValuePair.Value, opRemove);

        }
        
        //Reset the node parameters
        var innerLookup = new PropertyContextsLookup<HoloPartPropertyContainerContext>(rootObj);
        foreach (var keyValuePair in innerLookup.AllContextContainers)
        {
            foreach (var kv in keyValuePair.Value.AllProperties)
            {
                // Only part properties whose identifier starts with "material_", or that equal the
                // object material property, are reset. Other part properties keep their live
                // values.
                if (kv.Value.Identifier.StartsWith("material_") || kv.Value.Identifier == PropertyDefs.Objects_Material())
                {
                    var entries = Singletons.SessionController().LiveJournal.PropertiesBinding.FindLiveEntriesFor(kv.Value.AbsoluteId);
                    opRemove.OpsToRemove.AddRange(entries.Select(o => o.Id));
                }
            }
        }

        // Nothing is posted when no live entries were found.
        if (opRemove.OpsToRemove.Count > 0)
        {
            Singletons.SessionController().PostOperation(opRemove);
        }
    }
    
    /// <summary>
    /// Appends the live entry ids for every property in container to removeOp. It does not post
    /// anything itself, so the caller must post removeOp.
    /// </summary>
    public static void ResetMaterialPropertiesToDefaults(PropertySetManager container, OpRemoveOpsLive removeOp)
    {
        foreach (var kv in container.AllProperties)
        {
            var entries = Singletons.SessionController().LiveJournal.PropertiesBinding.FindLiveEntriesFor(kv.Value.AbsoluteId);
            removeOp.OpsToRemove.AddRange(entries.Select(o => o.Id));
        }
    }
}
