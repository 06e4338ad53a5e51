using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.LiveRoomSystem
{
    /// <summary>What a room system does for its host.</summary>
    public class RoomSystemOptions
    {
        /// <summary>Writes every user's presence (head, view, body, controllers) into /users/{connection}/..., so properties and scripts can follow users.</summary>
        public bool CopresenceToProperties { get; set; }

        // The room system loads these kinds of content itself only for hosts without an engine; this client's
        // object controllers load them.
        public bool LoadObjectsChats { get; set; }
        public bool LoadObjectsArTrackers { get; set; }
        public bool LoadContentObjectsScripts { get; set; }
        public bool LoadContentObjects2DContent { get; set; }
        public bool LoadContentObjectsHoloContent { get; set; }
        public bool LoadContentObjectsMetadata { get; set; }
        public bool LoadContentAssetsMetadata { get; set; }
        public bool LoadContentAssetsTextures { get; set; }

        /// <summary>The language the local user reads; room texts are translated into it.</summary>
        public IReadonlySetting<string> TranslationLanguage { get; set; }

        /// <summary>
        /// How far this client may change live properties: <c>Configurable</c> may replace a property's
        /// definition default; <c>OverridableForJournal</c> only overrides it with journal assignments.
        /// </summary>
        public ResponseLivePropertyCapabilities.Types.V1.Types.LivePropertyCapabilityEnum LivePropertiesPermissiveness { get; set; }
            = ResponseLivePropertyCapabilities.Types.V1.Types.LivePropertyCapabilityEnum.OverridableForJournal;

        /// <summary>The audio levels the local user chose for other users (per user and device), kept in the user's settings.</summary>
        public Velletra.Comm.Comm.LiveApi.UserAudioLevelAssignmentMemory AudioLevelsMemory { get; set; }
    }
}
