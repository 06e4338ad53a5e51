/*
 * Backs one quick-access entry of the insert dropdown. Setup must be called with its data object
 * before PickOption is used. Setup publishes the entry's name, a server thumbnail and an
 * "IsSelected" flag. The flag is true while either controller's current mode is splatting this
 * object. PickOption spawns the object for placement after the duplicate check.
 */
using Velletra.Base.Core;
using Velletra.Base.ProcessSys;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.EngineConnector;
using UnityEngine;

namespace Velletra.UI.Content.TopRibbon
{
    public class InsertDropdownQuickAccessEntry : MenuBindingsAttachment
    {
        private INotifyDataObject dataObject;
        private IProcessTaskHandle<TextureLoader.TextureLoadedEntry> thumbnailHandle;
        
        public void Setup(INotifyDataObject ob)
        {
            dataObject = ob;
            //Setup everything we need here (like locating the thumbnail)

            ModeController leftMode = Singletons.LeftControllerContext()?.Get<ModeController>();
            ModeController rightMode = Singletons.RightControllerContext()?.Get<ModeController>();

            // A missing controller context, mode controller or mode leaves that side permanently
            // false.
            var leftDataObject = leftMode?.Mode?.Translating(IsCurrentDefaultOption) 
                                 ?? new Setting<bool>(false);

            var rightDataObject = rightMode?.Mode?.Translating(IsCurrentDefaultOption) 
                                  ?? new Setting<bool>(false);

            bools["IsSelected"] = leftDataObject.OrSetting(rightDataObject);
            
            strings["OptionName"] = ob.GetDisplayName();

            var serverThumb = new ServerContentThumbnailLive(ob, null);
            // The thumbnail loader lives exactly as long as this entry.
            serverThumb.DisposeOnDestroy(this);
            textures["OptionIcon"] = serverThumb.Thumbnail;
        }

        /// <summary>
        /// Matches only a SplatterMode whose target is a RemoteContentSplattable with the same Id
        /// as this entry's object.
        /// </summary>
        private bool IsCurrentDefaultOption(IMode m)
        {
            if (m is SplatterMode sm)
            {
                if (sm.SplatTarget is RemoteContentSplattable rind)
                {
                    return rind.Content.Id.Equals(dataObject.Id);
                }
            }

            return false;
        }

        public void PickOption(VelletraPointerEvent pointerEvent)
        {
            // Nothing is spawned when duplicate validation rejects the object.
            if (!HelperFunctions.ValidateDuplicateObjects(dataObject))
                return;

            var context = pointerEvent.Context;
            FileSelection.SpawnButtonObject(new RemoteContentSplattable(dataObject, dataObject.GetDisplayName().Value, false, false), context, dataObject.GetDisplayName().Value);
        }
    }
}
