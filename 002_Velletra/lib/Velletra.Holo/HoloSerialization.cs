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
    /// "$type" naming a type of Velletra.Holo or Velletra.Base (no other type is accepted), structs
    /// are written as their public fields, and byte arrays as base64.
    /// </summary>
    internal static class HoloSerialization
    {
        class Binder : ISerializationBinder
        {
            static readonly Assembly[] Allowed = { typeof(HoloRoot).Assembly, typeof(Velletra.Base.Math.Float3).Assembly };

            public Type BindToType(string assemblyName, string typeName)
            {
                foreach (var a in Allowed)
                {
                    var t = a.GetType(typeName, false);
                    if (t != null)
                        return t;
                }
                throw new JsonSerializationException("Type '" + typeName + "' is not allowed in a .holo file.");
            }

            public void BindToName(Type serializedType, out string assemblyName, out string typeName)
            {
                if (!Allowed.Contains(serializedType.Assembly))
                    throw new JsonSerializationException("Type '" + serializedType + "' cannot be written to a .holo file.");
                assemblyName = null;
                typeName = serializedType.FullName;
            }
        }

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
            SerializationBinder = new Binder(),
            ContractResolver = new Resolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            MissingMemberHandling = MissingMemberHandling.Ignore,
            Formatting = Formatting.None,
        };

        internal static JsonSerializer CreateSerializer() => JsonSerializer.Create(Settings);
    }
}
