/*
 * Feeds the menu bindings with server and product metadata: a user message, an update message,
 * version strings, and flags that show the metadata panel, the download prompt and the update
 * message. Each source value merges a live notify value with a REST-fetched fallback, and the
 * notify value wins whenever it is non-null. Awake builds every derived setting, refetches when
 * the server hostname or customer subdomain changes, and starts the first fetch. FetchProductInfo
 * only writes the fallback settings, and the change reaches the bindings through the translations.
 */
using System;
using System.Threading.Tasks;
using Velletra.Base.Collections;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using Velletra.EngineConnector;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class ServerMetadataDisplayBindings : MenuBindingsAttachment
    {
        /// <summary>
        /// These fallbacks are written only by FetchProductInfo and start as null, so until a fetch
        /// completes the bindings see just the notify values.
        /// </summary>
        private readonly ISetting<Product> fetchedProductInfo = new Setting<Product>(null);
        private readonly ISetting<ServerMetadata> fetchedServerMeta = new Setting<ServerMetadata>(null);
        
        private MultiTranslatingSetting<Product, Product, Product> productInfo;
        private MultiTranslatingSetting<ServerMetadata, ServerMetadata, ServerMetadata> serverMetadata;
        
        public void Awake()
        {
            // The combiner `sm ?? fsm` returns the notify value when it is set and uses the
            // fetched copy only while the notify value is null.
            productInfo = new MultiTranslatingSetting<Product, Product, Product>(Singletons.NotifyController().Notify.SelfProduct, fetchedProductInfo, (sm, fsm) => sm ?? fsm);
            serverMetadata = new MultiTranslatingSetting<ServerMetadata, ServerMetadata, ServerMetadata>(Singletons.NotifyController().Notify.ServerMetadata, fetchedServerMeta, (sm, fsm) => sm ?? fsm);

            var productNotNull = productInfo.Translating(m => m != null);

            var inRoom = Singletons.GlobalDataContainer().Get<SessionStateData>().SessionState.Translating(state => state == SessionStateData.State.InRoom); //Can't do the backup query in settings, because it gets interupted on disconnect, leaving the interface in a broken state :(

            var releaseIsPresentAndActive = productInfo.Translating(m => !string.IsNullOrEmpty(m?.CurrentRelease?.UpdateMessage));
            
            strings["UserMessage"] = serverMetadata.Translating(m => m?.UserMessage ?? "");
            bools["HasUserMessage"] = serverMetadata.Translating(m => !string.IsNullOrEmpty(m?.UserMessage));

            strings["UpdateMessage"] = productInfo.Translating(m =>
            {
                // With text present, every "{ver}" is replaced by the release version, so "Get
                // {ver} now" with version 2.1 becomes "Get 2.1 now".
                if (!string.IsNullOrWhiteSpace(m?.CurrentRelease?.UpdateMessage))
                    return m.CurrentRelease?.UpdateMessage.Replace("{ver}", m.CurrentRelease?.Version);

                // Without an update message the default text is used, and with no product at all
                // this yields just "Upgrade to ".
                return "Upgrade to " + m?.CurrentRelease?.Version;
            });

            // An app version that does not parse counts as 0.0, so any parseable remote version
            // above that reads as newer.
            var localVersion = Application.version.ParseVersion() ?? new Version(0, 0);
            
            var hasAppDownloadLink = new Setting<bool>(DeviceInfo.Info.HasAppDownloadLinks);

            var needsVersionUpdate = productInfo.Translating(m =>
            {
                if (m?.CurrentRelease?.Version != null)
                    return localVersion.CompareTo(m.CurrentRelease?.Version.ParseVersion() ?? new Version(0, 0)) < 0;
                return false;
            });

            strings["CurrentVersionString"] = new Setting<string>(localVersion.ToString());
            strings["NoLinkVersionString"] = productInfo.Translating(m => "Please download and install version: " + m?.CurrentRelease?.Version);

            // The metadata panel shows only outside a room and only once product info exists from
            // either source.
            bools["MetadataVis"] = HelperFunctions.AndSetting(inRoom.Inverse(), productNotNull);
            bools["DownloadNewAppVersionVis"] = HelperFunctions.AndSetting(hasAppDownloadLink, needsVersionUpdate);
            bools["ShowUpdateMessage"] = HelperFunctions.AndSetting(releaseIsPresentAndActive, needsVersionUpdate);

            // Any change to the server settings starts a new fetch. Both subscriptions are
            // disposed together with the component.
            UserSettings.Instance.ServerHostname.Bind(ServerHostnameOnChangedEvent).DisposeOnDestroy(this);
            UserSettings.Instance.ServerCustomerSubdomain.Bind(ServerCustomerSubdomainOnChangedEvent).DisposeOnDestroy(this);
            
            // The task is not awaited, and its exceptions are handled inside FetchProductInfo.
            FetchProductInfo();
        }

        public void DownloadNewAppVersion(VelletraPointerEvent cpe)
        {
            // Opens the escaped release URL and then quits the application.
            SessionActions.OpenUrl(Uri.EscapeUriString(productInfo.Value.CurrentRelease.Url));
            Application.Quit();
        }

        private void ServerCustomerSubdomainOnChangedEvent(string newvalue, string oldvalue)
        {
            FetchProductInfo();
        }

        private void ServerHostnameOnChangedEvent(string newvalue, string oldvalue)
        {
            FetchProductInfo();
        }

        /// <summary>
        /// Builds a client for the ApiEndpoint in the current user settings and awaits the product
        /// info first, then the server metadata. If either call throws, only the product fallback
        /// is reset to null, and the server metadata keeps its last value.
        /// </summary>
        private async Task FetchProductInfo()
        {
            try
            {
                var meta = new RestMetaCommunication(UserSettings.Instance.ApiEndpoint, Singletons.DeviceInitManager().Device.NetworkImplementation);

                fetchedProductInfo.Value = (await meta.GetSelfProductInfo())?.ToPb();

                fetchedServerMeta.Value = (await meta.GetServerMetadataCustomerAsync())?.ToNotifyServerMetadata();
            }
            catch (Exception)
            {
                fetchedProductInfo.Value = null;
            }
        }
    }
}
