/*
 * Exports a board as a PNG image. Export looks up the board's scene object by id, has
 * BoardExportCamera render it into a new texture, and passes that texture to SaveTextureToFile,
 * which then destroys it. On touch devices the image goes to the photo gallery through
 * NativeGallery. Everywhere else it is written as a numbered file under the content exports
 * folder.
 */
using System;
using System.IO;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.EngineConnector;
using Velletra.EngineConnector.LiveUnityManagement;
using Velletra.Holo.HoloComponents;
using Velletra.UI.Content;
using UnityEngine;

public static class ExportImageExecutor
{
    /// <summary>
    /// Returns without doing anything or showing a message when no scene object is tracked for
    /// objId.
    /// </summary>
    public static void Export(PropertyId objId, IContextAccessor context)
    {
        //first we get the object's game object based on the objectId
        var parentToClone = Singletons.SessionObjectTracker().FindGameObjectWithId(objId);
        if (parentToClone == null)
        {
            return;
        }
        //Gets a copy of the board texture
        Texture2D savedTexture = BoardExportCamera.Instance.RenderBoardTexture(parentToClone.transform);
            
        //save the texture to a file
        SaveTextureToFile(savedTexture, context);   
        //destroy the copied texture
        UnityEngine.Object.Destroy(savedTexture);
    }
        
        /// <summary>
        /// Touch devices report their outcome in the gallery callback. Other devices write to disk
        /// and show a dialog naming the folder.
        /// </summary>
        private static void SaveTextureToFile(Texture2D savedTexture, IContextAccessor context)
        {
            if (DeviceInfo.Info.HasTouch)
            {
                // The random GUID in the gallery file name keeps repeated exports from reusing a
                // name.
                string guid = Guid.NewGuid().ToString();
                
                NativeGallery.SaveImageToGallery(savedTexture, "Velletra", $"velletra-img-{guid}.png", (success, path) =>
                {
                    if (!success)
                    {
                        AlertMessage.ErrorHandler.HandleErrorMessage(AlertMessage.ErrorHandler.Severity.Error, 
                            "Error exporting board: Invalid filepath.", false);
                    }
                    else
                    {
                        DialogHelper.Create.OkMessage(context, "boardExport", 
                            "Export Complete", "Finished exporting board to photo gallery.", "OK", () => {});
                    }
                });

                // The early return keeps touch devices out of the file-system path below.
                return;
            }

            // Convert the Texture2D to PNG bytes
            byte[] bytes = savedTexture.EncodeToPNG();
    
                
            // The folder is Exports/<sanitized session name> under CollabPaths.ContentPath, the
            // same layout SaveHoloToFile uses.
            var exportPath = Path.Combine(CollabPaths.ContentPath, "Exports", HelperFunctions.RemoveInvalidFileFolderNameCharacters(UserSettings.Instance.SessionName.Value));

            try
            {
                // Make sure the export folder exists
                Velletra.Base.Core.FileHelpers.EnsureDirectoryExists(exportPath);
            }
            //If there is invalid character in the file name.
            catch (IOException)
            {
                // Falls back to the shared Exports folder without the session subfolder. A failure
                // here is not caught.
                exportPath = Path.Combine(CollabPaths.ContentPath, "Exports");
                Velletra.Base.Core.FileHelpers.EnsureDirectoryExists(exportPath);
            }
                
            // FindNextIncrementalFile picks a "BoardScreenshot" .png name in the folder, so
            // earlier screenshots are not overwritten.
            File.WriteAllBytes(Velletra.Base.Core.FileHelpers.FindNextIncrementalFile(exportPath, "BoardScreenshot", "", ".png"), bytes);
            DialogHelper.Create.OkMessage(context, "boardExport", "Export Complete", $"Finished exporting board to: {exportPath}");
        }
}
