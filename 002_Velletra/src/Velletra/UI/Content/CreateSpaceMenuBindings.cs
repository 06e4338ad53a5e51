/*
 * Builds the create-space menu: a list of room options that joins an optional blank-room entry
 * with room templates taken from the global default-room dictionary, filtered by a client policy
 * and sorted by each template's sort value. Every entry shares the desiredInitialization setting,
 * so clicking an entry records the user's choice here. CreateRoom then either copies the chosen
 * template or creates an empty room over REST, and joins the new room. DeleteTemplate asks for
 * confirmation, removes the template from the local list and then deletes it on the server. The
 * CanCreateRoom and CanDeleteTemplate bindings are derived from the typed name, the selection and
 * permission checks.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ZalmeRio.Scripts.Misc;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using Velletra.EngineConnector;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Velletra.EngineConnector.HelperFunctions;

namespace Velletra.UI.Content
{
    public class CreateSpaceMenuBindings : MenuBindingsAttachment, IDisposable
    {
        /// <summary>
        /// A RoomTemplate of null stands for an empty space with no template to copy.
        /// </summary>
        public class RoomInitializationData
        {
            public INotifyDataRoom RoomTemplate;

            /// <summary>
            /// Falls back to 0 when the template or its sort value is missing.
            /// </summary>
            public int SortOrder => RoomTemplate?.RoomUserSort?.Value ?? 0;
        }

        /// <summary>
        /// Null means nothing is selected; every menu entry is given this same instance and writes
        /// its own data into it on Select.
        /// </summary>
        readonly ISetting<RoomInitializationData> desiredInitialization = new Setting<RoomInitializationData>(null);

        [SerializeField]
        private VelletraInputField nameInputField;

        /// <summary>
        /// Wraps the translated template dictionary so DeleteCustomTemplate can drop an entry
        /// locally before the server call finishes.
        /// </summary>
        private ReadonlyNotifyDictionaryModifier<string, RoomInitializationData> roomInitOptionsModifier;
        private IReadonlySetting<bool> isUserTemplate;
        private IReadonlySetting<bool> isCustomerTemplate;

        /// <summary>
        /// List element that, once its UI object is built, hands its data and the shared selection
        /// to that object's CreateSpaceMenuEntryBindings, which the entry prefab must carry.
        /// </summary>
        private class CreateSpaceMenuOption : IVelletraElement
        {
            private readonly RoomInitializationData init;
            private readonly ISetting<RoomInitializationData> desiredInitialization;

            public CreateSpaceMenuOption(RoomInitializationData init, ISetting<RoomInitializationData> desiredInitialization)
            {
                this.init = init;
                this.desiredInitialization = desiredInitialization;
            }

            public void ElementBuilt(GameObject element)
            {
                var b = element.GetComponent<CreateSpaceMenuEntryBindings>();

                b.Setup(init, desiredInitialization);
            }
        }

        NotifyList<CreateSpaceMenuOption> defaultElements;
        
        NotifyListCombiner<CreateSpaceMenuOption> combined;

        /// <summary>
        /// Set while a creation request is running, so repeated taps or Enter presses start only
        /// one request.
        /// </summary>
        bool creatingRoom;
        
        private void Awake()
        {
            creatingRoom = false;
            
            var nameInputFieldHasTextSetting = new Setting<bool>(false);
            // Whitespace-only text counts as empty, which keeps CanCreateRoom false.
            nameInputField.onValueChanged.AddListener((s) => { nameInputFieldHasTextSetting.Value = !string.IsNullOrWhiteSpace(s); });

            // Pressing Enter creates the room only on non-phone and non-mobile-WebGL devices.
            if (DeviceInfo.Info.DeviceType != ClientDeviceTypeEnum.Phone
                && DeviceInfo.Info.DeviceType != ClientDeviceTypeEnum.WebGlMobile)
            {
                nameInputField.onSubmit.AddListener((s) => { CreateRoom(); });
            }
            
            var hasVelletraContent =
                RoleAndPermissionHelpers.QuickEvaluateClientPolicy(
                    "content:showDefaultServerContent");

            var l0 = Singletons.GlobalDataContainer().Get<NotifyDataContainer>().AllDefaultRooms
                .FilterTwoWay((rId, ndr) =>
                {
                    // Without the default-content permission, only templates with a customer id
                    // stay in the list.
                    if (!hasVelletraContent && string.IsNullOrEmpty(ndr.CustomerId.Value))
                        return false;

                    return true;
                }).DisposeOnDestroy( this);
            
            var l1 = l0.Result.TranslateValue((key, indr) => new RoomInitializationData()
            {
                RoomTemplate = indr
            }).DisposeOnDestroy( this);
            roomInitOptionsModifier = new ReadonlyNotifyDictionaryModifier<string, RoomInitializationData>(l1.Result).DisposeOnDestroy( this);
            
            // Flattens the dictionary into a list sorted by ascending SortOrder; for example,
            // templates with sort values 5, 1 and 3 appear in the order 1, 3, 5.
            var l2 = roomInitOptionsModifier.Result.ReadonlyDictionaryToReadonlyList(
                (s, o) => o, 
                (a, b) => a.SortOrder.CompareTo(b.SortOrder)).TranslateList(
                (env) => new CreateSpaceMenuOption(env, desiredInitialization)).DisposeOnDestroy( this);

            defaultElements = new NotifyList<CreateSpaceMenuOption>();
            
            //Create Room
            if(hasVelletraContent)
                defaultElements.Add(new CreateSpaceMenuOption(new RoomInitializationData(), desiredInitialization));

            combined = new NotifyListCombiner<CreateSpaceMenuOption>(defaultElements, l2.Result);

            // True only when the selected template's id is in the connected user's default
            // templates; any null along the chain gives false.
            isUserTemplate = desiredInitialization.Translating((init) => init?.RoomTemplate?.Id != null && Singletons.NotifyController().Notify.UsersSystem.ConnectedUser?.Value?.DefaultRoomTemplates?.Contains(init.RoomTemplate.Id) == true);
            isCustomerTemplate = desiredInitialization.Translating((init) => init?.RoomTemplate?.Id != null && Singletons.NotifyController().Notify.CustomerInfo?.Value?.DefaultRoomTemplates?.Contains(init.RoomTemplate.Id) == true);
            var isUserOrganizationTemplate = desiredInitialization.Translating((init) => init?.RoomTemplate?.Id != null && RoleAndPermissionHelpers.QuickEvaluateRoomPolicy("org:removeTemplateSpace", init.RoomTemplate.Id));
            var isOrganizationTemplate = desiredInitialization.Translating((init) => init?.RoomTemplate?.Id != null && RoleAndPermissionHelpers.QuickEvaluateRoomPolicy("org:removeOrgTemplateSpace", init.RoomTemplate.Id));
            
            // A template can be deleted if the user has the org:removeTemplateSpace permission and
            // it is a user template, or has the org:removeOrgTemplateSpace permission and it is a
            // customer template.
            var l3 = AndSetting(isUserOrganizationTemplate, isUserTemplate);
            var l4 = AndSetting(isOrganizationTemplate, isCustomerTemplate);
            
            bools["CanDeleteTemplate"] = OrSetting(l3, l4);

            elementLists["DefaultRoomInitializations"] = combined.Result;
            
            bools["CanCreateRoom"] = AndSetting(nameInputFieldHasTextSetting, desiredInitialization.Translating((di) => di != null));
        }

        public void DeleteTemplate(VelletraPointerEvent cpe)
        {
            if (desiredInitialization.Value?.RoomTemplate == null)
                return;

            // Captured now so that a later change of selection cannot change which template, or
            // which endpoint, the confirmed deletion uses.
            var customerTemplate = isCustomerTemplate.Value;
            var roomTemplateId = desiredInitialization.Value.RoomTemplate?.Id;
            
            DialogHelper.Create.YesOrNo(cpe.Context, "yesno", "", "Are you sure you want to delete this template?", "Yes", "No", () => DeleteCustomTemplate(roomTemplateId, customerTemplate));
        }

        public void CreateRoom()
        {
            // Runs the async creation through the scheduler on the main thread.
            Singletons.Scheduler().ExecInMainThreadTask(CreateRoomTask, nameof(CreateRoom));
        }
        
        async Task CreateRoomTask()
        {
            if (string.IsNullOrEmpty(nameInputField.text) || desiredInitialization.Value == null)
                return;

            if (creatingRoom) //Don't add multiple rooms if user spam taps
                return;
            
            creatingRoom = true;
            
            try
            {
                //Copy a velletra template
                if (desiredInitialization.Value.RoomTemplate != null)
                {
                    // The true and 0 arguments match what DuplicateMenuBindings passes when
                    // IncludeChat is off and HoursAgo is 0.
                    var result = await RestCommunicationHelpers.PostRoomCopy(desiredInitialization.Value.RoomTemplate.Id, nameInputField.text, RoomMetadata.Types.RoomAccess.Public, true, 0);
                    Singletons.SessionSelectionController().JoinRoom(result._id);
                }
                else
                {
                    var createResult = await RestCommunicationHelpers.PostCreateRoom(nameInputField.text, "");
                    Singletons.SessionSelectionController().JoinRoom(createResult._id);
                }
            }
            catch (Exception e)
            {
                // Clearing the flag on failure lets the user try again.
                creatingRoom = false;
                DebugOutput.Error("Creation failed: " + e);
                return;
            }
        }

        private async void DeleteCustomTemplate(string id, bool isCustomerTemplate)
        {
            // Clearing the selection first switches CanCreateRoom and CanDeleteTemplate to false
            // while the deletion runs.
            desiredInitialization.Value = null;
            
            var communication = new RestRoomCommunication(UserSettings.Instance.ApiEndpoint, Singletons.DeviceInitManager().Device.NetworkImplementation);

            // If no entry matches, FirstOrDefault returns a default pair whose Value is null, so
            // nothing is removed.
            var val = roomInitOptionsModifier.Result.FirstOrDefault(o => object.Equals(o.Value?.RoomTemplate?.Id, id));

            if (val.Value != null)
                roomInitOptionsModifier.RemoveElement(val.Key);

            var rId = id;
            
            if(isCustomerTemplate)
                await communication.DeleteRoomAsCustomerDefaultAsync(rId);
            else //Organizational template
                await communication.DeleteRoomAsDefaultAsync(rId);
        }

        public void Dispose()
        {
            // Stops the combiner from following changes to its two source lists.
            combined.CeaseCombining();
        }
    }
    
}
