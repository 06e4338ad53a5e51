/*
 * Declares what the rest of the client may read from the notify connection: live settings, the
 * per-topic systems, the product list and filtered views of the received rooms. It also declares
 * the two calls that start and stop the connection. Because the data half is a separate interface,
 * code that only takes INotifyCommunicationData cannot open or close the socket.
 */
using System.Collections.Generic;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.RestApi;
using Velletra.Comm.Languages;

namespace Velletra.Comm.Comm.NotifyApi
{
    /// <summary>What the client reads of the notify data.</summary>
    public interface INotifyCommunicationData
    {
        NotifyUsersSystem UsersSystem { get; }
        NotifyRoomsSystem RoomsSystem { get; }
        NotifyObjectsSystem ObjectsSystem { get; }
        NotifyRolesSystem RolesSystem { get; }
        NotifyPoliciesSystem PoliciesSystem { get; }
        ContextualRoles ContextualRoles { get; }
        IReadonlySetting<string> LocalUserId { get; }
        IReadonlySetting<string> LocalCustomerId { get; }
        IReadonlySetting<string> LocalConnectionId { get; }
        IReadonlySetting<CustomerProfileInfo> CustomerInfo { get; }
        IReadonlySetting<Product> SelfProduct { get; }
        IReadonlySetting<ServerMetadata> ServerMetadata { get; }
        IReadonlyNotifyList<Product> AllProducts { get; }
        RestApiEndpoint LiveEndpoint { get; }

        IReadonlyNotifyDictionary<string, INotifyDataObject> GetCurrentObjects();
        /// <summary>The languages the customer offers for transcription, in the client's order.</summary>
        IReadonlySetting<IReadOnlyList<LanguageEntry>> AvailableOrderedTranscriptionLanguages();
        /// <summary>
        /// Works like the transcription list but for translation; both are settings whose value
        /// follows the customer data as it arrives.
        /// </summary>
        IReadonlySetting<IReadOnlyList<LanguageEntry>> AvailableOrderedTranslationLanguages();
        IReadonlyNotifyDictionary<string, INotifyDataRoom> GetCurrentSystemRoomTemplates();
        IReadonlyNotifyDictionary<string, INotifyDataRoom> GetCurrentCustomerRoomTemplates();
        IReadonlyNotifyDictionary<string, INotifyDataRoom> GetCurrentUserRoomTemplates();
    }

    /// <summary>The notify connection: opened after login, closed at logout.</summary>
    public interface INotifyCommunication : INotifyCommunicationData
    {
        IReadonlySetting<ConnectionStatusEnum> ServerConnectionStatus { get; }

        /// <summary>
        /// Opens a connection to the given endpoint; NotifyCommunication first shuts down any
        /// earlier connection and clears all data received on it.
        /// </summary>
        void Initialize(RestApiEndpoint endpoint);

        void Shutdown();
    }
}
