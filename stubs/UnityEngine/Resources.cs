// Stand-in for Unity's Resources and ScriptableObject. Resources.Load<T>(path) reads Resources/<path>.json
// for ScriptableObject types (the asset's serialized fields by name; a field that holds a Unity object holds the
// resource path of that object), text for TextAsset, and returns the prefabs the host registered; missing art
// (sprites, textures, clips, materials, meshes, fonts) is a blank placeholder. The same path gives the same object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            var asset = (ScriptableObject)Activator.CreateInstance(type, true);
            asset.name = "";
            asset.Wake();
            return asset;
        }

        internal void Wake()
        {
            foreach (string message in new[] { "Awake", "OnEnable" })
            {
                MethodInfo m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m != null && m.GetParameters().Length == 0) m.Invoke(this, null);
            }
        }
    }

    public class TextAsset : Object
    {
        public TextAsset() : this("") { }

        public TextAsset(string text) { this.text = text; }

        public string text { get; }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_Registered = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        /// <summary>The folder that holds the game's resources (copied beside the program).</summary>
        public static string RootFolder { get; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        internal static void ClearCache() { s_Loaded.Clear(); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type type)
        {
            if (string.IsNullOrEmpty(path)) return null;
            if (s_Registered.TryGetValue(path, out Object registered)) return type.IsInstanceOfType(registered) ? registered : null;
            if (s_Loaded.TryGetValue(path + "|" + type.FullName, out Object loaded) && loaded) return loaded;
            Object result = Read(path, type);
            if (result != null) s_Loaded[path + "|" + type.FullName] = result;
            return result;
        }

        /// <summary>
        /// This completes at once and drops nothing, not even this stub's own cache of loaded
        /// objects, whereas Unity unloads assets that nothing references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }

        private static string FindFile(string path)
        {
            string basePath = Path.Combine(RootFolder, path);
            string dir = Path.GetDirectoryName(basePath);
            if (!Directory.Exists(dir)) return null;
            string name = Path.GetFileName(basePath);
            return Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name);
        }

        private static Object Read(string path, Type type)
        {
            string file = FindFile(path);
            if (typeof(ScriptableObject).IsAssignableFrom(type) || (type == typeof(Object) && file != null && file.EndsWith(".json")))
            {
                if (file == null) return null;
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                {
                    Type assetType = type;
                    if (doc.RootElement.TryGetProperty("$type", out JsonElement t)) assetType = FindType(t.GetString()) ?? type;
                    if (!typeof(ScriptableObject).IsAssignableFrom(assetType)) return null;
                    var asset = (ScriptableObject)Activator.CreateInstance(assetType, true);
                    asset.name = Path.GetFileName(path);
                    s_Loaded[path + "|" + type.FullName] = asset;
                    SerializedData.Fill(asset, doc.RootElement);
                    asset.Wake();
                    return asset;
                }
            }
            if (type == typeof(TextAsset) || (type == typeof(Object) && file != null))
            {
                return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            // Unity returns null for any path that has no asset. In this stub only GameObject,
            // Component and abstract types get null, and any other type gets the blank object made
            // below. A prefab loads here only if the host registered it, even when it is stored
            // under Resources.
            if (typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return null;
            // Missing art: a blank placeholder of the asked type.
            var placeholder = (Object)Activator.CreateInstance(type, true);
            placeholder.name = Path.GetFileName(path);
            return placeholder;
        }

        internal static Type FindType(string name)
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null); } })
                .FirstOrDefault(x => x.FullName == name || x.Name == name);
        }
    }

    // Sets an object's serialized fields from JSON, on the rules Unity serializes by.
    internal static class SerializedData
    {
        public static void Fill(object target, JsonElement json)
        {
            foreach (FieldInfo f in Object.SerializedFields(target.GetType()))
            {
                if (json.TryGetProperty(f.Name, out JsonElement value)) f.SetValue(target, Read(value, f.FieldType, f.GetValue(target)));
            }
        }

        public static object Read(JsonElement json, Type type, object existing = null)
        {
            if (json.ValueKind == JsonValueKind.Null) return null;
            if (typeof(Object).IsAssignableFrom(type)) return Resources.Load(json.GetString(), type);
            if (type == typeof(string)) return json.ValueKind == JsonValueKind.String ? json.GetString() : json.ToString();
            if (type == typeof(bool)) return json.ValueKind == JsonValueKind.Number ? json.GetInt32() != 0 : json.GetBoolean();
            if (type.IsEnum)
            {
                return json.ValueKind == JsonValueKind.String ? Enum.Parse(type, json.GetString()) : Enum.ToObject(type, json.GetInt64());
            }
            if (type.IsPrimitive) return Convert.ChangeType(json.GetDouble(), type);
            if (type == typeof(LayerMask) && json.ValueKind == JsonValueKind.Number) return (LayerMask)json.GetInt32();
            if (type == typeof(AnimationCurve))
            {
                JsonElement keys = json.ValueKind == JsonValueKind.Array ? json : json.GetProperty("keys");
                return new AnimationCurve(keys.EnumerateArray().Select(k => new Keyframe(
                    k.GetProperty("time").GetSingle(), k.GetProperty("value").GetSingle(),
                    k.TryGetProperty("inTangent", out JsonElement i) ? i.GetSingle() : 0f,
                    k.TryGetProperty("outTangent", out JsonElement o) ? o.GetSingle() : 0f)).ToArray());
            }
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                JsonElement[] items = json.EnumerateArray().ToArray();
                Array array = Array.CreateInstance(element, items.Length);
                for (int i = 0; i < items.Length; i++) array.SetValue(Read(items[i], element), i);
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in json.EnumerateArray()) list.Add(Read(item, element));
                return list;
            }
            object value = existing ?? Activator.CreateInstance(type, true);
            Fill(value, json);
            return value;
        }
    }
}
