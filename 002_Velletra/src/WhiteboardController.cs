/*
 * Sets a whiteboard's size from session data. Initialize finds the create command for rootId and,
 * only when its object type is a whiteboard, passes its aspect ratio and size scalar to the
 * BoardSizeController on this object.
 */
using Velletra.Comm;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop;
using UnityEngine;

public class WhiteboardController : MonoBehaviour, ILiveJournalInitializable
{
    private BoardSizeController boardSizeController;
    
    public void Initialize(PropertyId rootId)
    {
        var obj = Singletons.SessionController().CreateObjectController.GetCreateCommandOfId(rootId).ObjectType;
     
        if (obj is not ContentTypeWhiteboard vid) 
            return;

        boardSizeController = GetComponent<BoardSizeController>();
        
        boardSizeController.InitializeBoardDefaultValues(vid.SizeData.AspectRatio, vid.SizeData.SizeScalar);
       
    }
}
