/*
 * Keeps a client-side mirror of the server's notify socket. Raw bytes from the socket go to
 * OnData, which parses the JSON and handles the session-level messages itself: self, customer,
 * product and server metadata. Every other message is routed to the users, rooms, objects, roles
 * or policies system. Those systems send their requests back through Send, which records each
 * request and writes it to the socket only once a self message has set the status to Connected;
 * each later self message replays all recorded requests. Initialize must run before anything is
 * received, and Shutdown or a Failed status clears all mirrored state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velletra.Base.Core;
using Velletra.Base.Scheduler;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.RestApi;
using Velletra.Comm.Languages;

namespace Velletra.Comm.Comm.NotifyApi
{
    /// <summary>
    /// The notify socket's client: after connecting, the server sends who is logged in ("self"),
    /// the customer, the products and server facts; each topic's records follow once listened to,
    /// and every change to them is pushed as it happens. Handled on the scheduler's thread.
    /// </summary>
    public class NotifyCommunication : INotifyCommunication
    {
        /// <summary>
        /// Called once for each Initialize, so every connection gets a new socket object.
        /// </summary>
        private readonly Func<INotifyWebsocketRaw> socketFactory;
        private readonly IScheduler scheduler;
        private INotifyWebsocketRaw socket;
        /// <summary>
        /// Every request sent by a system, in order; it is kept so the requests can be replayed
        /// after the next self message, and it is emptied by Clear.
        /// </summary>
        private readonly List<NotifyMessage> listening = new List<NotifyMessage>();

        private readonly Setting<ConnectionStatusEnum> status = new Setting<ConnectionStatusEnum>(ConnectionStatusEnum.Disconnected);
        private readonly Setting<string> localUserId = new Setting<string>();
        private readonly Setting<string> localCustomerId = new Setting<string>();
        private readonly Setting<string> localConnectionId = new Setting<string>();
        private readonly Setting<CustomerProfileInfo> customerInfo = new Setting<CustomerProfileInfo>();
        private readonly Setting<Product> selfProduct = new Setting<Product>();
        private readonly Setting<ServerMetadata> serverMetadata = new Setting<ServerMetadata>();
        private readonly NotifyList<Product> allProducts = new NotifyList<Product>();

        public NotifyCommunication(Func<INotifyWebsocketRaw> socketFactory, IScheduler scheduler)
        {
            this.socketFactory = socketFactory;
            this.scheduler = scheduler;
            // The systems are given Send rather than the socket, so a request made before
            // connecting is recorded and sent later.
            UsersSystem = new NotifyUsersSystem(Send);
            // Rooms resolve users through UsersSystem; a null id returns null directly, so a room
            // without an owner never triggers a lookup.
            RoomsSystem = new NotifyRoomsSystem(Send, id => id == null ? null : UsersSystem.LookupUser(id), () => localUserId.Value);
            ObjectsSystem = new NotifyObjectsSystem(Send, () => localUserId.Value, () => localCustomerId.Value);
            RolesSystem = new NotifyRolesSystem(Send);
            PoliciesSystem = new NotifyPoliciesSystem(Send);
            ContextualRoles = new ContextualRoles(this);
            // Refreshes every room whenever a user record arrives. A room received before its
            // owner's or the local user's record gets them here, because RefreshConnectedMember
            // also fills an owner that is still empty.
            UsersSystem.Info.ItemAddedEvent += (k, v) =>
            {
                foreach (var r in RoomsSystem.Info.Values.OfType<NotifyDataRoom>())
                    r.RefreshConnectedMember();
            };
        }

        public NotifyUsersSystem UsersSystem { get; }
        public NotifyRoomsSystem RoomsSystem { get; }
        public NotifyObjectsSystem ObjectsSystem { get; }
        public NotifyRolesSystem RolesSystem { get; }
        public NotifyPoliciesSystem PoliciesSystem { get; }
        public ContextualRoles ContextualRoles { get; }
        public IReadonlySetting<ConnectionStatusEnum> ServerConnectionStatus => status;
        public IReadonlySetting<string> LocalUserId => localUserId;
        public IReadonlySetting<string> LocalCustomerId => localCustomerId;
        public IReadonlySetting<string> LocalConnectionId => localConnectionId;
        public IReadonlySetting<CustomerProfileInfo> CustomerInfo => customerInfo;
        public IReadonlySetting<Product> SelfProduct => selfProduct;
        public IReadonlySetting<ServerMetadata> ServerMetadata => serverMetadata;
        public IReadonlyNotifyList<Product> AllProducts => allProducts;
        public RestApiEndpoint LiveEndpoint { get; private set; }
        /// <summary>
        /// The raw customer record, kept beside customerInfo so the language lists can read its
        /// language codes.
        /// </summary>
        internal NotifyCustomerData CustomerData { get; private set; }

        public IReadonlyNotifyDictionary<string, INotifyDataObject> GetCurrentObjects() => ObjectsSystem.Info;

        /// <summary>
        /// Null codes mean no restriction and return the full list. Otherwise the full list is
        /// filtered and keeps its own order: codes ["en","de"] yield the entries of All with those
        /// codes, in All's order rather than the order of the codes.
        /// </summary>
        private static IReadOnlyList<LanguageEntry> Offered(string[] codes) =>
            codes == null ? LocalOrderedTranscriptionLanguages.All : LocalOrderedTranscriptionLanguages.All.Where(l => codes.Contains(l.code)).ToList();

        /// <summary>
        /// With no customer yet, the codes are an empty array and the result is an empty list. Once
        /// a customer is known but lists no transcription codes, the null falls through to the full
        /// list. OnData assigns CustomerData before customerInfo, so the mapping reads the new
        /// record.
        /// </summary>
        public IReadonlySetting<IReadOnlyList<LanguageEntry>> AvailableOrderedTranscriptionLanguages() =>
            customerInfo.Translating(c => Offered(c == null ? new string[0] : CustomerData?.transcriptionLanguages));

        public IReadonlySetting<IReadOnlyList<LanguageEntry>> AvailableOrderedTranslationLanguages() =>
            customerInfo.Translating(c => Offered(c == null ? new string[0] : CustomerData?.translationLanguages));

        /// <summary>
        /// One filterer per scope, built on first request and then reused, so each template getter
        /// returns the same live dictionary every time.
        /// </summary>
        private readonly Dictionary<string, NotifyDictionaryFilterer<string, INotifyDataRoom>> templates = new Dictionary<string, NotifyDictionaryFilterer<string, INotifyDataRoom>>();

        /// <summary>The templates of one scope among the spaces received, kept current.</summary>
        private IReadonlyNotifyDictionary<string, INotifyDataRoom> Templates(string scope)
        {
            // Only rooms flagged as templates whose scope string matches exactly, for example
            // "user", pass the filter.
            if (!templates.TryGetValue(scope, out var f))
                templates[scope] = f = new NotifyDictionaryFilterer<string, INotifyDataRoom>(RoomsSystem.Info, (id, r) => r.IsTemplate && r.TemplateScope == scope);
            return f.Result;
        }

        public IReadonlyNotifyDictionary<string, INotifyDataRoom> GetCurrentSystemRoomTemplates() => Templates("system");
        public IReadonlyNotifyDictionary<string, INotifyDataRoom> GetCurrentCustomerRoomTemplates() => Templates("customer");
        public IReadonlyNotifyDictionary<string, INotifyDataRoom> GetCurrentUserRoomTemplates() => Templates("user");

        public void Initialize(RestApiEndpoint endpoint)
        {
            // Drops any earlier socket and all data received on it, so a second Initialize starts
            // from an empty state.
            Shutdown();
            LiveEndpoint = endpoint;
            socket = socketFactory();
            // The handlers are attached before the socket starts, so no early event is missed.
            socket.DataReceivedEvent += OnData;
            socket.StatusChangedEvent += OnStatus;
            socket.ErrorEvent += OnError;
            // Stays SettingUp until a socket status or the self message changes it.
            status.Value = ConnectionStatusEnum.SettingUp;
            socket.Initialize(endpoint, false);
        }

        public void Shutdown()
        {
            if (socket != null)
            {
                // The field is set to null first, so any Send made while the socket shuts down
                // finds no socket to write to.
                var s = socket;
                socket = null;
                s.DataReceivedEvent -= OnData;
                s.StatusChangedEvent -= OnStatus;
                s.ErrorEvent -= OnError;
                s.Shutdown();
            }
            // Runs even when no socket existed, so Shutdown always leaves empty data and a
            // Disconnected status.
            Clear();
            status.Value = ConnectionStatusEnum.Disconnected;
        }

        private void Clear()
        {
            listening.Clear();
            UsersSystem.Reset();
            RoomsSystem.Reset();
            ObjectsSystem.Reset();
            RolesSystem.Reset();
            PoliciesSystem.Reset();
            // The connected user and the local ids are cleared together, so nothing counts as the
            // local user until a new self message arrives.
            UsersSystem.connectedUser.Value = null;
            localUserId.Value = null;
            localCustomerId.Value = null;
            customerInfo.Value = null;
            CustomerData = null;
            selfProduct.Value = null;
            serverMetadata.Value = null;
        }

        /// <summary>Requests made while not connected are sent once the server has said who we are.</summary>
        private void Send(NotifyMessage m)
        {
            // Every request is recorded whether or not it is sent now; while the status is not
            // Connected, the request waits here for HandleSelf to send it.
            listening.Add(m);
            // A request is written only while Connected, as UTF-8 JSON using the REST client's
            // serializer settings.
            if (status.Value == ConnectionStatusEnum.Connected)
                socket?.Send(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(m, RestCommunicationBase.JsonSettings)));
        }

        private void OnError(string err) => DebugOutput.Warning($"Notify: {err}");

        private void OnStatus(ConnectionStatusEnum s)
        {
            // Failed wipes all received data and recorded requests before reporting Failed.
            // Running is never passed on, so the status keeps its previous value; any other status
            // is copied as is.
            if (s == ConnectionStatusEnum.Failed)
            {
                Clear();
                status.Value = ConnectionStatusEnum.Failed;
            }
            else if (s != ConnectionStatusEnum.Running)
            {
                status.Value = s;
            }
        }

        private void OnData(byte[] data)
        {
            NotifyMessage m;
            try
            {
                // An unreadable message is logged and dropped, and the connection stays open.
                m = JsonConvert.DeserializeObject<NotifyMessage>(Encoding.UTF8.GetString(data));
            }
            catch (JsonException e)
            {
                DebugOutput.Warning($"Unreadable notify message: {e.Message}");
                return;
            }

            switch (m.type)
            {
                case NotifyMessage.Self:
                    HandleSelf(m);
                    break;
                case NotifyMessage.Customer:
                    // The customer id, profile and policy flag all come from this one record.
                    // CustomerData is set first because the language lists read it when
                    // customerInfo changes.
                    CustomerData = m.data.ToObject<NotifyCustomerData>();
                    localCustomerId.Value = CustomerData._id;
                    customerInfo.Value = new CustomerProfileInfo(CustomerData);
                    PoliciesSystem.isActive.Value = CustomerData.policiesActive;
                    break;
                case NotifyMessage.Product:
                    var p = m.data.ToObject<RestMetaCommunication.Product>().ToPb();
                    // Removing by id before adding replaces an earlier copy of the same product,
                    // and that product moves to the end of the list.
                    allProducts.RemoveAll(x => x.ProductId == p.ProductId);
                    allProducts.Add(p);
                    // Only the product whose id equals IntegrationInfo.VelletraProductId becomes
                    // selfProduct.
                    if (p.ProductId == IntegrationInfo.VelletraProductId)
                        selfProduct.Value = p;
                    break;
                case NotifyMessage.ServerMeta:
                    serverMetadata.Value = m.data.ToObject<RestMetaCommunication.ServerMetadata>().ToNotifyServerMetadata();
                    break;
                default:
                    Route(m);
                    break;
            }
        }

        private void HandleSelf(NotifyMessage m)
        {
            // A missing data object or connectionId field leaves the connection id null.
            localConnectionId.Value = m.data?["connectionId"]?.ToString();
            var user = m.data?["user"]?.ToObject<RestUserProfile>();
            localUserId.Value = m.id;
            // The self user's profile is wrapped as an ordinary user message, so UsersSystem
            // stores it like any other user.
            UsersSystem.Handle(new NotifyMessage { type = NotifyMessage.User, id = m.id, data = JToken.FromObject(user) });
            UsersSystem.connectedUser.Value = UsersSystem.GetIfExists(m.id);
            // Connected is set before the replay so that each Send below writes to the socket.
            status.Value = ConnectionStatusEnum.Connected;
            // A copy is taken and the list cleared because Send adds each request back, so the
            // list ends up holding each request once, not twice.
            var queued = listening.ToList();
            listening.Clear();
            queued.ForEach(Send);
        }

        private void Route(NotifyMessage m)
        {
            // Complete and Error messages name their topic in m.topic, and other messages are
            // routed by their type. For example, a Complete message with topic "rooms" goes to
            // RoomsSystem.
            var topic = m.type == NotifyMessage.Complete || m.type == NotifyMessage.Error ? m.topic : m.type;
            // Types and topics not listed here are ignored.
            switch (topic)
            {
                case NotifyMessage.User:
                case "users":
                    UsersSystem.Handle(m);
                    // An update to the local user's own record also refreshes connectedUser.
                    if (m.id != null && m.id == localUserId.Value)
                        UsersSystem.connectedUser.Value = UsersSystem.GetIfExists(m.id);
                    break;
                case NotifyMessage.Room:
                case "rooms":
                    RoomsSystem.Handle(m);
                    break;
                case NotifyMessage.Object:
                case "objects":
                    ObjectsSystem.Handle(m);
                    break;
                case NotifyMessage.Role:
                case "roles":
                    RolesSystem.Handle(m);
                    break;
                case NotifyMessage.Policy:
                case "policies":
                    PoliciesSystem.Handle(m);
                    break;
            }
        }
    }
}
