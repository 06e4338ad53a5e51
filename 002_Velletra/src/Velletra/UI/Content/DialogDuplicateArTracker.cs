/*
 * Resolves AR trackers that share an image. Setup sorts the given trackers by creation time, keeps
 * the newest as the current one and the rest as old ones, and fills in the message, button texts
 * and tracker image. DestroyOld deletes every old tracker and DestroyCurrent deletes only the
 * newest. Each finds the tracker's root object, looks up its session id, asks for confirmed
 * deletion and then closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class DialogDuplicateArTracker : MenuBindingsAttachment, IDialog
    {
        List<ArTrackerComponent> oldTrackers;
        ArTrackerComponent latestTracker;

        Action onCloseDialog;

        public void Setup(List<ArTrackerComponent> duplicateTrackers)
        {
            Debug.Log($"Got duplicate AR Trackers! {duplicateTrackers.Count}");
            
            // Setup needs at least one tracker, since Last throws on an empty list. With three
            // trackers, the newest becomes latest and the two older ones are old, so
            // MultipleOldTrackers is true and the second button reads "Done". With two trackers,
            // one old tracker remains and the button reads "Keep New Tracker".
            duplicateTrackers = duplicateTrackers.OrderBy(dt => dt.CreationTime).ToList();
            
            latestTracker = duplicateTrackers.Last();
            oldTrackers = duplicateTrackers.GetRange(0, duplicateTrackers.Count - 1);

            Setting<bool> hasMultipleOldTrackers = new Setting<bool>(oldTrackers.Count > 1);
            string altMessage = (bool)hasMultipleOldTrackers ? "The system does not support using the same image on multiple AR Trackers in this space. Old AR Trackers will be deleted." : "The system does not support using the same image on multiple AR Trackers in this space.";
            string altText = (bool)hasMultipleOldTrackers ? "Done" : "Keep New Tracker";
            
            strings["Message"] = new Setting<string>(altMessage);
            strings["DestroyCurrentText"] = new Setting<string>("Keep Old Tracker");
            strings["DestroyOldText"] = new Setting<string>(altText);
            
            bools["MultipleOldTrackers"] = hasMultipleOldTrackers;

            textures["TrackerImage"] = new Setting<Texture>(latestTracker.Texture);

            DisposableDestructionHelpers.ExecOnDestroy(this, () => Debug.LogWarning("Closing duplicate AR Trackers menu"));
        }

        public void DestroyOld(VelletraPointerEvent cpe)
        {
            List<PropertyId> arTrackersToDelete = new();
            foreach (ArTrackerComponent tracker in oldTrackers)
            {
                // Deletion works on the id of the tracker's root object, not on the component
                // itself.
                var go = tracker.gameObject.GetComponentInAllParents<RootObjectIdentifier>().gameObject;
                arTrackersToDelete.Add(Singletons.SessionObjectTracker().FindIdWithGameObject(go));
            }
            
            ObjectActions.ConfirmDeleteMultiple(arTrackersToDelete, null);
            onCloseDialog?.Invoke();
        }

        public void DestroyCurrent(VelletraPointerEvent cpe)
        {
            GameObject trackerGo = latestTracker.gameObject.GetComponentInAllParents<RootObjectIdentifier>().gameObject;
            ObjectActions.ConfirmDelete(Singletons.SessionObjectTracker().FindIdWithGameObject(trackerGo), null);
            onCloseDialog?.Invoke();
        }

        public void DialogSetup(Action closeDialog)
        {
            onCloseDialog = closeDialog;
        }
    }
}
