// Stand-in for the Unity engine: Resources, loading assets, prefabs and text from the Resources folder beside the game.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Loads <c>Resources/&lt;path&gt;.json</c> (a ScriptableObject asset when it names a "type", otherwise a prefab),
    /// <c>&lt;path&gt;.txt</c> as a TextAsset, and a blank placeholder for art (audio, textures, materials) that has no file.
    /// Loaded objects are cached; prefabs are inactive templates outside the scene.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The Resources folder (beside the running program unless set).</summary>
        public static string root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>The object at the path (a component of the prefab when <paramref name="type"/> is a component type), or null.</summary>
        public static Object Load(string path, Type type)
        {
            Object loaded = LoadObject(path, type);
            if (loaded is GameObject go && typeof(Component).IsAssignableFrom(type))
            {
                return go.GetComponent(type);
            }
            return type.IsInstanceOfType(loaded) ? loaded : null;
        }

        /// <summary>Nothing to free: loaded assets stay cached.</summary>
        public static void UnloadUnusedAssets()
        {
        }

        internal static void ClearCache()
        {
            _cache.Clear();
        }

        private static Object LoadObject(string path, Type type)
        {
            if (_cache.TryGetValue(path, out Object cached))
            {
                return cached;
            }
            string file = Path.Combine(root, path);
            Object loaded = null;
            if (File.Exists(file + ".json"))
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file + ".json"), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
                {
                    loaded = ResourceLoader.Load(path, doc.RootElement, o => _cache[path] = o);
                }
            }
            else if (File.Exists(file + ".txt"))
            {
                loaded = new TextAsset(File.ReadAllText(file + ".txt")) { name = Path.GetFileName(path) };
            }
            else if (IsArt(type))
            {
                loaded = (Object)Activator.CreateInstance(type, true);
                loaded.name = path;
            }
            if (loaded != null)
            {
                _cache[path] = loaded;
            }
            return loaded;
        }

        /// <summary>Art types of the engine (audio clips, textures, materials, sprites) that load as blank placeholders.</summary>
        private static bool IsArt(Type type)
        {
            return type.Assembly == typeof(Object).Assembly && typeof(Object).IsAssignableFrom(type) && !type.IsAbstract
                && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject) && type != typeof(TextAsset) && type != typeof(Object)
                && !typeof(ScriptableObject).IsAssignableFrom(type);
        }
    }
}
