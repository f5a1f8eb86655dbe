// Stand-in for the Unity engine's assets: AssetBundle (files read from disk, blank assets of the asked type and
// name), Sprite, Texture, Texture2D, AudioClip, TextAsset, Material, Shader.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum SpriteMeshType
    {
        FullRect = 0,
        Tight = 1
    }

    public class AssetBundle : Object
    {
        private byte[] data;

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            return binary == null ? null : new AssetBundle { data = binary };
        }

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            AssetBundle bundle = LoadFromMemory(File.ReadAllBytes(path));
            bundle.name = Path.GetFileNameWithoutExtension(path);
            return bundle;
        }

        public static AssetBundle CreateFromFile(string path)
        {
            return LoadFromFile(path);
        }

        /// <summary>
        /// Any non-empty name counts as present in this stub, whereas Unity checks the bundle's
        /// actual contents.
        /// </summary>
        public bool Contains(string name)
        {
            return !string.IsNullOrEmpty(name);
        }

        // An asset asked without a type is a texture, or a clip in a sound bundle.
        private Type DefaultType()
        {
            string n = name.ToLowerInvariant();
            return n == "se" || n.Contains("sound") || n.Contains("bgm") || n.Contains("voice") ? typeof(AudioClip) : typeof(Texture2D);
        }

        public Object LoadAsset(string name)
        {
            // Unity's untyped LoadAsset looks for any Object. Here the type comes from the
            // lowercased bundle name, so a bundle named "BGM_title" gives an AudioClip and one
            // named "ui" gives a Texture2D.
            return LoadAsset(name, DefaultType());
        }

        public Object LoadAsset(string name, Type type)
        {
            // Any non-empty name yields a blank asset of the asked type here, where Unity returns
            // null for a name the bundle lacks.
            return string.IsNullOrEmpty(name) ? null : Engine.BlankAsset(type, name);
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return (T)LoadAsset(name, typeof(T));
        }

        public AssetBundleRequest LoadAssetAsync(string name)
        {
            return LoadAssetAsync(name, DefaultType());
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            // The request is already complete when returned, while Unity finishes it on a later
            // frame.
            AssetBundleRequest request = new AssetBundleRequest();
            request.loaded = LoadAsset(name, type);
            request.Complete();
            return request;
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object
        {
            return LoadAssetAsync(name, typeof(T));
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            data = null;
            destroyed = true;
        }
    }

    public class Texture : Object
    {
        internal int w;
        internal int h;

        public int width
        {
            get { return w; }
        }

        public int height
        {
            get { return h; }
        }
    }

    public class Texture2D : Texture
    {
        internal const int BlankSize = 100;

        internal Texture2D() : this(BlankSize, BlankSize)
        {
        }

        public Texture2D(int width, int height)
        {
            w = width;
            h = height;
        }

        // Takes the size from a PNG header.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24)
            {
                return false;
            }
            // Only a PNG's width and height are read here, and no pixels. Other data of 24 bytes
            // or more still returns true and leaves the size unchanged.
            if (data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
            {
                w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                return true;
            }
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            sprite.rect = rect;
            sprite.pivot = new Vector2(rect.width * pivot.x, rect.height * pivot.y);
            sprite.pixelsPerUnit = pixelsPerUnit;
            sprite.name = texture == null ? string.Empty : texture.name;
            return sprite;
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType)
        {
            return Create(texture, rect, pivot, pixelsPerUnit);
        }
    }

    public class AudioClip : Object
    {
        internal const float BlankLength = 1f;

        internal float clipLength = BlankLength;

        public float length
        {
            get { return clipLength; }
        }
    }

    public class TextAsset : Object
    {
        private readonly byte[] data;

        public TextAsset() : this(string.Empty)
        {
        }

        public TextAsset(string text)
        {
            data = Encoding.UTF8.GetBytes(text);
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(data); }
        }

        public byte[] bytes
        {
            get { return data; }
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            // Any name gives a new shader here, whereas Unity returns null for a shader it cannot
            // find.
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            mainTexture = source.mainTexture;
            name = source.name;
        }

        internal Material() : this((Shader)null)
        {
        }
    }
}
