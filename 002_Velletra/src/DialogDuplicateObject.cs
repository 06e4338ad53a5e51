/*
 * Backs the dialog shown when a content item is already present in the space. Setup fills the
 * header from the item's name and a preview texture from its server thumbnail, using an icon
 * chosen by file extension. GoToOld moves the camera to the first object in the scene with that
 * content id. Both buttons call the close action stored by DialogSetup.
 */
using System;
using System.IO;
using System.Linq;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Prop;
using Velletra.UI;
using Velletra.UI.Content;
using UnityEngine;
using UnityEngine.UI;
using Velletra.EngineConnector;

public class DialogDuplicateObject : MenuBindingsAttachment, IDialog
{
    [SerializeField] private AspectRatioFitter aspectRatioFitter;
    [SerializeField] private RectTransform imageContainer;
    
    private PropertyId myId;

    private string contentId;

    public void Setup(INotifyDataObject ndo)
    {
        contentId = ndo.Id;
        // Translating keeps the header current if the item's name changes.
        strings["Header"] = ndo.Name.Translating(n => n + " Already Added to this Space!");
        
        var thumbnail = new ServerContentThumbnailLive(ndo, HelperFunctions.GetDefaultIconFromExtension(Path.GetExtension(ndo.Filename)));
        thumbnail.DisposeOnDestroy(this);

        // Each new texture also resizes the image container to its aspect ratio before being
        // shown.
        textures["PreviewImage"] = thumbnail.Thumbnail.Translating(tex =>
        {
            HelperFunctions.SetImageAspectRatioFitter(aspectRatioFitter, imageContainer, tex);
            return tex;
        });
    }

    private Action onCloseDialog;

    public void GoToOld(VelletraPointerEvent cpe)
    {
        var inScene = Singletons.SessionController().CreateObjectController.SearchForAssetsWithContentId(contentId);
        
        // Nothing is focused if no object with this content id is found; the dialog still closes.
        if(inScene.Count > 0)
            Singletons.DeviceInitManager().Device.Spectator.CameraManager.AddStrategy(CameraMovementHelpers.FocusOnObjectStrategy(inScene.First()));
        
        // Null-conditional, so without an earlier DialogSetup call the button does its work but
        // the dialog stays open.
        onCloseDialog?.Invoke();
    }

    public void Cancel(VelletraPointerEvent cpe)
    {
        // Passes myId and a null second argument to ObjectActions.ConfirmDelete, then closes.
        ObjectActions.ConfirmDelete(myId, null);
        onCloseDialog?.Invoke();
    }

    public void DialogSetup(Action closeDialog)
    {
        onCloseDialog = closeDialog;
    }
}
