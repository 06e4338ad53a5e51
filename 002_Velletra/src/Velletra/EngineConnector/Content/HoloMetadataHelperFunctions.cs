    /*
     * Names the metadata keys used as flags on holo content and answers whether a key is present
     * in metadata reached from a property id, a component, a game object, a stream component or a
     * plain dictionary. Presence of the key is the test, and its value is only read by the
     * overload with an out parameter. The overloads taking an id, a component or a dictionary
     * return false rather than throwing when given null.
     */
    using System.Collections.Generic;
    using System.Linq;
    using Velletra.Comm.Prop;
    using Velletra.Holo.HoloComponents;
    using UnityEngine;
    using Velletra.EngineConnector;

    public static class HoloMetadataHelperFunctions
    {
        /// <summary>
        /// Expression-bodied properties, so each read returns the same literal key.
        /// </summary>
        public static string ImportOffsetDisabled => "ImportOffsetDisabled";
        public static string RotationDisabled => "RotationDisabled";
        public static string ImportHeightOffsetValue => "ImportHeightOffsetValue";
        public static string ExportDisabled => "ExportDisabled";
        public static string ScaleDisabled => "ScaleDisabled";
        public static string HideDisabled => "HideDisabled";
        public static string Optimized => "Optimized";
        public static string SnappingDisabled => "SnappingDisabled";

        public static string AsAvatarTransparencyDiabled => "AsAvatarTransparencyDisabled";
        public static string AsAvatarTransparencyDistanceMultiplier => "AsAvatarTransparencyDistanceMultiplier";
        public static string IgnoreAllCutting => "IgnoreAllCutting";
        public static string IsRiggedAvatar => "IsRiggedAvatar";
        public static string IsReadyPlayerMe => "IsReadyPlayerMe";


        /// <summary>
        /// Extension on PropertyId: resolves the id's root object through the session tracker and
        /// searches that object and its children for metadata.
        /// </summary>
        public static bool MetadataFlagExists(this PropertyId id, string key)
        {
            if (id == null) return false;
            // Looks up the root object for the id; if the tracker finds nothing,
            // the lookup yields null and the flag is treated as absent.
            var r = Singletons.SessionObjectTracker().FindGameObjectWithId(id.ToRootId())
                ?.GetComponentInChildren<MetaDataComponent>()?.MetaData;

            return r?.Any(s => s.Key == key) ?? false;
        }
        public static bool MetadataFlagExists(MetaDataComponent component, string key)
        {
            if (component == null) return false;
            var r = component.MetaData;

            return r?.Any(s => s.Key == key) ?? false;
        }

        /// <summary>
        /// Looks only at the object itself, not its children, unlike the PropertyId overload.
        /// </summary>
        public static bool MetadataFlagExists(this GameObject go, string key)
        {
            return MetadataFlagExists(go.GetComponent<MetaDataComponent>(), key);
        }

        public static bool MetadataFlagExists(MetaDataComponent component, string key, out string value)
        {
            value = null;
            if (component == null) return false;
            var r = component.MetaData;

            if (r != null)
            {
                // With duplicate keys the first entry wins; an entry whose Value is null makes the
                // method return false even though the key exists.
                value = r.FirstOrDefault(s => s.Key == key)?.Value;
                return value != null;
            }

            return false;
        }

        public static bool MetadataFlagExists(MetadataHoloStreamComponent component, string key)
        {
            // Casting to object makes this a plain reference check, skipping any == overload the
            // type defines.
            if ((object)component == null) return false;
            return component.Metadata?.Any(s => s.Key == key) ?? false;
        }

        public static bool MetadataFlagExists(Dictionary<string, string> metadataMap, string key)
        {
            if (metadataMap == null) return false;
            return metadataMap.ContainsKey(key);
        }
    }
