// Part of the Unity engine stand-in: Unity's prefab assets. Unity loads a prefab from its serialized
// asset file (objects, components, serialized field values and references); here a prefab is a
// JSON file that is read the same way and registered with the asset registry, so Resources.Load,
// prefab references and Instantiate find it. Missing art (textures, sounds, fonts, meshes, ...) is
// a blank placeholder asset named by the file.
//
// A prefab file holds one object:
//   { "name": "Login Menu", "active": true, "layer": 5, "tag": "...", "rect": true,
//     "position": [x,y,z], "rotation": [x,y,z], "scale": [x,y,z],
//     "components": [ { "type": "Velletra.UI.VelletraButton", "fields": { "name": value } } ],
//     "children": [ { ...object... } ] }
// Field values: numbers, strings, booleans, enum names ("A|B" for flags), arrays for vectors,
// colours ([r,g,b,a] or "#RRGGBB[AA]"), lists and [Serializable] classes; references to engine
// objects are strings: "#path/in/prefab" (an object of this prefab, "#" its root; ":Type" picks a
// component), "@Other/Prefab" (another registered prefab or asset, ":Type" likewise), anything
// else names a placeholder asset. UnityEvents take a list of persistent calls,
// [ { "target": "#path:Type", "method": "Name" } ], bound like the inspector's dynamic calls.
// A child { "include": "Parts/Some Part" } is a nested part: the "children" of that file are built
// in its place, as if written there ("#" paths in it are paths of the prefab that includes it).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

namespace UnityHost
{
    public static class PrefabLoader
    {
        const BindingFlags MemberFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        static readonly Dictionary<string, Object> s_Placeholders = new Dictionary<string, Object>();
        static string s_Folder;

        /// <summary>
        /// Registers every *.json under the folder as a prefab at its path without the extension
        /// (e.g. "Ui/Login Menu"); each is read on its first load.
        /// </summary>
        public static int RegisterFolder(string folder)
        {
            s_Folder = folder;
            int count = 0;
            foreach (string file in Directory.GetFiles(folder, "*.json", SearchOption.AllDirectories))
            {
                string path = Path.ChangeExtension(Path.GetRelativePath(folder, file), null).Replace('\\', '/');
                string captured = file;
                AssetRegistry.Register(path, () => Load(captured));
                count++;
            }
            return count;
        }

        /// <summary>
        /// Reads a prefab file into a prefab asset (outside every scene). A file with a root "type"
        /// is an asset instead: a ScriptableObject with its "fields", or blank art of that type
        /// (with any "fields" it gives, such as a mesh's vertices, uv and triangles).
        /// </summary>
        public static Object Load(string file)
        {
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
            {
                JsonElement root = doc.RootElement;
                string name = root.TryGetProperty("name", out JsonElement n) ? n.GetString() : Path.GetFileNameWithoutExtension(file);
                Build build = new Build { File = file };
                if (root.TryGetProperty("type", out JsonElement assetType))
                {
                    Type type = FindType(assetType.GetString());
                    if (type == null)
                    {
                        Debug.LogWarning("The referenced script (" + assetType.GetString() + ") of asset " + file + " is missing!");
                        return null;
                    }
                    // Art that is not shipped (textures, sounds, ...) loads as a blank placeholder,
                    // with the "fields" given (e.g. a mesh's vertices, uv and triangles).
                    if (!typeof(ScriptableObject).IsAssignableFrom(type))
                    {
                        Object art = Placeholder(name, type);
                        if (root.TryGetProperty("fields", out JsonElement artFields)) SetFields(art, artFields, build);
                        return art;
                    }
                    ScriptableObject asset = ScriptableObject.CreateInstance(type);
                    asset.name = name;
                    if (root.TryGetProperty("fields", out JsonElement fields)) SetFields(asset, fields, build);
                    return asset;
                }
                GameObject go = CreateObject(root, name, null, build);
                foreach (var pending in build.Fields)
                {
                    build.Owner = pending.Key.gameObject;
                    SetFields(pending.Key, pending.Value, build);
                }
                return go;
            }
        }

        class Build
        {
            public string File;
            public GameObject Root;
            /// <summary>The object whose component's fields are being set.</summary>
            public GameObject Owner;
            public readonly List<KeyValuePair<Component, JsonElement>> Fields = new List<KeyValuePair<Component, JsonElement>>();
        }

        static GameObject CreateObject(JsonElement data, string name, Transform parent, Build build)
        {
            GameObject go = new GameObject(name, true);
            if (build.Root == null) build.Root = go;
            if (Bool(data, "rect") || Bool(data, "ui")) go.EnsureRectTransform();
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            // A child without its own "layer" is on its parent's layer (UI prefabs set it once, on the root).
            if (data.TryGetProperty("layer", out JsonElement layer)) go.layer = layer.GetInt32();
            else if (parent != null) go.layer = parent.gameObject.layer;
            if (data.TryGetProperty("tag", out JsonElement tag)) go.tag = tag.GetString();
            if (data.TryGetProperty("position", out JsonElement pos)) go.transform.localPosition = (Vector3)Convert(pos, typeof(Vector3), build);
            if (data.TryGetProperty("rotation", out JsonElement rot)) go.transform.localEulerAngles = (Vector3)Convert(rot, typeof(Vector3), build);
            if (data.TryGetProperty("scale", out JsonElement scale)) go.transform.localScale = (Vector3)Convert(scale, typeof(Vector3), build);
            if (data.TryGetProperty("components", out JsonElement components))
            {
                foreach (JsonElement c in components.EnumerateArray())
                {
                    string typeName = c.GetProperty("type").GetString();
                    Type type = FindType(typeName);
                    if (type == null)
                    {
                        // As in Unity, an object whose script class is missing loads without it.
                        Debug.LogWarning("The referenced script (" + typeName + ") on " + name + " in " + build.File + " is missing!");
                        continue;
                    }
                    if (type == typeof(RectTransform)) go.EnsureRectTransform();
                    // The transform, and components a RequireComponent already added, are set up in place.
                    Component component = type == typeof(Transform) || type == typeof(RectTransform) ? go.transform : go.GetComponent(type) ?? go.AddComponent(type);
                    if (c.TryGetProperty("fields", out JsonElement fields)) build.Fields.Add(new KeyValuePair<Component, JsonElement>(component, fields));
                }
            }
            if (data.TryGetProperty("children", out JsonElement children))
            {
                foreach (JsonElement child in children.EnumerateArray())
                {
                    if (child.TryGetProperty("include", out JsonElement part))
                    {
                        using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(Path.Combine(s_Folder, part.GetString() + ".json")), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
                        {
                            foreach (JsonElement included in doc.RootElement.GetProperty("children").EnumerateArray())
                            {
                                CreateObject(included.Clone(), included.GetProperty("name").GetString(), go.transform, build);
                            }
                        }
                        continue;
                    }
                    CreateObject(child, child.GetProperty("name").GetString(), go.transform, build);
                }
            }
            if (data.TryGetProperty("active", out JsonElement active) && !active.GetBoolean()) go.m_ActiveSelf = false;
            return go;
        }

        static bool Bool(JsonElement data, string name)
        {
            return data.TryGetProperty(name, out JsonElement v) && v.ValueKind == JsonValueKind.True;
        }

        static void SetFields(object target, JsonElement fields, Build build)
        {
            foreach (JsonProperty p in fields.EnumerateObject())
            {
                FieldInfo field = FindField(target.GetType(), p.Name);
                if (field != null)
                {
                    field.SetValue(target, Convert(p.Value, field.FieldType, build, field.GetValue(target)));
                    continue;
                }
                PropertyInfo prop = target.GetType().GetProperty(p.Name, MemberFlags);
                if (prop == null || !prop.CanWrite)
                {
                    // Unity drops serialized values whose field no longer exists.
                    Debug.LogWarning(build.File + ": " + target.GetType().Name + " has no field '" + p.Name + "'");
                    continue;
                }
                prop.SetValue(target, Convert(p.Value, prop.PropertyType, build, prop.CanRead ? prop.GetValue(target) : null));
            }
        }

        static FieldInfo FindField(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, MemberFlags | BindingFlags.DeclaredOnly);
                if (f != null && !f.IsLiteral) return f;
            }
            return null;
        }

        static object Convert(JsonElement v, Type type, Build build, object existing = null)
        {
            if (v.ValueKind == JsonValueKind.Null) return null;
            Type nullable = Nullable.GetUnderlyingType(type);
            if (nullable != null) type = nullable;
            if (type == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (type == typeof(bool)) return v.GetBoolean();
            if (type.IsEnum) return v.ValueKind == JsonValueKind.Number ? Enum.ToObject(type, v.GetInt64()) : Enum.Parse(type, v.GetString().Replace('|', ','), true);
            if (type.IsPrimitive || type == typeof(decimal)) return System.Convert.ChangeType(v.GetDouble(), type, System.Globalization.CultureInfo.InvariantCulture);
            if (type == typeof(Vector2)) { float[] f = Floats(v, 2); return new Vector2(f[0], f[1]); }
            if (type == typeof(Vector3)) { float[] f = Floats(v, 3); return new Vector3(f[0], f[1], f[2]); }
            if (type == typeof(Vector4)) { float[] f = Floats(v, 4); return new Vector4(f[0], f[1], f[2], f[3]); }
            if (type == typeof(Quaternion)) { float[] f = Floats(v, 3); return Quaternion.Euler(f[0], f[1], f[2]); }
            if (type == typeof(Rect)) { float[] f = Floats(v, 4); return new Rect(f[0], f[1], f[2], f[3]); }
            if (type == typeof(LayerMask)) return (LayerMask)v.GetInt32();
            if (type == typeof(Color) || type == typeof(Color32)) return ToColor(v, type);
            if (typeof(Object).IsAssignableFrom(type)) return Reference(v.GetString(), type, build);
            if (typeof(UnityEventBase).IsAssignableFrom(type)) return Event(v, type, existing, build);
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                List<object> items = Items(v, element, build);
                Array array = Array.CreateInstance(element, items.Count);
                for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in Items(v, type.GetGenericArguments()[0], build)) list.Add(item);
                return list;
            }
            object obj = existing ?? Activator.CreateInstance(type, true);
            SetFields(obj, v, build);
            return obj;
        }

        static List<object> Items(JsonElement v, Type element, Build build)
        {
            List<object> items = new List<object>();
            foreach (JsonElement e in v.EnumerateArray()) items.Add(Convert(e, element, build));
            return items;
        }

        static float[] Floats(JsonElement v, int count)
        {
            float[] f = new float[count];
            int i = 0;
            foreach (JsonElement e in v.EnumerateArray())
            {
                if (i < count) f[i++] = (float)e.GetDouble();
            }
            return f;
        }

        static object ToColor(JsonElement v, Type type)
        {
            Color c;
            if (v.ValueKind == JsonValueKind.String)
            {
                if (!ColorUtility.TryParseHtmlString(v.GetString(), out c)) throw new InvalidDataException("bad colour " + v.GetString());
            }
            else
            {
                float[] f = Floats(v, 4);
                c = new Color(f[0], f[1], f[2], v.GetArrayLength() > 3 ? f[3] : 1f);
            }
            return type == typeof(Color32) ? (object)(Color32)c : c;
        }

        /// <summary>"#path:Type" in this prefab, "@path:Type" another asset, else a placeholder.</summary>
        static Object Reference(string spec, Type type, Build build)
        {
            if (string.IsNullOrEmpty(spec)) return null;
            string path = spec;
            Type wanted = type;
            int colon = spec.LastIndexOf(':');
            if ((spec[0] == '#' || spec[0] == '@') && colon > 0)
            {
                path = spec.Substring(0, colon);
                wanted = FindType(spec.Substring(colon + 1));
                // A reference to a component whose script is missing stays empty, as in Unity.
                if (wanted == null) return null;
            }
            Object found;
            if (path[0] == '#')
            {
                string rel = path.Substring(1).Trim('/');
                Transform t = rel.Length == 0 ? build.Root.transform : build.Root.transform.Find(rel);
                if (t == null) throw new InvalidDataException(build.File + ": no object '" + rel + "'");
                found = t.gameObject;
            }
            else if (path[0] == '@')
            {
                found = AssetRegistry.Find(path.Substring(1), typeof(Object));
                if (found == null) throw new InvalidDataException(build.File + ": no asset '" + path + "'");
            }
            else
            {
                return Placeholder(spec, type);
            }
            if (found is GameObject go && typeof(Component).IsAssignableFrom(wanted))
            {
                found = go.GetComponent(wanted);
                if (found == null) Debug.LogWarning(build.File + ": '" + spec + "' has no " + wanted.Name);
            }
            return found;
        }

        /// <summary>A blank asset of the type, one per type and name.</summary>
        static Object Placeholder(string name, Type type)
        {
            string key = type.FullName + "|" + name;
            if (s_Placeholders.TryGetValue(key, out Object cached) && cached != null) return cached;
            Object asset;
            if (type == typeof(Texture) || type == typeof(Texture2D)) asset = new Texture2D(4, 4);
            else if (type == typeof(Sprite)) asset = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
            else if (type == typeof(Material)) asset = new Material(Shader.Find("Standard"));
            else if (type == typeof(AudioClip)) asset = AudioClip.Create(name, 1, 1, 44100, false);
            else if (type == typeof(Cubemap)) asset = new Cubemap(4, TextureFormat.RGBA32, false);
            else if (type == typeof(RenderTexture)) asset = new RenderTexture(4, 4, 0);
            else if (typeof(ScriptableObject).IsAssignableFrom(type)) asset = ScriptableObject.CreateInstance(type);
            else if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
            {
                GameObject go = new GameObject(name, true);
                asset = type == typeof(GameObject) ? go : (Object)go.AddComponent(type);
            }
            else asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            s_Placeholders[key] = asset;
            return asset;
        }

        /// <summary>Persistent calls: each target method becomes a listener of the event's own delegate type.</summary>
        static object Event(JsonElement v, Type type, object existing, Build build)
        {
            GameObject owner = build.Owner;
            object ev = existing ?? Activator.CreateInstance(type, true);
            MethodInfo add = type.GetMethod("AddListener");
            Type delegateType = add.GetParameters()[0].ParameterType;
            foreach (JsonElement call in v.EnumerateArray())
            {
                Object target = Reference(call.GetProperty("target").GetString(), typeof(Object), build);
                if (target == null) continue;
                string method = call.GetProperty("method").GetString();
                Delegate d = call.TryGetProperty("arg", out JsonElement arg) || delegateType.GetGenericArguments().Length == 0
                    ? StaticCall(target, method, arg, owner, delegateType, build)
                    : Delegate.CreateDelegate(delegateType, target, method, false, false);
                if (d == null) throw new InvalidDataException(build.File + ": " + target.GetType().Name + "." + method + " does not fit " + type.Name);
                add.Invoke(ev, new object[] { d });
            }
            return ev;
        }

        /// <summary>
        /// A call with a fixed argument (or a method without one): a PersistentCall component on the
        /// object holding the event, so copies of the prefab call the copies of the target.
        /// </summary>
        static Delegate StaticCall(Object target, string method, JsonElement arg, GameObject owner, Type delegateType, Build build)
        {
            PersistentCall call = owner.AddComponent<PersistentCall>();
            call.m_Target = target;
            call.m_Method = method;
            if (arg.ValueKind != JsonValueKind.Undefined)
            {
                foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
                {
                    if (m.Name == method && m.GetParameters().Length == 1)
                    {
                        call.m_Argument = Convert(arg, m.GetParameters()[0].ParameterType, build);
                        break;
                    }
                }
            }
            Type[] args = delegateType.GetGenericArguments();
            MethodInfo invoke = args.Length == 0
                ? typeof(PersistentCall).GetMethod(nameof(PersistentCall.Invoke))
                : Array.Find(typeof(PersistentCall).GetMethods(), m => m.Name == nameof(PersistentCall.InvokeIgnoring) && m.GetGenericArguments().Length == args.Length).MakeGenericMethod(args);
            return Delegate.CreateDelegate(delegateType, call, invoke);
        }

        /// <summary>A type by full name, or by short name when only one loaded type has it.</summary>
        public static Type FindType(string name)
        {
            if (s_Types.TryGetValue(name, out Type cached)) return cached;
            Type found = null;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.GetType(name, false);
                if (t != null) { found = t; break; }
            }
            if (found == null)
            {
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = a.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, x => x != null); }
                    foreach (Type t in types)
                    {
                        if (t.Name != name || !typeof(Object).IsAssignableFrom(t)) continue;
                        if (found != null && found != t) throw new InvalidDataException("type name '" + name + "' is ambiguous: give its namespace");
                        found = t;
                    }
                }
            }
            if (found != null) s_Types[name] = found;
            return found;
        }
    }
}
