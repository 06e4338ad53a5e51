/*
 * Turns a custom-scheme launch URL, passed as the second command-line argument, into user
 * settings. CommandLineArgHandler picks the URL out of the arguments. UrlWorkspacesData splits it
 * into an action path segment, query values and a server endpoint. The handler then copies the
 * non-empty values into UserSettings.Instance, overriding what was stored before. Tokens are
 * masked by RedactToken before any URL is logged.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Velletra.Base.Collections;
using Velletra.Base.Net;
using Velletra.Comm.Comm.RestApi;
using Velletra.EngineConnector;
using Velletra.Base.Core;

public class UrlWorkspacesData
{
    
        public string IntendedFunc;
        
        public RestApiEndpoint Host;
        
        public string Email;
        public string Provider;
        public string RoomId;
        public string JoinCode;
        public string InstantLinkCode;
        public string SsoToken;
        public string Fullscreen;
        public string UserType;
        /// <summary>
        /// Fills the fields from one URL. The Uri constructor throws on a malformed string, and
        /// with fewer than two path segments this logs and returns, leaving every field null. A
        /// missing query key gives null, and only the first value of a repeated key is kept.
        /// </summary>
        public void Parse(string urlStr)
        {
            
            var uri = new System.Uri(urlStr);
            
            if (uri.Segments.Length < 2)
            {
                DebugOutput.Error($"Invalid Url: {CommandLineArgHandler.RedactToken(uri.ToString())}");
                return;
            }
            // Segments keeps trailing slashes, so a path of /join gives "join" but /join/ gives
            // "join/", which the handler will not match.
            IntendedFunc = uri.Segments[1];

            var queryParams = ParseHelpers.ParseQueryString(uri);

            RoomId = queryParams.LookupC("roomid")?.FirstOrDefault();
            Email  = queryParams.LookupC("email")?.FirstOrDefault();
            Provider = queryParams.LookupC("provider")?.FirstOrDefault();
            JoinCode = queryParams.LookupC("joincode")?.FirstOrDefault();
            InstantLinkCode = queryParams.LookupC("instantlink")?.FirstOrDefault();
            SsoToken = queryParams.LookupC("token")?.FirstOrDefault();
            Fullscreen = queryParams.LookupC("fullscreen")?.FirstOrDefault();
            UserType = queryParams.LookupC("usertype")?.FirstOrDefault();

            var requireSsl = queryParams.ContainsKey("ssl") && queryParams["ssl"].FirstOrDefault()?.ToLowerInvariant()?.Contains("false") != true;
            Host = RestApiEndpoint.ParseFromHostname((requireSsl ? "https://" : "") + uri.Host + (uri.IsDefaultPort ? string.Empty : $":{uri.Port}"));
        }
        /// <summary>
        /// Masks a non-empty token as ***, while a null or empty one is printed as it is.
        /// </summary>
        public override string ToString() => $"Host = {Host}, roomId = {RoomId}, token = {(string.IsNullOrEmpty(SsoToken) ? SsoToken : "***")}, email = {Email}, provider = {Provider}, joinCode = {JoinCode}, fullscreen = {Fullscreen}, userType = {UserType}";
}

public static class CommandLineArgHandler
{
    /// <summary>
    /// Holds the raw, unredacted URL from the last call to ParseWorkspacesUrl.
    /// </summary>
    public static string LastParsedUrl;

    public static void HandleCommandLineArguments(string[] args = null)
    {
        if (args == null)
        {
            return;
        }
    
        //args[0] is the filepath that the executable was run at
        
        //Check for url in args 1
        if (args.Length > 1)
        {
            var firstArgument = args[1];
            // Only the argument at index 1 is checked, and only when it contains a scheme
            // separator, so every other argument is ignored.
            if (firstArgument.Contains("://"))
            {
                ParseWorkspacesUrl(firstArgument);
            }
        }
    }
    
    /// <summary>
    /// Example: velletra://join?roomid=<roomsessionId>&hostname=<someHostname>&token=<some token> 
    /// </summary>
    /// <param name="urlStr"></param>
    public static void ParseWorkspacesUrl(string urlStr)
    {
        LastParsedUrl = urlStr;
        DebugOutput.Info("Parsing url string: " + RedactToken(urlStr));

        var urlData = new UrlWorkspacesData();
        urlData.Parse(urlStr);
        //Now have url data
        
       
        //Apply settings from url, to override what is in user settings
        if (urlData.Host != null)
        {
            UserSettings.Instance.LinkHostname.Value = urlData.Host.ToUserDomainString();

            UserSettings.Instance.ServerCustomerSubdomain.Value = urlData.Host.ToUserDomainPair().customerSubdomain;
            UserSettings.Instance.ServerHostname.Value = urlData.Host.ToUserDomainPair().userDomain;
        }

        // Exact, case-sensitive match on the path segment, so any other value applies no join or
        // auth settings.
        if (urlData.IntendedFunc == "join")
        {
            if (!string.IsNullOrEmpty(urlData.RoomId))
            {
                UserSettings.Instance.LoadSessionFromFile.Value = urlData.RoomId;
            }
        
            if (!string.IsNullOrEmpty(urlData.SsoToken))
            {
                UserSettings.Instance.SSOToken.Value = urlData.SsoToken;
            }
            if (!string.IsNullOrEmpty(urlData.JoinCode))
            {
                UserSettings.Instance.JoinWithJoinCode.Value = urlData.JoinCode;
            }
            if (!string.IsNullOrEmpty(urlData.InstantLinkCode))
            {
                UserSettings.Instance.JoinWithInstantLinkCode.Value = urlData.InstantLinkCode;
            }
           
        }
        
        if (urlData.IntendedFunc == "auth")
        {
            if (!string.IsNullOrEmpty(urlData.SsoToken))
            {
                UserSettings.Instance.SSOToken.Value = urlData.SsoToken;
            }

            if (!string.IsNullOrEmpty(urlData.Email))
            {
                UserSettings.Instance.LastValidUserEmail.Value = urlData.Email;
            }
            if (!string.IsNullOrEmpty(urlData.Provider))
            {
                UserSettings.Instance.SSOProvider.Value = urlData.Provider;
            }
        }

        // Only the exact string "true" turns fullscreen on, and nothing here turns it off.
        if (urlData.Fullscreen == "true")
        {
            UserSettings.Instance.AllowFullscreen.Value = true;
            Screen.fullScreen = true;
        }
        if (urlData.UserType != "" && urlData.UserType == "viewer")
        {
            UserSettings.Instance.ScreenspaceMenusVisible.Value = false;
        }

        DebugOutput.Info("URL = " + RedactToken(urlStr) + ", " + urlData);
    }

    internal static string RedactToken(string urlStr)
    {
        if (string.IsNullOrEmpty(urlStr))
            return urlStr;
        // Replaces what follows any key ending in token=, up to the next &, with ***, ignoring
        // case. For example, "?roomid=5&token=abc&x=1" becomes "?roomid=5&token=***&x=1".
        return Regex.Replace(urlStr, "(token=)[^&]*", "$1***", RegexOptions.IgnoreCase);
    }
}
