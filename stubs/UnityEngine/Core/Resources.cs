// Stand-in for Unity's Resources and AssetBundle: text files come from the Resources/ folder next
// to the program; a missing sprite, texture, clip or material is a blank placeholder, and a prefab
// is a blank placeholder GameObject named after the path's last part that carries the script of
// that name and blank placeholders in its serialized object fields. Unity is not available here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] textExtensions = { "", ".json", ".txt", ".bytes", ".xml", ".csv", ".lua", ".html", ".htm", ".yaml" };
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static string root;

        /// <summary>Folder that stands for the project's Resources folders; defaults to Resources/ next to the program.</summary>
        public static string RootPath
        {
            get { return root ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
            set { root = value; cache.Clear(); }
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
            if (path == null) return null;
            string key = systemTypeInstance.FullName + "|" + path;
            Object cached;
            if (cache.TryGetValue(key, out cached) && cached != null) return cached;
            Object loaded = AssetFactory.Load(RootPath, path, systemTypeInstance);
            if (loaded != null) cache[key] = loaded;
            return loaded;
        }

        internal static string FindFile(string folder, string path)
        {
            foreach (string ext in textExtensions)
            {
                string full = Path.Combine(folder, path + ext);
                if (File.Exists(full)) return full;
            }
            return null;
        }

        public static ResourceRequest LoadAsync(string path)
        {
            // Loads synchronously during the call and returns a finished request, unlike Unity,
            // which loads over later frames.
            return new ResourceRequest(Load(path));
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return new ResourceRequest(Load<T>(path));
        }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            return new ResourceRequest(Load(path, type));
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return LoadAll(path, typeof(T)).Cast<T>().ToArray();
        }

        public static Object[] LoadAll(string path)
        {
            return LoadAll(path, typeof(Object));
        }

        public static Object[] LoadAll(string path, Type type)
        {
            string folder = Path.Combine(RootPath, path ?? string.Empty);
            List<Object> list = new List<Object>();
            if (Directory.Exists(folder))
            {
                foreach (string file in Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal))
                {
                    string rel = Path.Combine(path, Path.GetFileNameWithoutExtension(file));
                    Object o = Load(rel, type);
                    if (o != null) list.Add(o);
                }
            }
            return list.ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Completes at once and frees nothing, unlike Unity, which unloads assets no longer
            // referenced.
            AsyncOperation op = new AsyncOperation();
            op.SetDone();
            return op;
        }

        /// <summary>
        /// Empty here, and the asset also stays in the Load cache, while Unity unloads it from
        /// memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
        }
    }

    internal static class AssetFactory
    {
        internal static Object Load(string folder, string path, Type type)
        {
            string file = Resources.FindFile(folder, path);
            string last = path.Replace('\\', '/').TrimEnd('/');
            last = last.Substring(last.LastIndexOf('/') + 1);
            if (type == typeof(TextAsset) || (file != null && (type == typeof(Object) || type == typeof(object))))
            {
                return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = last };
            }
            return Placeholder(last, type);
        }

        /// <summary>A blank placeholder asset of the asked type, for art and prefabs that are not shipped.</summary>
        internal static Object Placeholder(string name, Type type)
        {
            if (type == typeof(Object) || type == typeof(GameObject)) return Prefab(name);
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = Prefab(name);
                Component c = go.GetComponent(type);
                if (c == null && !type.IsAbstract)
                {
                    EngineLoop.BeginAsset();
                    try { c = go.AddComponent(type); }
                    finally { EngineLoop.EndAsset(); }
                }
                return c;
            }
            if (type == typeof(TextAsset)) return null;
            if (type.IsAbstract) type = type == typeof(Texture) ? typeof(Texture2D) : null;
            if (type == null) return null;
            Object o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        static Type scriptType(string name)
        {
            Assembly asm = typeof(Object).Assembly;
            return asm.GetTypes().FirstOrDefault(t => t.Name == name && typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition);
        }

        internal static GameObject Prefab(string name)
        {
            EngineLoop.BeginAsset();
            try
            {
                GameObject go = new GameObject(name, true);
                Type t = scriptType(name);
                if (t != null)
                {
                    Component c = go.AddComponent(t);
                    Fill(c, go.transform, 0);
                }
                return go;
            }
            finally
            {
                EngineLoop.EndAsset();
            }
        }

        static void Fill(object target, Transform owner, int depth)
        {
            foreach (FieldInfo f in Cloner.SerializedFields(target.GetType()))
            {
                Type ft = f.FieldType;
                if (f.GetValue(target) != null && !(f.GetValue(target) is Object existing && existing == null)) continue;
                if (ft.IsArray)
                {
                    f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    continue;
                }
                if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                {
                    f.SetValue(target, Activator.CreateInstance(ft));
                    continue;
                }
                if (!typeof(Object).IsAssignableFrom(ft) || depth > 2) continue;
                if (ft == typeof(GameObject))
                {
                    f.SetValue(target, Child(owner, f.Name).gameObject);
                }
                else if (typeof(Transform).IsAssignableFrom(ft))
                {
                    f.SetValue(target, Child(owner, f.Name));
                }
                else if (typeof(Component).IsAssignableFrom(ft))
                {
                    if (ft.IsAbstract || ft.IsGenericTypeDefinition) continue;
                    Transform child = Child(owner, f.Name);
                    Component c = child.gameObject.GetComponent(ft) ?? child.gameObject.AddComponent(ft);
                    f.SetValue(target, c);
                    if (c is MonoBehaviour) Fill(c, child, depth + 1);
                }
                else if (!ft.IsAbstract && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                {
                    Object o = (Object)Activator.CreateInstance(ft, true);
                    o.name = f.Name;
                    f.SetValue(target, o);
                }
                else if (ft == typeof(Texture))
                {
                    f.SetValue(target, new Texture2D { name = f.Name });
                }
            }
        }

        static Transform Child(Transform owner, string name)
        {
            Transform existing = owner.Find(name);
            if (existing != null) return existing;
            GameObject go = new GameObject(name, true);
            go.transform.SetParent(owner, false);
            return go.transform;
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal AssetBundleRequest(Object asset, Object[] all)
        {
            this.asset = asset;
            allAssets = all;
            SetDone();
        }

        public Object asset { get; private set; }
        public Object[] allAssets { get; private set; }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundleCreateRequest(AssetBundle bundle)
        {
            assetBundle = bundle;
            SetDone();
        }

        public AssetBundle assetBundle { get; private set; }
    }

    /// <summary>A bundle is a folder or file path; its assets load like Resources, placeholders where missing.</summary>
    public sealed class AssetBundle : Object
    {
        static readonly List<AssetBundle> loadedBundles = new List<AssetBundle>();
        string folder;
        Type mainType;
        readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static AssetBundle LoadFromFile(string path)
        {
            if (path == null) return null;
            // A missing path still gives a bundle, and the same path can be loaded twice. Unity
            // returns null when the file cannot be loaded and refuses to load a bundle that is
            // already loaded.
            AssetBundle b = new AssetBundle { folder = Directory.Exists(path) ? path : Path.GetDirectoryName(path), name = Path.GetFileName(path) };
            loadedBundles.Add(b);
            return b;
        }

        public static AssetBundle LoadFromFile(string path, uint crc)
        {
            // The crc is ignored, while Unity checks the bundle against it and fails to load on a
            // mismatch.
            return LoadFromFile(path);
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            return new AssetBundleCreateRequest(LoadFromFile(path));
        }

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            AssetBundle b = new AssetBundle { folder = null, name = "memory", mainType = PlaceholderType(binary) };
            loadedBundles.Add(b);
            return b;
        }

        /// <summary>
        /// A stand-in bundle file (art is not shipped) is the text "placeholder:" followed by the Unity
        /// type of its blank main asset, for example "placeholder:AudioClip"; any other content gives
        /// a bundle whose main asset is a placeholder prefab.
        /// </summary>
        static Type PlaceholderType(byte[] binary)
        {
            const string marker = "placeholder:";
            if (binary == null || binary.Length <= marker.Length) return null;
            string text = System.Text.Encoding.UTF8.GetString(binary, 0, Math.Min(binary.Length, 80)).Trim();
            if (!text.StartsWith(marker, StringComparison.Ordinal)) return null;
            string typeName = text.Substring(marker.Length).Trim();
            return typeof(Object).Assembly.GetTypes().FirstOrDefault(t => t.Namespace == "UnityEngine" && t.Name == typeName && typeof(Object).IsAssignableFrom(t));
        }

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            return new AssetBundleCreateRequest(LoadFromMemory(binary));
        }

        public static IEnumerable<AssetBundle> GetAllLoadedAssetBundles()
        {
            return loadedBundles.ToArray();
        }

        public static void UnloadAllAssetBundles(bool unloadAllObjects)
        {
            // unloadAllObjects is ignored, and each bundle keeps its cached assets, while Unity
            // can also destroy the objects loaded from the bundles.
            loadedBundles.Clear();
        }

        /// <summary>The asset named after the bundle (its file name without extension), as old bundles built with a main asset had.</summary>
        public Object mainAsset
        {
            get { return LoadAsset(Path.GetFileNameWithoutExtension(name ?? string.Empty), mainType ?? typeof(Object)); }
        }

        public Object LoadAsset(string assetName)
        {
            return LoadAsset(assetName, typeof(Object));
        }

        public T LoadAsset<T>(string assetName) where T : Object
        {
            return (T)LoadAsset(assetName, typeof(T));
        }

        public Object LoadAsset(string assetName, Type type)
        {
            string key = type.FullName + "|" + assetName;
            Object o;
            if (assets.TryGetValue(key, out o) && o != null) return o;
            string n = Path.GetFileNameWithoutExtension(assetName ?? string.Empty);
            o = folder != null ? AssetFactory.Load(folder, n, type) : AssetFactory.Placeholder(n, type);
            assets[key] = o;
            return o;
        }

        public AssetBundleRequest LoadAssetAsync(string name)
        {
            Object o = LoadAsset(name);
            return new AssetBundleRequest(o, new[] { o });
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object
        {
            Object o = LoadAsset<T>(name);
            return new AssetBundleRequest(o, new[] { o });
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            Object o = LoadAsset(name, type);
            return new AssetBundleRequest(o, new[] { o });
        }

        public Object[] LoadAllAssets()
        {
            // Returns only the assets already loaded through LoadAsset, not every asset in the
            // bundle as Unity does.
            return assets.Values.ToArray();
        }

        public T[] LoadAllAssets<T>() where T : Object
        {
            return assets.Values.OfType<T>().ToArray();
        }

        public string[] GetAllAssetNames()
        {
            if (folder == null || !Directory.Exists(folder)) return new string[0];
            // Lists the plain file names in the bundle's folder, not the lowercase project asset
            // paths Unity returns.
            return Directory.GetFiles(folder).Select(Path.GetFileName).ToArray();
        }

        public bool Contains(string n)
        {
            // Always true here, while Unity checks whether the bundle holds an asset of that name.
            return true;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            // unloadAllLoadedObjects is ignored: the assets already handed out stay alive, and
            // only this bundle's cache is emptied.
            loadedBundles.Remove(this);
            assets.Clear();
        }
    }
}
