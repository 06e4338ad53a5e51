using System;

namespace Velletra.Comm.Comm.RestApi
{
    /// <summary>
    /// Where the Velletra server is and who is asking: host (with port), customer sub-domain,
    /// authorization token and whether TLS is used.
    /// </summary>
    public class RestApiEndpoint
    {
        public RestApiEndpoint(string server, string customerSubDomain, string authorizationToken, bool useSsl, bool localMode)
        {
            Server = server;
            CustomerSubDomain = customerSubDomain;
            AuthorizationToken = string.IsNullOrEmpty(authorizationToken) ? null : authorizationToken;
            UseSsl = useSsl;
            LocalMode = localMode;
        }

        /// <summary>Host and port, e.g. "127.0.0.1:5080".</summary>
        public string Server { get; }
        public string CustomerSubDomain { get; }
        public string AuthorizationToken { get; }
        public bool UseSsl { get; }
        /// <summary>Set when the endpoint was parsed from a single host name, not a domain pair.</summary>
        public bool LocalMode { get; }

        public RestApiEndpoint WithAuthorization(string token) => new RestApiEndpoint(Server, CustomerSubDomain, token, UseSsl, LocalMode);

        public Uri BaseUri => new Uri($"{(UseSsl ? "https" : "http")}://{Server}/");

        /// <summary>"http(s)://host/api/..." for a path such as "api/rooms".</summary>
        public Uri ApiUri(string path) => new Uri(BaseUri, path.TrimStart('/'));

        /// <summary>
        /// Content addresses come as absolute URLs or as paths on this server; null for an empty
        /// address or one that is not a valid URI.
        /// </summary>
        public Uri GetUriForRemoteContent(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
                return null;
            if (Uri.TryCreate(path, UriKind.Absolute, out var abs) && (abs.Scheme == "http" || abs.Scheme == "https"))
                return abs;
            return Uri.TryCreate(BaseUri, path.TrimStart('/'), out var rel) ? rel : null;
        }

        /// <summary>The host's name without port or path.</summary>
        private static string NameOf(string host)
        {
            var name = host.Split('/')[0];
            if (name.StartsWith("["))
                name = name.Substring(0, name.IndexOf(']') + 1);
            else if (name.Contains(":"))
                name = name.Substring(0, name.IndexOf(':'));
            return name;
        }

        private static bool IsLoopback(string host)
        {
            var name = NameOf(host);
            return name == "localhost" || name == "127.0.0.1" || name == "[::1]";
        }

        /// <summary>
        /// A single host name: "https://" asks for TLS, "http://" or no scheme does not. A first
        /// label in front of a server's name is the customer sub-domain: "acme.host.net" and
        /// "acme.127.0.0.1:5080" are customer "acme" on "host.net" and "127.0.0.1:5080"; "host.net",
        /// "localhost" and an IP address have none.
        /// </summary>
        public static RestApiEndpoint ParseFromHostname(string hostname)
        {
            var h = (hostname ?? "").Trim();
            bool ssl = false;
            if (h.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                ssl = true;
                h = h.Substring(8);
            }
            else if (h.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
            {
                h = h.Substring(7);
            }
            h = h.TrimEnd('/');
            string customer = null;
            var dot = h.IndexOf('.');
            if (dot > 0 && !System.Net.IPAddress.TryParse(NameOf(h), out _))
            {
                var server = NameOf(h.Substring(dot + 1));
                if (server.Contains(".") || server == "localhost")
                {
                    customer = h.Substring(0, dot);
                    h = h.Substring(dot + 1);
                }
            }
            return new RestApiEndpoint(h, customer, null, ssl, true);
        }

        /// <summary>
        /// The customer sub-domain and server domain as typed in the login menu. TLS is used
        /// except on a loopback host.
        /// </summary>
        public static RestApiEndpoint FromUserInterfacePair(string customerSubdomain, string userDomain)
        {
            var server = (userDomain ?? "").Trim().TrimEnd('/');
            return new RestApiEndpoint(server, string.IsNullOrWhiteSpace(customerSubdomain) ? null : customerSubdomain.Trim(), null, !IsLoopback(server), false);
        }

        /// <summary>"customer.domain", or the domain alone; null without a domain.</summary>
        public static string ToUserDomainString(string customerSubdomain, string userDomain)
        {
            if (string.IsNullOrWhiteSpace(userDomain))
                return null;
            return string.IsNullOrWhiteSpace(customerSubdomain) ? userDomain : $"{customerSubdomain}.{userDomain}";
        }

        public string ToUserDomainString() => ToUserDomainString(CustomerSubDomain, Server);

        public (string customerSubdomain, string userDomain) ToUserDomainPair() => (CustomerSubDomain ?? "", Server);

        public override string ToString() => $"{(UseSsl ? "https" : "http")}://{ToUserDomainString()}";
    }
}
