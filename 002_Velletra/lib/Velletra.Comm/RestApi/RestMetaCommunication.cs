/*
 * Reads data about the server and the customer, and reports client errors. Each nested class
 * mirrors one JSON reply or request. The Product, Release and ServerMetadata classes can turn
 * themselves into NotifyApi types. All calls go through the shared GET and POST helpers, so they
 * carry the token and customer headers.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Velletra.Comm.Comm.NotifyApi;

namespace Velletra.Comm.Comm.RestApi
{
    /// <summary>
    /// Questions about the server itself: product releases, login methods, server and customer
    /// settings; and reports of client errors.
    /// </summary>
    public class RestMetaCommunication : RestCommunicationBase
    {
        public class Release
        {
            public string version;
            public string url;
            public string updateMessage;

            /// <summary>
            /// Copies the three strings as they are, nulls included.
            /// </summary>
            public NotifyApi.Product.Release ToPb() => new NotifyApi.Product.Release { Version = version, Url = url, UpdateMessage = updateMessage };
        }

        public class Product
        {
            public string productId;
            public string name;
            public Release currentRelease;
            public Release minimumRelease;

            /// <summary>
            /// A missing release stays null instead of becoming an empty Release.
            /// </summary>
            public NotifyApi.Product ToPb() => new NotifyApi.Product { ProductId = productId, Name = name, CurrentRelease = currentRelease?.ToPb(), MinimumRelease = minimumRelease?.ToPb() };
        }

        public class AllowedLoginMethods
        {
            /// <summary>"email", "sso", "guest"...</summary>
            public string[] allowedLoginMethods;
        }

        public class ServerMetadata
        {
            public string region;
            public string userMessage;
            public string serverVersion;

            public NotifyApi.ServerMetadata ToNotifyServerMetadata() => new NotifyApi.ServerMetadata { Region = region, UserMessage = userMessage, ServerVersion = serverVersion };
        }

        public class OidcProvider
        {
            public string name;
        }

        public class OidcConfig
        {
            /// <summary>
            /// Keyed by the property names of the JSON object under providers.
            /// </summary>
            public Dictionary<string, OidcProvider> providers;
        }

        public class Saml2Idp
        {
            public string name;
        }

        public class Saml2Config
        {
            public bool enabled;
            public Saml2Idp idp;
        }

        public class CustomerSettings
        {
            /// <summary>Email and password logins are off; users log in through single sign-on.</summary>
            public bool disableDirectLogin;
            public OidcConfig oidcConfig;
            public Saml2Config saml2Config;
        }

        /// <summary>A client error report.</summary>
        public class ExceptionData
        {
            /// <summary>
            /// Null string fields are left out of the report by JsonSettings. alertCount is an int,
            /// so it is always sent, as 0 if unset.
            /// </summary>
            public string severity;
            public string email;
            public string time;
            public string version;
            public string device;
            public string roomName;
            public string roomId;
            public int alertCount;
            public string message;

            /// <summary>
            /// Leaves every field at its default.
            /// </summary>
            public ExceptionData()
            {
            }

            /// <summary>
            /// Sets every field from its matching argument.
            /// </summary>
            public ExceptionData(string severity, string email, string time, string version, string device, string roomName, string roomId, int alertCount, string message)
            {
                this.severity = severity;
                this.email = email;
                this.time = time;
                this.version = version;
                this.device = device;
                this.roomName = roomName;
                this.roomId = roomId;
                this.alertCount = alertCount;
                this.message = message;
            }
        }

        public RestMetaCommunication(RestApiEndpoint endpoint, INetworkRequestImplementation network) : base(endpoint, network)
        {
        }

        /// <summary>This client's product entry, found by <see cref="IntegrationInfo.VelletraProductId"/>.</summary>
        public Task<Product> GetSelfProductInfo() => GetJson<Product>($"api/meta/products/{E(IntegrationInfo.VelletraProductId ?? "")}");

        /// <summary>
        /// Path only, no query.
        /// </summary>
        public Task<AllowedLoginMethods> GetLoginMethodsAsync() => GetJson<AllowedLoginMethods>("api/meta/loginmethods");

        public Task<ServerMetadata> GetServerMetadataGlobalAsync() => GetJson<ServerMetadata>("api/meta/server");

        /// <summary>
        /// Same reply type as the global call. Only the path differs; both carry the customer
        /// header whenever the endpoint has a subdomain.
        /// </summary>
        public Task<ServerMetadata> GetServerMetadataCustomerAsync() => GetJson<ServerMetadata>("api/meta/server/customer");

        public Task<CustomerSettings> GetCustomerSettings() => GetJson<CustomerSettings>("api/meta/customersettings");

        /// <summary>
        /// The reply is only an id result.
        /// </summary>
        public Task<CommIdResult> PostDevException(ExceptionData data) => PostJson<CommIdResult>("api/meta/exceptions", data);
    }
}
