// Stand-in for the Unity engine: Resources; assets registered by the player (prefabs and others), or
// JSON files under <app>/Resources read through JsonUtility into a new ScriptableObject.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static void Register(string path, Object asset) => assets[path] = asset;

        public static Object Load(string path) => Load<Object>(path);

        /// <summary>A component type finds that component on a registered prefab.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (assets.TryGetValue(path, out Object a) || loaded.TryGetValue(path, out a))
            {
                return a as T ?? (a is GameObject go ? go.GetComponent<T>() : null);
            }
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!typeof(ScriptableObject).IsAssignableFrom(typeof(T)) || !File.Exists(file)) return null;
            ScriptableObject so = ScriptableObject.CreateInstance(typeof(T));
            so.name = Path.GetFileName(path);
            JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
            loaded[path] = so;
            return (T)(Object)so;
        }

        internal static void Clear() => loaded.Clear();
    }
}
