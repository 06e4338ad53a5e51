/*
 * Binds one entry of the create-space menu to a RoomInitializationData that
 * CreateSpaceMenuBindings passes through Setup. A template entry shows the template's name and
 * thumbnail. The entry with no template shows "Empty Space" and a default skybox image. Select
 * writes this entry's data into the shared selection. Selected is true for the template entry
 * whose id matches the selection, and for the blank entry when the selection has no template id.
 */
using Velletra.Base.Settings;
using UnityEngine;
using Velletra.EngineConnector;

namespace Velletra.UI.Content
{
    public class CreateSpaceMenuEntryBindings : MenuBindingsAttachment
    {
        private ISetting<CreateSpaceMenuBindings.RoomInitializationData> desiredInitialization;

        private CreateSpaceMenuBindings.RoomInitializationData init;
        public void Setup(CreateSpaceMenuBindings.RoomInitializationData init, ISetting<CreateSpaceMenuBindings.RoomInitializationData> desiredInitialization)
        {
            this.desiredInitialization = desiredInitialization;
            this.init = init;
            
            if (init?.RoomTemplate != null)
            {
                // Matches by id rather than by reference, so a selection holding another object
                // for the same template still marks this entry as selected.
                bools["Selected"] = desiredInitialization.Translating(delegate(CreateSpaceMenuBindings.RoomInitializationData di) { return di != null && di.RoomTemplate?.Id == init.RoomTemplate.Id; });

                strings["Name"] = init.RoomTemplate.Name;
                textures["Texture"] = HelperFunctions.GetRoomThumbnailAsync(init.RoomTemplate, false);
            }
            else
            {
                bools["Selected"] = desiredInitialization.Translating(delegate (CreateSpaceMenuBindings.RoomInitializationData di) { return di != null && di.RoomTemplate?.Id == null; });

                strings["Name"] = new Setting<string>("Empty Space");
                textures["Texture"] = new Setting<Texture>(AssetsAccessor.Images.Instance.StringToTexture("skybox_default"));
            }

        }

        public void Select(VelletraPointerEvent cpe)
        {
            desiredInitialization.Value = init;
        }
    }
}
