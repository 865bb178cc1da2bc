// Stand-in for Unity's UnityEngine.Networking download and upload handlers (DownloadHandlerBuffer,
// DownloadHandlerTexture, DownloadHandlerAudioClip, DownloadHandlerAssetBundle, DownloadHandlerFile,
// UploadHandlerRaw) and the UnityWebRequestTexture / Multimedia / AssetBundle helpers: they keep
// the bytes that UnityWebRequest received and turn them into text, a texture of the image's size,
// a blank clip or a bundle. Unity is not available here.
using System;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        byte[] bytes;
        internal bool disposed;
        internal bool completed;

        public bool isDone
        {
            get { return completed; }
        }

        public byte[] data
        {
            get { return GetData(); }
        }

        public string text
        {
            get { return GetText(); }
        }

        public string error { get; internal set; }

        protected virtual byte[] GetData()
        {
            return bytes;
        }

        protected virtual string GetText()
        {
            byte[] d = GetData();
            if (d == null) return null;
            string s = Encoding.UTF8.GetString(d);
            return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
        }

        protected virtual bool ReceiveData(byte[] data, int dataLength)
        {
            return true;
        }

        protected virtual void CompleteContent()
        {
        }

        /// <summary>
        /// Progress here is only ever 0 or 1, switching at completion; Unity reports fractions as
        /// the body streams in.
        /// </summary>
        protected virtual float GetProgress()
        {
            return completed ? 1f : 0f;
        }

        /// <summary>Takes the whole body; returns an error text when the content cannot be used.</summary>
        internal virtual string Receive(byte[] body, UnityWebRequest request)
        {
            bytes = body;
            // The whole body comes in one call once the request has ended, whereas Unity calls
            // ReceiveData chunk by chunk as data arrive.
            ReceiveData(body, body.Length);
            CompleteContent();
            return null;
        }

        public virtual void Dispose()
        {
            disposed = true;
        }

        internal static T GetCheckedDownloader<T>(UnityWebRequest www) where T : DownloadHandler
        {
            if (www == null) throw new ArgumentNullException("www");
            T h = www.downloadHandler as T;
            if (h == null) throw new InvalidOperationException("Can't get content from a UnityWebRequest without a " + typeof(T).Name);
            return h;
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        public static string GetContent(UnityWebRequest www)
        {
            return GetCheckedDownloader<DownloadHandlerBuffer>(www).text;
        }
    }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        readonly bool readable;
        Texture2D tex;

        public DownloadHandlerTexture()
        {
            readable = true;
        }

        public DownloadHandlerTexture(bool readable)
        {
            this.readable = readable;
        }

        public Texture2D texture
        {
            get { return tex; }
        }

        internal override string Receive(byte[] body, UnityWebRequest request)
        {
            base.Receive(body, request);
            // Unity decodes the image into the texture's pixels; this stub only makes a blank
            // texture sized from the image header, or 1 by 1 when no size is read, and never uses
            // the readable flag.
            int w, h;
            if (!ImageHeader.TryReadSize(body, out w, out h))
            {
                w = 1;
                h = 1;
            }
            tex = new Texture2D(w, h) { name = request == null ? string.Empty : Path.GetFileNameWithoutExtension(request.url ?? string.Empty) };
            return null;
        }

        public static Texture2D GetContent(UnityWebRequest www)
        {
            return GetCheckedDownloader<DownloadHandlerTexture>(www).texture;
        }
    }

    public sealed class DownloadHandlerAudioClip : DownloadHandler
    {
        readonly AudioType type;
        AudioClip clip;

        public DownloadHandlerAudioClip(string url, AudioType audioType)
        {
            type = audioType;
        }

        public DownloadHandlerAudioClip(Uri uri, AudioType audioType)
        {
            type = audioType;
        }

        public bool streamAudio { get; set; }
        public bool compressed { get; set; }

        public AudioClip audioClip
        {
            get { return clip; }
        }

        internal override string Receive(byte[] body, UnityWebRequest request)
        {
            base.Receive(body, request);
            string n = request == null ? string.Empty : Path.GetFileNameWithoutExtension(request.url ?? string.Empty);
            // Unity decodes the audio into the clip; here every download gives a silent mono clip
            // of 44100 samples at 44100 Hz, and the URL, audio type, streamAudio and compressed
            // settings are ignored.
            clip = AudioClip.Create(n, 44100, 1, 44100, false);
            return null;
        }

        public static AudioClip GetContent(UnityWebRequest www)
        {
            return GetCheckedDownloader<DownloadHandlerAudioClip>(www).audioClip;
        }
    }

    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        AssetBundle bundle;

        /// <summary>
        /// The crc and version are dropped in this stub, so no checksum is verified, unlike Unity,
        /// which fails the download when a nonzero crc does not match.
        /// </summary>
        public DownloadHandlerAssetBundle(string url, uint crc)
        {
        }

        public DownloadHandlerAssetBundle(string url, uint version, uint crc)
        {
        }

        public AssetBundle assetBundle
        {
            get { return bundle; }
        }

        internal override string Receive(byte[] body, UnityWebRequest request)
        {
            base.Receive(body, request);
            if (request != null && request.responseCode >= 400) return null;
            bundle = AssetBundle.LoadFromMemory(body);
            if (bundle != null && request != null) bundle.name = Path.GetFileName(new Uri(request.url, UriKind.RelativeOrAbsolute).IsAbsoluteUri ? new Uri(request.url).AbsolutePath : request.url);
            return null;
        }

        protected override byte[] GetData()
        {
            throw new NotSupportedException("Raw data access is not supported for asset bundles");
        }

        protected override string GetText()
        {
            throw new NotSupportedException("String access is not supported for asset bundles");
        }

        public static AssetBundle GetContent(UnityWebRequest www)
        {
            return GetCheckedDownloader<DownloadHandlerAssetBundle>(www).assetBundle;
        }
    }

    public sealed class DownloadHandlerFile : DownloadHandler
    {
        readonly string path;

        public DownloadHandlerFile(string path)
        {
            this.path = path;
        }

        public DownloadHandlerFile(string path, bool append)
        {
            this.path = path;
            this.append = append;
        }

        bool append;

        /// <summary>
        /// Never read here; in Unity, true deletes the partly written file after an abort.
        /// </summary>
        public bool removeFileOnAbort { get; set; }

        internal override string Receive(byte[] body, UnityWebRequest request)
        {
            base.Receive(body, request);
            try
            {
                string dir = Path.GetDirectoryName(path);
                if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
                // The file is written in one go only after the whole body is in memory, not
                // streamed to disk as Unity's handler does.
                using (FileStream fs = new FileStream(path, append ? FileMode.Append : FileMode.Create))
                {
                    fs.Write(body, 0, body.Length);
                }
                return null;
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }

        protected override byte[] GetData()
        {
            throw new NotSupportedException("Raw data access is not supported");
        }

        protected override string GetText()
        {
            throw new NotSupportedException("String access is not supported");
        }
    }

    public class UploadHandler : IDisposable
    {
        internal byte[] payload;

        public byte[] data
        {
            get { return payload; }
        }

        public string contentType { get; set; }

        /// <summary>
        /// Never updated in this stub, so it stays 0, unlike Unity, where it tracks the upload.
        /// </summary>
        public float progress { get; internal set; }

        public virtual void Dispose()
        {
        }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            payload = data;
            contentType = "application/octet-stream";
        }
    }

    public sealed class UploadHandlerFile : UploadHandler
    {
        public UploadHandlerFile(string filePath)
        {
            payload = File.Exists(filePath) ? File.ReadAllBytes(filePath) : new byte[0];
            contentType = "application/octet-stream";
        }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri)
        {
            return GetTexture(uri, false);
        }

        public static UnityWebRequest GetTexture(string uri, bool nonReadable)
        {
            return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerTexture(!nonReadable), null);
        }

        public static UnityWebRequest GetTexture(Uri uri)
        {
            return GetTexture(uri.OriginalString, false);
        }
    }

    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType)
        {
            return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerAudioClip(uri, audioType), null);
        }

        public static UnityWebRequest GetAudioClip(Uri uri, AudioType audioType)
        {
            return GetAudioClip(uri.OriginalString, audioType);
        }
    }

    public static class UnityWebRequestAssetBundle
    {
        public static UnityWebRequest GetAssetBundle(string uri)
        {
            return GetAssetBundle(uri, 0u);
        }

        public static UnityWebRequest GetAssetBundle(string uri, uint crc)
        {
            return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerAssetBundle(uri, crc), null);
        }

        public static UnityWebRequest GetAssetBundle(string uri, uint version, uint crc)
        {
            return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerAssetBundle(uri, version, crc), null);
        }

        public static UnityWebRequest GetAssetBundle(Uri uri, uint crc)
        {
            return GetAssetBundle(uri.OriginalString, crc);
        }
    }

    /// <summary>Reads the width and height from a PNG, JPEG, GIF or BMP header without decoding the pixels.</summary>
    internal static class ImageHeader
    {
        internal static bool TryReadSize(byte[] d, out int width, out int height)
        {
            width = height = 0;
            if (d == null || d.Length < 10) return false;
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == (byte)'P' && d[2] == (byte)'N' && d[3] == (byte)'G')
            {
                width = BigEndian(d, 16);
                height = BigEndian(d, 20);
                return width > 0 && height > 0;
            }
            if (d[0] == (byte)'G' && d[1] == (byte)'I' && d[2] == (byte)'F')
            {
                width = d[6] | (d[7] << 8);
                height = d[8] | (d[9] << 8);
                return width > 0 && height > 0;
            }
            if (d.Length >= 26 && d[0] == (byte)'B' && d[1] == (byte)'M')
            {
                width = BitConverter.ToInt32(d, 18);
                height = Math.Abs(BitConverter.ToInt32(d, 22));
                return width > 0 && height > 0;
            }
            if (d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length)
                {
                    if (d[i] != 0xFF)
                    {
                        i++;
                        continue;
                    }
                    byte marker = d[i + 1];
                    if (marker == 0xFF)
                    {
                        i++;
                        continue;
                    }
                    if (marker == 0xD8 || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7))
                    {
                        i += 2;
                        continue;
                    }
                    int len = (d[i + 2] << 8) | d[i + 3];
                    bool sof = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
                    if (sof)
                    {
                        height = (d[i + 5] << 8) | d[i + 6];
                        width = (d[i + 7] << 8) | d[i + 8];
                        return width > 0 && height > 0;
                    }
                    if (marker == 0xD9 || marker == 0xDA) break;
                    i += 2 + len;
                }
            }
            return false;
        }

        static int BigEndian(byte[] d, int at)
        {
            return (d[at] << 24) | (d[at + 1] << 16) | (d[at + 2] << 8) | d[at + 3];
        }
    }
}
