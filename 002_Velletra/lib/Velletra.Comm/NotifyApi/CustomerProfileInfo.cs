/*
 * Copies a NotifyCustomerData into read-only properties once, when constructed.
 */
using System.Collections.Generic;

namespace Velletra.Comm.Comm.NotifyApi
{
    /// <summary>The logged-in user's customer as the client shows it.</summary>
    public class CustomerProfileInfo
    {
        public CustomerProfileInfo(NotifyCustomerData d)
        {
            Id = d._id;
            Name = d.name;
            DisplaySpaceOwner = d.displaySpaceOwner;
            WatermarkUrl = d.watermarkUrl;
            WatermarkEnabled = d.watermarkEnabled;
            ReadyPlayerMeEnabled = d.readyPlayerMeEnabled;
            // Missing feature or template arrays become empty lists, so these two lists are never
            // null.
            AllowedFeatures = new List<string>(d.allowedFeatures ?? new string[0]);
            DefaultRoomTemplates = new List<string>(d.defaultRoomTemplates ?? new string[0]);
        }

        public string Id { get; }
        public string Name { get; }
        public bool DisplaySpaceOwner { get; }
        public string WatermarkUrl { get; }
        /// <summary>
        /// An address that is empty or only whitespace counts as no watermark URL.
        /// </summary>
        public bool HasWatermarkUrl => !string.IsNullOrWhiteSpace(WatermarkUrl);
        public bool WatermarkEnabled { get; }
        /// <summary>Whether users may make avatars with Ready Player Me.</summary>
        public bool ReadyPlayerMeEnabled { get; }
        public List<string> AllowedFeatures { get; }
        public List<string> DefaultRoomTemplates { get; }
    }
}
