using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Velletra.Holo
{
    /// <summary>
    /// The JSON settings of the .holo format: components and other polymorphic values carry a
    /// "$type" naming their type, structs are written as their public fields, and byte arrays as
    /// base64.
    /// </summary>
    internal static class HoloSerialization
    {
        class Resolver : DefaultContractResolver
        {
            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                var props = base.CreateProperties(type, memberSerialization);
                if (!type.IsValueType)
                    return props;
                // Structs (Float3, Matrix34, ...) are their fields; their computed properties are not data.
                return props.Where(p => type.GetField(p.UnderlyingName, BindingFlags.Public | BindingFlags.Instance) != null).ToList();
            }
        }

        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            ContractResolver = new Resolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            MissingMemberHandling = MissingMemberHandling.Ignore,
            Formatting = Formatting.None,
        };

        internal static JsonSerializer CreateSerializer() => JsonSerializer.Create(Settings);
    }
}
