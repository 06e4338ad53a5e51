/*
 * Backs one entry in a picker for material sources. One Setup overload shows a property-set asset,
 * or a "None" choice when psm is null. The other shows a library object. Both fill the name,
 * tooltip, image and selection bindings. SelectLink reports the choice through the selectLink
 * callback and closes the top popup. A library object that is not a material is first copied into
 * the assets container as a new object, and that new id is passed on instead.
 */
using System;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


namespace Velletra.UI.Content
{
    public class LinkSelectorMenuEntryBindings : MenuBindingsAttachment
    {
        /// <summary>
        /// Set only by the asset overload; null there means the None entry.
        /// </summary>
        private PropertySetManager psm;
        private Action<PaintStateData.MaterialSource> selectLink;
        /// <summary>
        /// Non-null only after the library overload; SelectLink branches on it first.
        /// </summary>
        private INotifyDataObject libraryOb;
        private bool isMaterial;
        
        public void Setup(PropertySetManager psm, Action<PaintStateData.MaterialSource> selectLink, Texture nullTexture,
            IReadonlySetting<PaintStateData.MaterialSource> selectedMaterialFill)
        {
            this.selectLink = selectLink;
            this.psm = psm;
            
            // The entry shows as selected when the current fill points at this asset; with a null
            // psm this matches a fill with no library item and an empty or missing asset id.
            bools["IsSelected"] = selectedMaterialFill == null
                ? new Setting<bool>(false)
                : selectedMaterialFill.Translating(id => psm == null
                    ? id?.FromLibrary == null && (id?.FromAsset == null || id.FromAsset == PropertyId.Empty)
                    : id?.FromAsset == psm.AbsoluteId);
            
            // The None entry needs no thumbnail or name lookup; its selection rule is already
            // bound above.
            if (psm == null)
            {
                SetupNoneOption(nullTexture);
                return;
            }

            // The preview may hold null while none exists; the bindings below map that to no image
            // and a zero rect.
            IReadonlySetting<TextureWithUVs> thumb = HelperFunctions.GetPreviewOfContainer(this, new Setting<PropertyId>(psm.AbsoluteId), null);
            
            var textObject = psm.GetStringProperty("name").Current.Translating(v => v.Value);
            strings["Name"] = textObject;
            // The tooltip copies the name once, so unlike Name it does not follow later renames.
            strings["Tooltip"] = new Setting<string>(textObject.Value);

            bools["HasImage"] = thumb.Translating(thumb => thumb != null);
            textures["Image"] = thumb.Translating(thumb => thumb == null ? null : thumb.Texture);
            rects["ThumbUvs"] = thumb.Translating(thumb => thumb == null ? Rect.zero : thumb.UVRect);
        }
        
        public void Setup(INotifyDataObject libraryOb, Action<PaintStateData.MaterialSource> selectLink, bool isMaterial, IReadonlySetting<PaintStateData.MaterialSource> selectedMaterialFill)
        {
            this.selectLink = selectLink;
            this.libraryOb = libraryOb;
            this.isMaterial = isMaterial;
            
            var thumb = new ServerContentThumbnailLive(libraryOb, null);
            thumb.DisposeOnDestroy(this);
            
            // Selected when the fill's library id equals this object's id; without a fill setting
            // it stays false.
            bools["IsSelected"] = selectedMaterialFill?.Translating(id => id?.FromLibrary == libraryOb?.Id) ?? new Setting<bool>(false);
            strings["Name"] = libraryOb.Name;
            strings["Tooltip"] = new Setting<string>("Copy to Assets");
            bools["HasImage"] = thumb.Thumbnail.Translating(thumb => thumb != null);
            textures["Image"] = thumb.Thumbnail.Translating(thumb => thumb);
            // Library thumbnails use the whole texture, so the UV rect is always 0,0 to 1,1.
            rects["ThumbUvs"] = thumb.Thumbnail.Translating(thumb => new Rect(0, 0, 1, 1));
        }

        private void SetupNoneOption(Texture nullTexture)
        {
            strings["Name"] = new Setting<string>("None");
            strings["Tooltip"] = new Setting<string>(string.Empty);
            // HasImage is forced true so the caller's nullTexture is shown for None.
            bools["HasImage"] = new Setting<bool>(true);
            textures["Image"] = new Setting<Texture>(nullTexture);
        }

        public void SelectLink(VelletraPointerEvent ev)
        {
            if (libraryOb != null)
            {
                // Library materials are referenced in place; other library content goes through
                // the asset copy, which invokes the callback itself.
                if (isMaterial)
                {
                    selectLink.Invoke(new PaintStateData.MaterialSource(){FromLibrary = libraryOb.Id});
                    
                }
                else
                {
                    InstantiateContentIdToAssets(libraryOb);
                }
            }
            else
            {
                Debug.Log(psm?.AbsoluteId);
                // For the None entry psm is null, so the fill becomes PropertyId.Empty, which the
                // IsSelected rule in the asset overload treats as selected.
                selectLink.Invoke(new PaintStateData.MaterialSource(){FromAsset = psm?.AbsoluteId ?? PropertyId.Empty});
            }
            
            // Runs right after the branch, so the popup closes without waiting for the
            // asynchronous copy.
            ev.Context.Get<IPopupPlacer>().CloseTopPopup();
        }

        private async void InstantiateContentIdToAssets(INotifyDataObject libraryOb)
        {
            // The new object's id is a fresh unique id from the connection, pushed under the
            // assets container.
            PropertyId newOpId = PropertyDefs.AssetsContainer.Push(Singletons.SessionController().GetConn().CreateNewUniqueObjectId());

            // The new asset is owned by the local user, and its content refers to the library
            // object's id.
            var createDirect = new OpCreateObjectLive(null, newOpId, Singletons.NotifyController().Notify.LocalUserId.Value,
                new ContentTypeAsset(libraryOb.Id));
            // Names the copy with the library name's current value at user-initialized priority.
            var nameSubOp = PropertyOperationHelpers.BuildStringPropertyOp(newOpId.Push("name"),
                new StringPropertyValue {Constant = libraryOb.Name.Value},
                WellKnownAssignmentIds.UserInitialized, WellKnownAssignmentIds.UserInitializedPriority);

            var createHandler = Singletons.SessionController().RoomSystem.LiveOpsSys.Create(createDirect);
            var nameHandler = Singletons.SessionController().RoomSystem.LiveOpsSys.Create(nameSubOp);
            
            // Creation is posted before the name op, and neither is awaited before the callback
            // receives newOpId.
            createHandler.PostAndComplete();
            nameHandler.PostAndComplete();
            
            selectLink.Invoke(new PaintStateData.MaterialSource(){FromAsset = newOpId});
        }
    }
}
