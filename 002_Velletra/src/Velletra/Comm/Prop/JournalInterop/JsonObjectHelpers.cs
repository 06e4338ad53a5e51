using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using Velletra.Base.Math;

namespace Velletra.Comm.Prop.JournalInterop
{
    /// <summary>
    /// Builds the JSON values of the "bounds" and "metadata" object properties.
    /// </summary>
    public static class JsonObjectHelpers
    {
        /// <summary>The box as {"min":[x,y,z],"max":[x,y,z]}.</summary>
        public static JsonObject BoundsToJsonObject(AxisAlignedBoundingBox bounds)
        {
            return new JsonObject
            {
                ["min"] = new JsonArray(bounds.min.x, bounds.min.y, bounds.min.z),
                ["max"] = new JsonArray(bounds.max.x, bounds.max.y, bounds.max.z),
            };
        }

        /// <summary>The key/value pairs as one JSON object; a later pair with the same key wins.</summary>
        public static JsonObject MetadataToJsonObject(List<Tuple<string, string>> metadata)
        {
            var obj = new JsonObject();
            if (metadata == null)
                return obj;
            foreach (var kv in metadata)
            {
                if (kv?.Item1 != null)
                    obj[kv.Item1] = kv.Item2;
            }
            return obj;
        }

        /// <summary>
        /// Several metadata sets merged into one JSON object, in order, so a later set overrides an
        /// earlier one on the same key; null sets are skipped.
        /// </summary>
        public static JsonObject MetadatasToJsonObject(params IEnumerable<KeyValuePair<string, string>>[] metadatas)
        {
            var obj = new JsonObject();
            foreach (var set in metadatas)
            {
                if (set == null)
                    continue;
                foreach (var kv in set)
                {
                    if (kv.Key != null)
                        obj[kv.Key] = kv.Value;
                }
            }
            return obj;
        }
    }
}
