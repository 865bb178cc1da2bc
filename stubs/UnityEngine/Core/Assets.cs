// Stand-in for Unity's asset types (TextAsset, Sprite, Texture, Texture2D, AudioClip, Material,
// Shader, Mesh, Font, ...): they hold state only, nothing is drawn or played. Unity is not
// available here.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset() : this(string.Empty)
        {
        }

        public TextAsset(string text)
        {
            data = Encoding.UTF8.GetBytes(text ?? string.Empty);
        }

        internal TextAsset(byte[] bytes)
        {
            data = bytes;
        }

        public string text
        {
            get
            {
                string s = Encoding.UTF8.GetString(data);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        public byte[] bytes
        {
            get { return data; }
        }

        public override string ToString()
        {
            return text;
        }
    }

    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, BGRA32 = 14, ETC_RGB4 = 34, ETC2_RGBA8 = 47 }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }
    public enum SpriteMeshType { FullRect = 0, Tight = 1 }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 1;
        public virtual int height { get; set; } = 1;
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        Color32[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = Math.Max(1, width);
            this.height = Math.Max(1, height);
            pixels = new Color32[this.width * this.height];
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height)
        {
            format = textureFormat;
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear) : this(width, height)
        {
            format = textureFormat;
        }

        internal Texture2D() : this(1, 1)
        {
        }

        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;

        /// <summary>
        /// Builds a new texture on each read, while Unity hands back one shared built-in texture.
        /// </summary>
        public static Texture2D whiteTexture
        {
            get
            {
                Texture2D t = new Texture2D(4, 4);
                for (int i = 0; i < t.pixels.Length; i++) t.pixels[i] = new Color32(255, 255, 255, 255);
                return t;
            }
        }

        public static Texture2D blackTexture
        {
            get { return new Texture2D(4, 4); }
        }

        public Color GetPixel(int x, int y)
        {
            x = Mathf.Clamp(x, 0, width - 1);
            y = Mathf.Clamp(y, 0, height - 1);
            return pixels[y * width + x];
        }

        /// <summary>
        /// Takes the pixel at the truncated coordinate with no blending, for example u of 0.9 on a
        /// width of 4 reads x 2; Unity interpolates the four nearest pixels.
        /// </summary>
        public Color GetPixelBilinear(float u, float v)
        {
            return GetPixel((int)(u * (width - 1)), (int)(v * (height - 1)));
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            pixels[y * width + x] = color;
        }

        public Color[] GetPixels()
        {
            Color[] result = new Color[pixels.Length];
            for (int i = 0; i < pixels.Length; i++) result[i] = pixels[i];
            return result;
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] result = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    result[j * blockWidth + i] = GetPixel(x + i, y + j);
            return result;
        }

        public Color32[] GetPixels32()
        {
            return (Color32[])pixels.Clone();
        }

        public void SetPixels(Color[] colors)
        {
            for (int i = 0; i < colors.Length && i < pixels.Length; i++) pixels[i] = colors[i];
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    SetPixel(x + i, y + j, colors[j * blockWidth + i]);
        }

        public void SetPixels32(Color32[] colors)
        {
            for (int i = 0; i < colors.Length && i < pixels.Length; i++) pixels[i] = colors[i];
        }

        /// <summary>
        /// Empty, while Unity uploads the pixel changes to the graphics card.
        /// </summary>
        public void Apply()
        {
        }

        public void Apply(bool updateMipmaps)
        {
        }

        public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
        {
        }

        public bool Resize(int w, int h)
        {
            width = Math.Max(1, w);
            height = Math.Max(1, h);
            pixels = new Color32[width * height];
            return true;
        }

        /// <summary>
        /// Copies nothing, while Unity reads pixels from the active render target into the texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
        }

        /// <summary>
        /// Always gives four bytes per pixel in r, g, b, a order, whatever the format, while Unity
        /// returns the data in the texture's own format.
        /// </summary>
        public byte[] GetRawTextureData()
        {
            byte[] raw = new byte[pixels.Length * 4];
            for (int i = 0; i < pixels.Length; i++)
            {
                raw[i * 4] = pixels[i].r;
                raw[i * 4 + 1] = pixels[i].g;
                raw[i * 4 + 2] = pixels[i].b;
                raw[i * 4 + 3] = pixels[i].a;
            }
            return raw;
        }

        public void LoadRawTextureData(byte[] data)
        {
            for (int i = 0; i < pixels.Length && i * 4 + 3 < data.Length; i++)
            {
                pixels[i] = new Color32(data[i * 4], data[i * 4 + 1], data[i * 4 + 2], data[i * 4 + 3]);
            }
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth)
        {
            this.format = format;
        }

        public RenderTextureFormat format { get; set; }
        public int depth { get; set; }

        public static RenderTexture active { get; set; }

        public bool Create()
        {
            return true;
        }

        public void Release()
        {
        }

        /// <summary>
        /// Always makes a new texture and ReleaseTemporary does nothing, while Unity reuses pooled
        /// textures.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0)
        {
            return new RenderTexture(width, height, depthBuffer);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; internal set; } = new Texture2D();
        public Rect rect { get; internal set; } = new Rect(0, 0, 1, 1);
        public Rect textureRect { get { return rect; } }
        public Vector2 pivot { get; internal set; }
        public float pixelsPerUnit { get; internal set; } = 100f;
        public Vector4 border { get; internal set; }
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture == null ? "" : texture.name };
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType)
        {
            return Create(texture, rect, pivot, pixelsPerUnit);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
        {
            Sprite s = Create(texture, rect, pivot, pixelsPerUnit);
            s.border = border;
            return s;
        }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; internal set; } = 1f;
        public int samples { get; internal set; } = 44100;
        public int channels { get; internal set; } = 1;
        public int frequency { get; internal set; } = 44100;
        public AudioDataLoadState loadState { get; private set; } = AudioDataLoadState.Loaded;
        public AudioClipLoadType loadType { get; internal set; }
        public bool preloadAudioData { get; internal set; } = true;
        public bool loadInBackground { get; internal set; }

        public bool LoadAudioData()
        {
            loadState = AudioDataLoadState.Loaded;
            return true;
        }

        public bool UnloadAudioData()
        {
            loadState = AudioDataLoadState.Unloaded;
            return true;
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = (float)lengthSamples / Math.Max(1, frequency) };
        }

        /// <summary>
        /// Stores nothing and GetData leaves the array untouched, while Unity copies the samples in
        /// and out.
        /// </summary>
        public bool SetData(float[] data, int offsetSamples)
        {
            return true;
        }

        public bool GetData(float[] data, int offsetSamples)
        {
            return true;
        }
    }

    public sealed class Shader : Object
    {
        /// <summary>
        /// Never gives null, while Unity returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }

        public static int PropertyToID(string name)
        {
            // A string hash that may collide, while Unity hands out distinct ids per name.
            return name == null ? 0 : name.GetHashCode();
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        readonly HashSet<string> keywords = new HashSet<string>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            if (source == null) return;
            shader = source.shader;
            foreach (var p in source.properties) properties[p.Key] = p.Value;
            color = source.color;
            mainTexture = source.mainTexture;
        }

        internal Material()
        {
        }

        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
        public int renderQueue { get; set; }

        /// <summary>
        /// Only true for names set earlier on this material, while Unity checks the properties the
        /// shader declares.
        /// </summary>
        public bool HasProperty(string name) { return properties.ContainsKey(name); }
        /// <summary>
        /// Integer ids are stored under their decimal text, so a value set by id is not found by
        /// its name and the reverse, while Unity treats both as the same property.
        /// </summary>
        public bool HasProperty(int id) { return properties.ContainsKey(id.ToString()); }
        public void SetFloat(string name, float value) { properties[name] = value; }
        public void SetFloat(int id, float value) { properties[id.ToString()] = value; }
        public float GetFloat(string name) { object v; return properties.TryGetValue(name, out v) && v is float f ? f : 0f; }
        public float GetFloat(int id) { return GetFloat(id.ToString()); }
        public void SetInt(string name, int value) { properties[name] = value; }
        public int GetInt(string name) { object v; return properties.TryGetValue(name, out v) && v is int i ? i : 0; }
        public void SetColor(string name, Color value) { properties[name] = value; if (name == "_Color") color = value; }
        public void SetColor(int id, Color value) { properties[id.ToString()] = value; }
        public Color GetColor(string name) { object v; return properties.TryGetValue(name, out v) && v is Color c ? c : (name == "_Color" ? color : Color.clear); }
        public Color GetColor(int id) { return GetColor(id.ToString()); }
        public void SetVector(string name, Vector4 value) { properties[name] = value; }
        public void SetVector(int id, Vector4 value) { properties[id.ToString()] = value; }
        public Vector4 GetVector(string name) { object v; return properties.TryGetValue(name, out v) && v is Vector4 c ? c : Vector4.zero; }
        public void SetTexture(string name, Texture value) { properties[name] = value; if (name == "_MainTex") mainTexture = value; }
        public void SetTexture(int id, Texture value) { properties[id.ToString()] = value; }
        public Texture GetTexture(string name) { object v; return properties.TryGetValue(name, out v) ? v as Texture : null; }
        public void SetTextureOffset(string name, Vector2 value) { properties[name + "_ST_offset"] = value; }
        public void SetTextureScale(string name, Vector2 value) { properties[name + "_ST_scale"] = value; }
        public void EnableKeyword(string keyword) { keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) { return keywords.Contains(keyword); }
        public void CopyPropertiesFromMaterial(Material mat) { foreach (var p in mat.properties) properties[p.Key] = p.Value; }
    }

    public class PhysicsMaterial2D : Object
    {
        public float friction { get; set; }
        public float bounciness { get; set; }
    }

    public sealed class Font : Object
    {
        public Font()
        {
        }

        public Font(string name)
        {
            this.name = name;
        }
    }
}
