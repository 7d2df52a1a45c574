// Stand-in for UnityEngine.Resources: assets loaded from JSON files under a Resources folder beside the program.
//
// Asset format: one UTF-8 JSON file per asset, Resources/<path>.json, loaded by <path> ('/'-separated, no extension).
//   ScriptableObject or other plain asset:  {"type":"Configuration","fields":{...}}
//   Prefab:  {"type":"GameObject","name":"Red","components":[{"type":"DragonResource","fields":{...}}],
//             "children":[{"type":"GameObject","name":"Model","components":[...],"children":[...]}]}
//            ("type" may be left out in a prefab's children; "Transform"/"RectTransform" in "components" picks the
//            transform kind and takes no fields; "layer" names an object's layer.)
//   Art placeholder (blank): {"type":"Sprite","name":"A"}  (any UnityEngine.Object type with a parameterless constructor)
//   "type" is a type name (short or namespace-qualified, nested types as Outer+Inner) found in any loaded assembly.
//   "name" defaults to the file name. "fields" holds field values by JsonUtility's rules (JsonUtility.cs; enums as
//   numbers or names), and UnityEngine.Object-typed fields (alone, in arrays or lists) take
//     {"$asset":"Dragons/Skins/Red"}  another asset by path (a prefab gives its GameObject or its component of the
//                                     field's type), or an inline asset object such as {"type":"Material","name":"M"};
//     {"$child":"Model"}              in a prefab, its child at that path (Transform.Find).
// Each asset is loaded once and cached (reloaded only if it was destroyed); prefabs are asset GameObjects, outside
// every scene, that Instantiate copies.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        private static string _root;
        private static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();
        private static GameObject _prefab;

        /// <summary>Stand-in only: the folder assets are read from; default Resources/ beside the program. Setting it empties the cache.</summary>
        public static string Root
        {
            get { return _root ?? (_root = Path.Combine(AppContext.BaseDirectory, "Resources")); }
            set { _root = value; _cache.Clear(); }
        }

        public static Object Load(string path)
        {
            path = Normalize(path);
            Object asset;
            if (_cache.TryGetValue(path, out asset) && asset != null) return asset;
            string file = Path.Combine(Root, path + ".json");
            if (!File.Exists(file)) return null;
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                return Create(doc.RootElement, path);
        }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance) { return Match(Load(path), systemTypeInstance).FirstOrDefault(); }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }

        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }

        /// <summary>Every asset in the folder and its subfolders (or the one asset at path) that is, or has, a systemTypeInstance; sorted by path.</summary>
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            path = Normalize(path);
            string folder = Path.Combine(Root, path);
            IEnumerable<string> paths;
            if (Directory.Exists(folder))
                paths = Directory.GetFiles(folder, "*.json", SearchOption.AllDirectories)
                    .Select(f => Path.GetRelativePath(Root, f).Replace('\\', '/'))
                    .Select(f => f.Substring(0, f.Length - ".json".Length))
                    .OrderBy(p => p, StringComparer.Ordinal);
            else
                paths = new[] { path };
            return paths.SelectMany(p => Match(Load(p), systemTypeInstance)).ToArray();
        }

        /// <summary>Every scene object of the type, active or not, and the loaded assets that are not prefabs.</summary>
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (type.IsInstanceOfType(go)) found.Add(go);
                found.AddRange(go.GetComponents(type));
            }
            found.AddRange(_cache.Values.Where(a => a != null && !(a is GameObject) && type.IsInstanceOfType(a)));
            return found.ToArray();
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object { return FindObjectsOfTypeAll(typeof(T)).Cast<T>().ToArray(); }

        private static string Normalize(string path) { return (path ?? "").Replace('\\', '/').Trim('/'); }

        private static IEnumerable<Object> Match(Object asset, Type type)
        {
            if (asset == null) return Enumerable.Empty<Object>();
            if (type.IsInstanceOfType(asset)) return new[] { asset };
            GameObject go = asset as GameObject;
            if (go != null && typeof(Component).IsAssignableFrom(type)) return go.GetComponents(type);
            return Enumerable.Empty<Object>();
        }

        // ---- building assets ----

        private static Object Create(JsonElement json, string path)
        {
            Type type = FindType(json.GetProperty("type").GetString());
            string name = json.TryGetProperty("name", out JsonElement n) ? n.GetString() : path == null ? type.Name : path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(GameObject))
            {
                var fills = new List<KeyValuePair<Component, JsonElement>>();
                GameObject go;
                using (Engine.AssetScope()) go = BuildGameObject(json, name, fills);
                if (path != null) _cache[path] = go;
                var outer = _prefab;
                _prefab = go;
                try { foreach (var fill in fills) JsonUtility.ReadFields(fill.Value, fill.Key, ReadReference, 0); }
                finally { _prefab = outer; }
                return go;
            }
            Object asset;
            using (Engine.AssetScope())
                asset = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : (Object)Activator.CreateInstance(type);
            asset.name = name;
            if (path != null) _cache[path] = asset;
            if (json.TryGetProperty("fields", out JsonElement fields)) JsonUtility.ReadFields(fields, asset, ReadReference, 0);
            return asset;
        }

        private static GameObject BuildGameObject(JsonElement json, string name, List<KeyValuePair<Component, JsonElement>> fills)
        {
            var go = new GameObject(name);
            if (json.TryGetProperty("layer", out JsonElement layer)) go.layer = LayerMask.NameToLayer(layer.GetString());
            if (json.TryGetProperty("components", out JsonElement components))
                foreach (JsonElement c in components.EnumerateArray())
                {
                    Component component = go.AddComponent(FindType(c.GetProperty("type").GetString()));
                    if (c.TryGetProperty("fields", out JsonElement fields)) fills.Add(new KeyValuePair<Component, JsonElement>(component, fields));
                }
            if (json.TryGetProperty("children", out JsonElement children))
                foreach (JsonElement child in children.EnumerateArray())
                {
                    string childName = child.TryGetProperty("name", out JsonElement n) ? n.GetString() : "GameObject";
                    BuildGameObject(child, childName, fills).transform.SetParent(go.transform, false);
                }
            return go;
        }

        /// <summary>The value of a UnityEngine.Object-typed field: {"$asset": path}, an inline asset, or null.</summary>
        private static Object ReadReference(JsonElement value, Type type)
        {
            if (value.ValueKind != JsonValueKind.Object) return null;
            if (value.TryGetProperty("$child", out JsonElement child))
            {
                Transform found = _prefab == null ? null : _prefab.transform.Find(child.GetString());
                return found == null ? null : Match(found.gameObject, type).FirstOrDefault();
            }
            Object asset = value.TryGetProperty("$asset", out JsonElement path) ? Load(path.GetString()) : Create(value, null);
            return Match(asset, type).FirstOrDefault();
        }

        private static Type FindType(string name)
        {
            Type type;
            if (_types.TryGetValue(name, out type)) return type;
            var all = AppDomain.CurrentDomain.GetAssemblies().SelectMany(TypesOf).ToList();
            type = all.FirstOrDefault(t => t.FullName == name)
                ?? all.FirstOrDefault(t => t.FullName == "UnityEngine." + name)
                ?? all.FirstOrDefault(t => t.Name == name && t.DeclaringType == null && typeof(Object).IsAssignableFrom(t))
                ?? all.FirstOrDefault(t => (t.DeclaringType == null ? t.Name : t.FullName.Substring(t.FullName.LastIndexOf('.') + 1)) == name);
            if (type == null) throw new ArgumentException("Resources: unknown type '" + name + "'");
            return _types[name] = type;
        }

        private static IEnumerable<Type> TypesOf(Assembly assembly)
        {
            try { return assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }
    }
}
