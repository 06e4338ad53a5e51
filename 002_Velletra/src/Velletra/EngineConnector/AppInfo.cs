/*
 * Holds the build's fixed identity constants and derives build flags, a preferences key, a storage
 * folder name and a comparable version from them. EstablishIntegrationInfoAndPerBuildSettings runs
 * the start-up steps in order. It pushes identity values into IntegrationInfo and loads
 * velletra.cfg from the streaming assets folder. It then sets default Windows paths, and replaces
 * them with a common root only when the config gives an absolute DataPath.
 */
using System;
using System.Globalization;
using Velletra.Base.Collections;
using Velletra.Base.Core;
using Velletra.Comm;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using UnityEngine;

namespace Velletra.EngineConnector
{
    public static class AppInfo
    {
        public const string applicationName = "PriraVik";
        public const string applicationType = "VelletraSource";
        public const string companyName = "PriraVik";
        public const string applicationPathName = "PriraVik";
        public const string displayName = "PriraVik";
        public const string applicationIdent = "priravik";
        public const string productId = "priravik-windows";
        public const string supportEmail = "support@vendor.example";
        public const string safetyEmail = "support@vendor.example";
        public const string contactUrl = "https://www.vendor.example";
        public const string homeUrl = "https://www.vendor.example";
        public const string privacyUrl = "https://www.vendor.example/privacy-policy";
        public const string touUrl = "https://www.vendor.example/terms-conditions";
        public const string copyright = "©2024 WelneRia™";
        public const string arTrackerUrl = "";

        public const string defaultAvatarName = "Velletra Avatar";
        public const string defaultLibraryContentType = "";
        public const string buildVersion = "2025.1.22"; // Expected in format YYYY.M.D[-suffix] (no spaces, MUST start with 4-digit year)
        public const string buildType = "live"; // "live" or "stage" typically
        public static string whitelabelForSubdomain = "priravik"; // Used to make PriraVik branded build
        public static readonly bool localServerBuild = false;
        public static readonly bool useScreenNameAsUserIdent = true;

        public const string defaultServer = "cavrn.us";
        public const string buildTarget = "windows";
        public const string defaultCustomerSubdomain = "priravik";

        /// <summary>
        /// Matches "live" anywhere in the lower-cased build type, so "live" gives false and "stage"
        /// gives true, and any type containing "live" counts as live.
        /// </summary>
        public static bool DevOrStageBuild => !buildType.ToLowerInvariant().Contains("live");
        public static bool EasterEggsAllowed => DevOrStageBuild;

        /// <summary>
        /// A null, empty or whitespace-only subdomain means not whitelabelled. This field is a
        /// mutable static, so changing it at runtime changes PreferencesKey and the value pushed to
        /// IntegrationInfo.
        /// </summary>
        public static bool IsWhitelabelledBuild => !string.IsNullOrWhiteSpace(whitelabelForSubdomain);

        /// <summary>
        /// For example, "live" with no local server and the subdomain "priravik" gives
        /// "live-priravik".
        /// </summary>
        public static string PreferencesKey => $"{buildType}{(localServerBuild ? "local" : "")}{(IsWhitelabelledBuild ? $"-{whitelabelForSubdomain}" : "")}";

        /// <summary>
        /// Live builds use displayName, plus "Local" for local-server builds. Other types append
        /// the build type in title case: for example, "stage" gives "PriraVikStage", or
        /// "PriraVikStageLocal" for a local-server build.
        /// </summary>
        public static string AppNameStorageFolder { get; } =
            $"{displayName}{(buildType.ToLowerInvariant().Contains("live") ? (localServerBuild ? "Local" : "") : ($"{CultureInfo.InvariantCulture.TextInfo.ToTitleCase(buildType)}{(localServerBuild ? "Local" : "")}"))}";

        public static bool DeveloperEnvironmentBuild => false;

        /// <summary>
        /// Call it before anything reads IntegrationInfo or CollabPaths, since it is what fills
        /// both.
        /// </summary>
        public static void EstablishIntegrationInfoAndPerBuildSettings()
        {
            var streamingAssetsDir = Application.streamingAssetsPath;

            // The display name doubles as the application id, and the version string is passed
            // unparsed.
            var integrationInfo = new Comm.Comm.ClientProvidedIntegrationInfo()
            {
                ApplicationId = displayName,
                ApplicationVersion = buildVersion
            };

            // The whole info object is assigned first, then the separate per-build fields are set
            // on IntegrationInfo one by one.
            IntegrationInfo.AssignIntegrationInfo(integrationInfo);
            IntegrationInfo.VelletraProductId = productId;
            IntegrationInfo.ApplicationStorageFolderName = displayName;
            IntegrationInfo.OnPremisesBuild = localServerBuild;
            IntegrationInfo.UseScreenNameAsUserIdent = useScreenNameAsUserIdent;
            IntegrationInfo.WhitelabelForSubdomain = whitelabelForSubdomain;

            DebugOutput.Info($"Initializing version {buildVersion}");
            Config config = new Config(System.IO.Path.Combine(streamingAssetsDir, "velletra.cfg")); // Load Config File

            // Defaults must be set before the DataPath check so that a valid override replaces
            // them; with no usable DataPath these defaults stay in effect.
            CollabPaths.SetWindowsPaths(); // Offers us a set directory to work appData setups under.

            // A missing, empty or whitespace-only DataPath leaves the default paths untouched.
            var dataPath = config.Get("Workspaces", "DataPath");
            if (!string.IsNullOrWhiteSpace(dataPath.Value))
            {
                // A relative path is not resolved against any base directory; it is logged as an
                // error and dropped.
                if (!System.IO.Path.IsPathRooted(dataPath.Value))
                {
                    DebugOutput.Error("Custom velletra.cfg DataPath is not an absolute path, and will be ignored.");
                }
                else
                {
                    // The directory is created first so that every path derived from the common
                    // root has an existing parent.
                    Base.Core.FileHelpers.EnsureDirectoryExists(dataPath.Value);
                    CollabPaths.SetPathsFromCommonRoot(dataPath.Value);
                }
            }
        }

        /// <summary>
        /// For example, "1.2.3-rc" is split at "-" and "1.2.3" parses to Version 1.2.3. An
        /// unsuffixed value goes through Parse.TryParseVersion instead.
        /// </summary>
        public static Version BuildVersionOrdinal
        {
            get
            {
                Version ordinal;
                if (Parse.TrySplitAcross(buildVersion, "-", out var mainVer, out _))
                {
                    // System.Version.TryParse needs two to four dot-separated numeric parts, so a
                    // malformed prefix falls through to the zero version.
                    if (Version.TryParse(mainVer, out ordinal))
                        return ordinal;
                }
                else
                {
                    if (Parse.TryParseVersion(buildVersion, out ordinal))
                        return ordinal;
                }
                return new Version(0, 0, 0, 0);
            }
        }
    }
}
