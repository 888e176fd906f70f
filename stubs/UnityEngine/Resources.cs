// Stands in for UnityEngine.Resources: loads from a Resources folder on disk (default: <program folder>/Resources).
//   <path>.txt/.bytes/.json/.csv/.xml -> TextAsset (text and bytes)
//   <path>.asset -> a new instance of the ScriptableObject type named on its first line
//   <path>.png/.jpg -> a blank Sprite (or Texture2D when that type is asked for)
//   no file: a typed load of a ScriptableObject type gives a new instance, of an art type (Sprite, Texture, Material, ...) a blank one; otherwise null.
// FindObjectsOfTypeAll: the live components of a type, inactive ones too.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] TextExtensions = { ".txt", ".bytes", ".json", ".csv", ".xml" };
        static readonly string[] ImageExtensions = { ".png", ".jpg" };
        static readonly Dictionary<string, Object> g_Loaded = new Dictionary<string, Object>();
        static string g_RootPath;

        public static string RootPath
        {
            get { return g_RootPath ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
            set { g_RootPath = value; }
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + systemTypeInstance.FullName;
            if (g_Loaded.TryGetValue(key, out Object cached) && cached)
            {
                return cached;
            }
            Object loaded = LoadFromDisk(path, systemTypeInstance);
            if (loaded != null)
            {
                loaded.name = Path.GetFileName(path);
                g_Loaded[key] = loaded;
            }
            return loaded;
        }

        static Object LoadFromDisk(string path, Type type)
        {
            string basePath = Path.Combine(RootPath, path);
            foreach (string ext in TextExtensions)
            {
                if (File.Exists(basePath + ext) && type.IsAssignableFrom(typeof(TextAsset)))
                {
                    return new TextAsset(File.ReadAllBytes(basePath + ext));
                }
            }
            if (File.Exists(basePath + ".asset"))
            {
                string typeName = File.ReadAllText(basePath + ".asset").Trim().Split('\n')[0].Trim();
                Type assetType = FindType(typeName);
                if (assetType != null && type.IsAssignableFrom(assetType))
                {
                    return ScriptableObject.CreateInstance(assetType);
                }
            }
            foreach (string ext in ImageExtensions)
            {
                if (File.Exists(basePath + ext))
                {
                    if (type == typeof(Texture2D) || type == typeof(Texture))
                    {
                        return new Texture2D(2, 2);
                    }
                    if (type.IsAssignableFrom(typeof(Sprite)))
                    {
                        return Sprite.Create(new Texture2D(2, 2), new Rect(0f, 0f, 2f, 2f), new Vector2(0.5f, 0.5f));
                    }
                }
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
            {
                return ScriptableObject.CreateInstance(type);
            }
            if (type == typeof(Sprite))
            {
                return Sprite.Create(new Texture2D(2, 2), new Rect(0f, 0f, 2f, 2f), new Vector2(0.5f, 0.5f));
            }
            if (type == typeof(Texture2D) || type == typeof(Texture))
            {
                return new Texture2D(2, 2);
            }
            if (type == typeof(Material) || type == typeof(Font))
            {
                return (Object)Activator.CreateInstance(type);
            }
            return null;
        }

        static Type FindType(string name)
        {
            foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.GetType(name);
                if (t != null)
                {
                    return t;
                }
            }
            return null;
        }

        /// <summary>
        /// Loaded assets are not looked up here, unlike Unity, whose version also returns assets
        /// and prefabs in memory.
        /// </summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return Object.FindLiveObjects<T>(true);
        }

        /// <summary>
        /// Only drops the matching cache entries, so the next Load builds a new object; unlike
        /// Unity, the asset itself is not freed and stays usable.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (KeyValuePair<string, Object> pair in new List<KeyValuePair<string, Object>>(g_Loaded))
            {
                if (ReferenceEquals(pair.Value, assetToUnload))
                {
                    g_Loaded.Remove(pair.Key);
                }
            }
        }

        internal static void ResetState()
        {
            g_Loaded.Clear();
        }
    }
}
