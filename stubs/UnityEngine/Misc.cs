// Stand-in for small UnityEngine types (Screen, SystemInfo, RuntimePlatform, LayerMask, Space, Gizmos, AssetBundle; engine not available here): fixed values and stored settings.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Screen
    {
        private static int _width = 1280;
        private static int _height = 720;

        public static int width { get { return _width; } }
        public static int height { get { return _height; } }
        public static int sleepTimeout = -2;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            _width = width;
            _height = height;
        }
    }

    // The device id comes from the environment variable GAME_DEVICE_ID when set.
    public static class SystemInfo
    {
        private static readonly string _id = Environment.GetEnvironmentVariable("GAME_DEVICE_ID") is string s && s.Length > 0 ? s : "device-0001";

        public static string deviceUniqueIdentifier { get { return _id; } }
        public static string deviceModel { get { return "StandIn PC"; } }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    public enum Space
    {
        World = 0,
        Self = 1
    }

    // Layer names: the engine's built-in ones and the game's (Hero 8, Obstacle 14); any other name gets a fixed
    // layer in 15..31 computed from the name, so it is the same in every run.
    public struct LayerMask
    {
        private static readonly Dictionary<string, int> _layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }, { "Hero", 8 }, { "Obstacle", 14 }
        };

        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { value = intVal }; }

        public static int NameToLayer(string layerName)
        {
            int layer;
            if (layerName == null)
            {
                return -1;
            }
            if (_layers.TryGetValue(layerName, out layer))
            {
                return layer;
            }
            uint h = 2166136261;
            foreach (char c in layerName)
            {
                h = (h ^ c) * 16777619;
            }
            return 15 + (int)(h % 17);
        }

        public static string LayerToName(int layer)
        {
            foreach (KeyValuePair<string, int> kv in _layers)
            {
                if (kv.Value == layer)
                {
                    return kv.Key;
                }
            }
            return string.Empty;
        }
    }

    public static class Gizmos
    {
        public static Color color = Color.white;

        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }
    }

    // Bundles are not read: a bundle opens when its file exists, and Load finds nothing in it.
    public class AssetBundle : Object
    {
        public static AssetBundle CreateFromFile(string path)
        {
            return System.IO.File.Exists(path) ? new AssetBundle { name = System.IO.Path.GetFileName(path) } : null;
        }

        public Object Load(string name)
        {
            return null;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }
}
