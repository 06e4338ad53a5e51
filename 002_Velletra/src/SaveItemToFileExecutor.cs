/*
 * Writes a HoloRoot under Exports/<sanitized session name> in the content path and returns the
 * full path of the written file.
 */
using System.IO;
using Velletra.Base.Core;
using Velletra.Base.ProcessSys;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.RestApi;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;
using Velletra.EngineConnector.LiveUnityManagement;
using Velletra.Holo;
using UnityEngine;

public static class SaveItemToFileExecutor
{
    public static string SaveHoloToFile(HoloRoot root, string objectName, bool asMaterial)
    {
        string folder = Path.Combine(CollabPaths.ContentPath, "Exports", HelperFunctions.RemoveInvalidFileFolderNameCharacters(UserSettings.Instance.SessionName.Value));
            
        //Ensure the directory exists
        FileHelpers.EnsureDirectoryExists(folder);
        //Save as .holo or .holomat?
        string ext = asMaterial ? ".holomat" : ".holo";
        //Generate the path
        string path = FileHelpers.FindNextIncrementalFile(folder, Path.GetFileNameWithoutExtension(objectName), "", ext);
        //Save it there
        HoloIO.SaveHolo(root, path);

        return path;
    }
}
