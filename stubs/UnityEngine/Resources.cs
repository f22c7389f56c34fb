// Stand-in for UnityEngine's Resources and TextAsset (engine not available here): tables and views read from Engine.ResourcesRoot, blank placeholders for missing art, animator controllers from their state data (.txt, see Animator).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] _bytes;
        private string _text;

        public TextAsset() : this(new byte[0]) { }
        public TextAsset(string text) { _text = text; _bytes = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { _bytes = bytes; }

        public string text { get { return _text ?? (_text = new UTF8Encoding(false).GetString(_bytes).TrimStart('\uFEFF')); } }
        public byte[] bytes { get { return _bytes; } }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        // Text files are read again once rewritten (the developers' editors save tables with SaveEditorData).
        private static readonly Dictionary<string, KeyValuePair<string, DateTime>> stamps = new Dictionary<string, KeyValuePair<string, DateTime>>();
        private static readonly string[] TextExt = { ".csv", ".txt", ".bytes", ".json", ".xml" };
        private static readonly HashSet<string> Art = new HashSet<string>
        {
            "Texture", "Texture2D", "Sprite", "AudioClip", "AnimationClip", "Material", "Font", "RuntimeAnimatorController", "Shader"
        };

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        // Untyped: a view, else a text file; paths under Textures/ give a blank texture.
        public static Object Load(string path)
        {
            return Load(path, typeof(GameObject)) ?? Load(path, typeof(TextAsset)) ?? (path.StartsWith("Textures/") ? Load(path, typeof(Texture2D)) : null);
        }

        public static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            if (cache.TryGetValue(key, out var hit) && hit != null && !(stamps.TryGetValue(key, out var st) && File.GetLastWriteTimeUtc(st.Key) != st.Value)) return hit;
            Object o = null;
            string file = Path.Combine(Engine.ResourcesRoot, path);
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                if (File.Exists(file + ".prefab")) o = ViewLoader.Load(file + ".prefab");
            }
            if (o == null && (type == typeof(TextAsset) || type == typeof(Object)))
            {
                foreach (var ext in TextExt)
                    if (File.Exists(file + ext))
                    {
                        o = new TextAsset(File.ReadAllBytes(file + ext));
                        stamps[key] = new KeyValuePair<string, DateTime>(file + ext, File.GetLastWriteTimeUtc(file + ext));
                        break;
                    }
            }
            if (o == null && type == typeof(RuntimeAnimatorController) && File.Exists(file + ".txt"))
                o = RuntimeAnimatorController.Parse(File.ReadAllText(file + ".txt"));
            // Art types with no file behind them still give a fresh blank object, whereas Unity's
            // Load returns null for a path that does not exist.
            if (o == null && Art.Contains(type.Name) && !type.IsAbstract)
                o = (Object)Activator.CreateInstance(type, true);
            if (o == null) return null;
            o.name = Path.GetFileName(path);
            cache[key] = o;
            return o;
        }

        /// <summary>
        /// Always empty in this stub, unlike Unity, which returns every asset of type T found at
        /// the path.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }

        /// <summary>
        /// Does nothing here, while Unity frees the asset from memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }

        internal static void ClearCache() { cache.Clear(); }
    }
}
