/*
 * Waits until the objects created from one content id number at most one, unless a content policy
 * allows several. It first starts listening for that content id's objects, then checks the policy,
 * then counts the matching assets. If more than one exists, it polls once a second until the count
 * drops.
 */
using System.Threading.Tasks;
using Velletra.Comm.Prop;
using UnityEngine;

public static class MultiObjectInstanceDetector
{
    public static async Task CheckMultiInstanceAllowed(string contentId, PropertyId myId)
    {
        //We want to start listening to object properties if this content id *might* ever be multi-instantiated
        await Singletons.NotifyController().Notify.ObjectsSystem.StartListeningSpecificAsync(contentId); 
        
        //Check if CSP permits this content Id to be spawned multiple objects
        if (RoleAndPermissionHelpers.QuickEvaluateContentPolicy("content:multipleInstancesOfSingleObject", contentId))
        {
            return; //CSP has approved this content id for multi instantiation
        }

        var searchForAssetsWithContentId = Singletons.SessionController().CreateObjectController.SearchForAssetsWithContentId(contentId);

        //Once you pass this point, assume you have an unauthorized multi instance
        if (searchForAssetsWithContentId.Count <= 1)
        {
            return; //The number of instantiated observed objects is 1 or less, so we're fine
        }

        Debug.Log("Unauthorized duplicate objects detected.  Withholding countermeasures for executive approval...");
        
        //Wait for dynamic property upgrade update:
        do
        {
            await Task.Delay(1000);
        }
        while (Singletons.SessionController().CreateObjectController.SearchForAssetsWithContentId(contentId).Count > 1);
    }
}
