// Stand-in for UnityEngine.JsonUtility (Unity engine): JSON of the fields Unity serializes (public or
// [SerializeField], not [NonSerialized]): numbers, bools, strings, enums (as numbers), arrays, lists,
// and nested [Serializable] classes and structs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return string.Empty;
            return Write(obj).ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint });
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            object target = CreateInstance(type);
            Fill(JsonNode.Parse(json) as JsonObject, ref target);
            return target;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
            Fill(JsonNode.Parse(json) as JsonObject, ref objectToOverwrite);
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType) && t != typeof(Object) && t != typeof(Component)
                && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) yield return f;
                }
            }
        }

        static object CreateInstance(Type type)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(type)) return ScriptableObject.CreateInstance(type);
            return type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
                ? RuntimeHelpers.GetUninitializedObject(type)
                : Activator.CreateInstance(type, true);
        }

        static JsonObject Write(object obj)
        {
            JsonObject o = new JsonObject();
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                if (TryWriteValue(f.GetValue(obj), f.FieldType, out JsonNode node)) o[f.Name] = node;
            }
            return o;
        }

        static bool TryWriteValue(object value, Type type, out JsonNode node)
        {
            node = null;
            if (typeof(Delegate).IsAssignableFrom(type) || typeof(Object).IsAssignableFrom(type)) return false;
            if (type == typeof(string)) { node = JsonValue.Create((string)value ?? string.Empty); return true; }
            if (type == typeof(bool)) { node = JsonValue.Create((bool)value); return true; }
            if (type.IsEnum) { node = JsonValue.Create(Convert.ToInt64(value, CultureInfo.InvariantCulture)); return true; }
            if (type == typeof(float)) { node = JsonValue.Create((float)value); return true; }
            if (type == typeof(double)) { node = JsonValue.Create((double)value); return true; }
            if (type.IsPrimitive) { node = JsonValue.Create(Convert.ToDecimal(value, CultureInfo.InvariantCulture)); return true; }
            Type element = ElementType(type);
            if (element != null)
            {
                JsonArray array = new JsonArray();
                if (value != null)
                {
                    foreach (object item in (IEnumerable)value)
                    {
                        if (TryWriteValue(item, element, out JsonNode n)) array.Add(n);
                    }
                }
                node = array;
                return true;
            }
            if (type.IsValueType || type.IsDefined(typeof(SerializableAttribute), false))
            {
                node = Write(value ?? CreateInstance(type));
                return true;
            }
            return false;
        }

        static Type ElementType(Type type)
        {
            if (type.IsArray) return type.GetElementType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return type.GetGenericArguments()[0];
            return null;
        }

        static void Fill(JsonObject json, ref object target)
        {
            if (json == null) throw new ArgumentException("JSON parse error: the document root must be an object.");
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (!json.TryGetPropertyValue(f.Name, out JsonNode node) || node == null) continue;
                if (TryRead(node, f.FieldType, f.GetValue(target), out object value)) f.SetValue(target, value);
            }
        }

        static bool TryRead(JsonNode node, Type type, object existing, out object value)
        {
            value = null;
            if (typeof(Delegate).IsAssignableFrom(type) || typeof(Object).IsAssignableFrom(type)) return false;
            if (node is JsonValue v)
            {
                if (type == typeof(string)) { value = v.ToString(); return true; }
                if (type == typeof(bool)) { value = v.GetValue<bool>(); return true; }
                if (type.IsEnum) { value = Enum.ToObject(type, v.GetValue<long>()); return true; }
                if (type.IsPrimitive) { value = Convert.ChangeType(v.GetValue<double>(), type, CultureInfo.InvariantCulture); return true; }
                return false;
            }
            Type element = ElementType(type);
            if (node is JsonArray array && element != null)
            {
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (JsonNode item in array)
                {
                    if (TryRead(item, element, null, out object e)) list.Add(e);
                }
                if (type.IsArray)
                {
                    Array result = Array.CreateInstance(element, list.Count);
                    list.CopyTo(result, 0);
                    value = result;
                }
                else
                {
                    value = list;
                }
                return true;
            }
            if (node is JsonObject obj && (type.IsValueType || type.IsDefined(typeof(SerializableAttribute), false)))
            {
                object nested = existing ?? CreateInstance(type);
                Fill(obj, ref nested);
                value = nested;
                return true;
            }
            return false;
        }
    }
}
