// Part of the stand-in for the Unity engine: assets (Sprite, Texture, TextAsset, ScriptableObject, AudioClip), Resources, renderers, audio.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public class Texture2D : Texture
    {
        internal byte[] data = Array.Empty<byte>();
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        // Keeps the bytes; the size is read from a PNG header.
        public bool LoadImage(byte[] bytes)
        {
            data = bytes ?? Array.Empty<byte>();
            // No pixels are decoded, only a PNG header's size; JPG data, which Unity's LoadImage
            // accepts, returns false here.
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P')
            {
                width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                return true;
            }
            return false;
        }
    }

    public sealed class Sprite : Object
    {
        public Rect rect { get; internal set; }
    }

    public class TextAsset : Object
    {
        internal byte[] data = Array.Empty<byte>();
        public string text => Encoding.UTF8.GetString(data);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        /// <summary>
        /// No Awake or OnEnable is called here, unlike Unity's CreateInstance.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
    }

    public sealed class AudioClip : Object { }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        bool playing, paused;
        /// <summary>
        /// Only flags change here; no sound is produced.
        /// </summary>
        public void Play() { playing = true; paused = false; }
        public void Pause() { if (playing) { playing = false; paused = true; } }
        public void UnPause() { if (paused) { playing = true; paused = false; } }
    }

    public class Renderer : Component { }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public sealed class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
    }

    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
        static readonly string[] textExtensions = { ".txt", ".json", ".bytes", ".csv", ".xml", ".html", ".htm", ".yaml", ".fnt" };
        internal static readonly Dictionary<string, Action<GameObject>> prefabs = new Dictionary<string, Action<GameObject>>();

        internal static void Clear() { cache.Clear(); prefabs.Clear(); }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        // A real text file under Resources/ is loaded, a registered prefab is built on a blank one; anything else missing is a blank placeholder of the asked type.
        static Object Load(string path, Type type)
        {
            string name = path.Split('/').Last();
            Type key = typeof(Component).IsAssignableFrom(type) ? typeof(GameObject) : type;
            if (cache.TryGetValue((path, key), out Object hit) && hit) return Pick(hit, type);
            Object asset = null;
            if (typeof(TextAsset).IsAssignableFrom(type))
            {
                string file = textExtensions.Select(e => Path.Combine(AppContext.BaseDirectory, "Resources", path + e)).FirstOrDefault(File.Exists);
                if (file != null) asset = new TextAsset { name = name, data = File.ReadAllBytes(file) };
            }
            // A missing asset yields a blank placeholder here, whereas Unity's Resources.Load
            // returns null.
            if (asset == null)
            {
                if (key == typeof(GameObject)) { asset = Placeholders.Asset(name); if (prefabs.TryGetValue(path, out Action<GameObject> build)) build((GameObject)asset); }
                else if (!type.IsAbstract) asset = Placeholders.Blank(type, name);
            }
            if (asset == null) return null;
            cache[(path, key)] = asset;
            return Pick(asset, type);
        }

        static Object Pick(Object asset, Type type) =>
            typeof(Component).IsAssignableFrom(type) ? ((GameObject)asset).GetComponent(type) : asset;
    }
}
