// Part of the Unity engine stand-in: Object.Instantiate. A GameObject is cloned with its whole
// hierarchy; serialized fields (public or [SerializeField], and all non-[NonSerialized] fields of
// engine types) are copied deeply, and references to objects inside the cloned hierarchy are remapped
// to their clones. The clone is activated afterwards (Awake/OnEnable) when it is active.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class ObjectCloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly s_EngineAssembly = typeof(Object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> s_FieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, bool hasPose, Vector3 position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            UnityHost.Player.EnsureInitialized();
            GameObject sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGo == null)
            {
                Dictionary<Object, Object> single = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
                Object copy = (Object)CreateInstance(original.GetType());
                copy.m_InstanceID = Object.NextInstanceId();
                single[original] = copy;
                CopyFields(original, copy, single);
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject so)
                {
                    if (!UnityHost.Engine.AllScriptableObjects.Contains(so)) UnityHost.Engine.AllScriptableObjects.Add(so);
                    so.RunCreated();
                }
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject cloneRoot = CloneTree(sourceGo, null, map);
            cloneRoot.name = sourceGo.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }

            Transform t = cloneRoot.transform;
            Transform source = sourceGo.transform;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            if (hasPose)
            {
                t.position = position;
                t.rotation = rotation;
            }
            else if (worldSpace)
            {
                t.position = source.position;
                t.rotation = source.rotation;
            }
            if (cloneRoot.activeInHierarchy)
            {
                UnityHost.Engine.PropagateActivation(cloneRoot, true);
            }
            if (parent != null) UnityHost.Engine.SendMessageToObject(parent.gameObject, "OnTransformChildrenChanged");
            return original is GameObject ? cloneRoot : map[original];
        }

        /// <summary>Creates the GameObjects and empty components of a hierarchy (no messages yet).</summary>
        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, false);
            go.m_ActiveSelf = false;
            map[source] = go;
            go.layer = source.layer;
            go.tag = source.tag;
            go.isStatic = source.isStatic;
            if (source.transform is RectTransform) go.EnsureRectTransform();
            Transform t = go.transform;
            map[source.transform] = t;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            for (int i = 1; i < source.m_Components.Count; i++)
            {
                Component sc = source.m_Components[i];
                if (sc.m_Destroyed) continue;
                Component c = (Component)Activator.CreateInstance(sc.GetType(), true);
                c.m_GameObject = go;
                go.m_Components.Add(c);
                if (c is Behaviour b) UnityHost.Engine.Behaviours.Add(b);
                map[sc] = c;
            }
            foreach (Transform child in source.transform.m_Children)
            {
                if (!child.m_Destroyed) CloneTree(child.gameObject, t, map);
            }
            go.m_ActiveSelf = source.m_ActiveSelf;
            return go;
        }

        static FieldInfo[] SerializedFields(Type type)
        {
            if (s_FieldCache.TryGetValue(type, out FieldInfo[] cached)) return cached;
            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engineType = t.Assembly == s_EngineAssembly;
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (f.IsNotSerialized || f.IsLiteral) continue;
                    if (engineType)
                    {
                        fields.Add(f);
                    }
                    else if (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType))
                    {
                        fields.Add(f);
                    }
                }
            }
            cached = fields.ToArray();
            s_FieldCache[type] = cached;
            return cached;
        }

        /// <summary>The field types Unity serializes in scripts.</summary>
        static bool IsSerializable(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) return true;
            // Nested collections pass this check: List<List<int>>, int[][] and arrays of lists
            // count as serializable and are copied. Unity's serializer does not serialize a
            // collection of collections, so it leaves such a field out.
            if (type.IsArray) return type.GetArrayRank() == 1 && IsSerializable(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(type.GetGenericArguments()[0]);
            if (type.IsValueType && type.Assembly == s_EngineAssembly) return true;
            return IsSerializableClass(type);
        }

        /// <summary>[Serializable] itself, or derived from a [Serializable] engine class (the UnityEvent family).</summary>
        static bool IsSerializableClass(Type type)
        {
            if (type.IsGenericTypeDefinition || (type.Namespace ?? string.Empty).StartsWith("System", StringComparison.Ordinal)) return false;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                if (t.IsDefined(typeof(SerializableAttribute), false) && (t == type || t.Assembly == s_EngineAssembly)) return true;
            }
            return false;
        }

        /// <summary>
        /// Unity's serializer never leaves a script's serialized list, array or [Serializable] class field
        /// null: a new component or asset gets empty ones (nested classes filled the same way).
        /// </summary>
        internal static void InitializeSerializedFields(object obj, int depth = 0)
        {
            if (depth > 7) return;
            foreach (FieldInfo f in SerializedFields(obj.GetType()))
            {
                if (f.DeclaringType.Assembly == s_EngineAssembly || f.GetValue(obj) != null) continue;
                Type t = f.FieldType;
                object value = null;
                if (t.IsArray)
                {
                    value = Array.CreateInstance(t.GetElementType(), 0);
                }
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                {
                    value = Activator.CreateInstance(t);
                }
                else if (!t.IsValueType && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && IsSerializableClass(t))
                {
                    value = CreateInstance(t);
                    InitializeSerializedFields(value, depth + 1);
                }
                if (value != null) f.SetValue(obj, value);
            }
        }

        static object CreateInstance(Type type)
        {
            return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
        }

        /// <summary>Copies the serialized fields, with the serialization callbacks Unity makes around a copy.</summary>
        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            (source as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            CopySerializedFields(source, target, map);
            (target as ISerializationCallbackReceiver)?.OnAfterDeserialize();
        }

        static void CopySerializedFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(source.GetType()))
            {
                f.SetValue(target, CloneValue(f.GetValue(source), map));
            }
        }

        /// <summary>Copies a serialized value: engine objects remapped, collections and [Serializable] classes copied.</summary>
        static object CloneValue(object value, Dictionary<Object, Object> map)
        {
            if (s_Depth > 10) return value;
            s_Depth++;
            try
            {
                return CloneValueCore(value, map);
            }
            finally
            {
                s_Depth--;
            }
        }

        /// <summary>Nesting depth of the copy (Unity's serializer stops at 10 levels too; this also ends cycles).</summary>
        [ThreadStatic] static int s_Depth;

        static object CloneValueCore(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string) return value;
            if (value is Delegate d) return CloneDelegate(d, map);
            if (type.IsValueType)
            {
                if (type.Assembly == s_EngineAssembly && !HasReferenceFields(type)) return value;
                object boxed = RuntimeHelpers.GetUninitializedObject(type);
                CopyAllFields(value, boxed, map);
                return boxed;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CloneValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    list.Add(CloneValue(item, map));
                }
                return list;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                IDictionary dict = (IDictionary)Activator.CreateInstance(type, value);
                foreach (object key in new ArrayList(dict.Keys))
                {
                    dict[key] = CloneValue(dict[key], map);
                }
                return dict;
            }
            if (IsSerializableClass(type))
            {
                object copy = CreateInstance(type);
                (value as ISerializationCallbackReceiver)?.OnBeforeSerialize();
                // Every non-constant field of a nested [Serializable] class is copied here,
                // private and readonly ones included, and [NonSerialized] ones are shared by
                // reference. Unity copies only the public or [SerializeField] fields and leaves
                // the rest at their initial values.
                CopyAllFields(value, copy, map);
                (copy as ISerializationCallbackReceiver)?.OnAfterDeserialize();
                return copy;
            }
            return value;
        }

        static bool HasReferenceFields(Type type)
        {
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!f.FieldType.IsValueType) return true;
            }
            return false;
        }

        static void CopyAllFields(object source, object target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (f.IsLiteral) continue;
                    object v = f.GetValue(source);
                    f.SetValue(target, f.IsNotSerialized ? v : CloneValue(v, map));
                }
            }
        }

        /// <summary>Listeners whose target is inside the cloned hierarchy are re-bound to the clones.</summary>
        static Delegate CloneDelegate(Delegate d, Dictionary<Object, Object> map)
        {
            Delegate result = null;
            foreach (Delegate part in d.GetInvocationList())
            {
                Delegate rebound = part;
                if (part.Target is Object target && map.TryGetValue(target, out Object mapped))
                {
                    // Delegates are carried into the clone and rebound here. Unity does not copy
                    // delegates when instantiating, so listeners added from code are absent on its
                    // clones.
                    rebound = Delegate.CreateDelegate(part.GetType(), mapped, part.Method);
                }
                result = Delegate.Combine(result, rebound);
            }
            return result;
        }
    }
}
