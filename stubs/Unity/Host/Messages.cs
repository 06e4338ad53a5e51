// Part of the Unity engine stand-in: calls script message methods (Awake, Update, ...) by name, as Unity
// does, including private ones declared on base classes; an exception is logged and the loop goes on.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityHost
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_Cache = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        /// <summary>The parameterless method of that name on the type or a base type, or null.</summary>
        internal static MethodInfo Find(Type type, string name)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
            if (s_Cache.TryGetValue(key, out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                found = t.GetMethod(name, Flags, null, Type.EmptyTypes, null);
                if (found != null) break;
            }
            s_Cache[key] = found;
            return found;
        }

        internal static object Send(Object target, string name)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null) return null;
            return Call(target, m, null);
        }

        /// <summary>Calls a parameterless method by name (Invoke).</summary>
        internal static void InvokeNamed(Object target, string name)
        {
            for (Type t = target.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.GetParameters().Length != 0) continue;
                    Call(target, m, null);
                    return;
                }
            }
            Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + name + " couldn't be called.");
        }

        static object Call(Object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, target);
                return null;
            }
        }
    }
}
