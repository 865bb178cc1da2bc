// Stand-in for Unity's legacy WWW and WWWForm: WWW runs a real request through the UnityWebRequest
// stand-in (HttpClient on a background task) and is a yield instruction that waits until the
// answer has arrived; WWWForm builds url-encoded or multipart bodies. Unity is not available here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    /// <summary>
    /// LoadFromCacheOrDownload ignores version and crc and simply downloads again, while Unity
    /// keeps a versioned cache of asset bundles.
    /// </summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly UnityWebRequest request;
        Texture2D textureValue;
        AssetBundle bundleValue;

        public WWW(string url)
        {
            request = new UnityWebRequest(url, UnityWebRequest.kHttpVerbGET, new DownloadHandlerBuffer(), null);
            request.SendWebRequest();
        }

        public WWW(string url, WWWForm form)
        {
            request = UnityWebRequest.Post(url, form);
            request.chunkedTransfer = false;
            request.SendWebRequest();
        }

        public WWW(string url, byte[] postData)
        {
            request = new UnityWebRequest(url, postData == null ? UnityWebRequest.kHttpVerbGET : UnityWebRequest.kHttpVerbPOST, new DownloadHandlerBuffer(), postData == null ? null : new UploadHandlerRaw(postData) { contentType = "application/x-www-form-urlencoded" });
            request.SendWebRequest();
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            request = new UnityWebRequest(url, postData == null ? UnityWebRequest.kHttpVerbGET : UnityWebRequest.kHttpVerbPOST, new DownloadHandlerBuffer(), postData == null ? null : new UploadHandlerRaw(postData) { contentType = "application/x-www-form-urlencoded" });
            if (headers != null)
            {
                foreach (var h in headers)
                {
                    if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase) && request.uploadHandler != null) request.uploadHandler.contentType = h.Value;
                    else request.SetRequestHeader(h.Key, h.Value);
                }
            }
            request.SendWebRequest();
        }

        public WWW(string url, byte[] postData, Hashtable headers)
            : this(url, postData, ToDictionary(headers))
        {
        }

        static Dictionary<string, string> ToDictionary(Hashtable table)
        {
            if (table == null) return null;
            Dictionary<string, string> d = new Dictionary<string, string>();
            foreach (DictionaryEntry e in table) d[e.Key.ToString()] = e.Value == null ? string.Empty : e.Value.ToString();
            return d;
        }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url);
        }

        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc)
        {
            return new WWW(url);
        }

        public string url
        {
            get { return request.url; }
        }

        public bool isDone
        {
            get { return request.isDone; }
        }

        public override bool keepWaiting
        {
            get { return !request.isDone; }
        }

        /// <summary>
        /// Progress is only 0 until the request is done and 1 after it, whereas Unity reports
        /// fractional progress during the transfer; uploadProgress below does the same.
        /// </summary>
        public float progress
        {
            get { return request.isDone ? 1f : 0f; }
        }

        public float uploadProgress
        {
            get { return request.isDone ? 1f : 0f; }
        }

        public int bytesDownloaded
        {
            get { return (int)request.downloadedBytes; }
        }

        /// <summary>Null when the request succeeded; "404 Not Found" style for HTTP errors; the connection error otherwise.</summary>
        public string error
        {
            get
            {
                if (!request.isDone) return null;
                if (request.isNetworkError) return request.error;
                if (request.responseCode >= 400) return request.responseCode + " " + UnityWebRequest.StatusName(request.responseCode);
                return null;
            }
        }

        public Dictionary<string, string> responseHeaders
        {
            get
            {
                if (!request.isDone) return new Dictionary<string, string>();
                Dictionary<string, string> h = request.GetResponseHeaders() ?? new Dictionary<string, string>();
                if (request.responseCode > 0) h["STATUS"] = "HTTP/1.1 " + request.responseCode + " " + UnityWebRequest.StatusName(request.responseCode);
                return h;
            }
        }

        /// <summary>Unity blocks until a local file has been read; a network answer must be waited for first.</summary>
        bool WaitUntilDoneIfPossible()
        {
            if (request.isDone) return true;
            if (UnityWebRequest.LocalPath(request.url) != null)
            {
                while (!request.isDone) System.Threading.Thread.Sleep(1);
                return true;
            }
            Debug.LogError("You are trying to load data from a www stream which has not completed the download yet.\nYou need to yield the download or wait until isDone returns true.");
            return false;
        }

        public byte[] bytes
        {
            get
            {
                if (!WaitUntilDoneIfPossible()) return new byte[0];
                if (request.isNetworkError) return new byte[0];
                return request.downloadHandler.data ?? new byte[0];
            }
        }

        public int size
        {
            get { return bytes.Length; }
        }

        public string text
        {
            get
            {
                if (!WaitUntilDoneIfPossible()) return string.Empty;
                if (request.isNetworkError) return string.Empty;
                return request.downloadHandler.text ?? string.Empty;
            }
        }

        public Texture2D texture
        {
            get { return CreateTexture(true); }
        }

        public Texture2D textureNonReadable
        {
            get { return CreateTexture(false); }
        }

        /// <summary>
        /// The texture here is a blank one sized from the image header (8x8 when the header cannot
        /// be read), and the readable flag is ignored, unlike Unity, which decodes the downloaded
        /// pixels into the texture.
        /// </summary>
        Texture2D CreateTexture(bool readable)
        {
            if (textureValue != null) return textureValue;
            byte[] data = bytes;
            int w, h;
            if (!ImageHeader.TryReadSize(data, out w, out h))
            {
                w = 8;
                h = 8;
            }
            textureValue = new Texture2D(w, h);
            return textureValue;
        }

        /// <summary>
        /// Only the texture's size is changed here; unlike Unity, no pixel data is loaded into it.
        /// </summary>
        public void LoadImageIntoTexture(Texture2D texture)
        {
            if (texture == null) throw new ArgumentNullException("texture");
            int w, h;
            if (ImageHeader.TryReadSize(bytes, out w, out h)) texture.Resize(w, h);
            else texture.Resize(8, 8);
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (bundleValue != null) return bundleValue;
                if (!WaitUntilDoneIfPossible() || request.isNetworkError || request.isHttpError) return null;
                byte[] data = request.downloadHandler.data;
                if (data == null || data.Length == 0) return null;
                bundleValue = AssetBundle.LoadFromMemory(data);
                if (bundleValue != null) bundleValue.name = BundleName(request.url);
                return bundleValue;
            }
        }

        static string BundleName(string address)
        {
            string p = address ?? string.Empty;
            int q = p.IndexOfAny(new[] { '?', '#' });
            if (q >= 0) p = p.Substring(0, q);
            return Path.GetFileName(p.Replace('\\', '/'));
        }

        public AudioClip GetAudioClip()
        {
            return GetAudioClip(true, false, AudioType.UNKNOWN);
        }

        public AudioClip GetAudioClip(bool threeD)
        {
            return GetAudioClip(threeD, false, AudioType.UNKNOWN);
        }

        public AudioClip GetAudioClip(bool threeD, bool stream)
        {
            return GetAudioClip(threeD, stream, AudioType.UNKNOWN);
        }

        /// <summary>
        /// The clip is always a one-second mono 44100 Hz clip named from the URL, with threeD and
        /// audioType ignored; no downloaded audio is decoded into it as Unity would do.
        /// </summary>
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
        {
            if (!WaitUntilDoneIfPossible() || request.isNetworkError) return null;
            return AudioClip.Create(Path.GetFileNameWithoutExtension(BundleName(request.url)), 44100, 1, 44100, stream);
        }

        public AudioClip audioClip
        {
            get { return GetAudioClip(); }
        }

        public void Dispose()
        {
            request.Dispose();
        }

        public static string EscapeURL(string s)
        {
            return UnityWebRequest.EscapeURL(s);
        }

        /// <summary>
        /// The given encoding is ignored here, while Unity escapes the string using that encoding.
        /// </summary>
        public static string EscapeURL(string s, Encoding e)
        {
            return UnityWebRequest.EscapeURL(s);
        }

        public static string UnEscapeURL(string s)
        {
            return UnityWebRequest.UnEscapeURL(s);
        }
    }

    public class WWWForm
    {
        readonly List<string> names = new List<string>();
        readonly List<byte[]> values = new List<byte[]>();
        readonly List<string> fileNames = new List<string>();
        readonly List<string> types = new List<string>();
        readonly string boundary = "----UnityFormBoundary" + Guid.NewGuid().ToString("N").Substring(0, 16);
        bool containsFiles;

        public void AddField(string fieldName, string value)
        {
            AddField(fieldName, value, Encoding.UTF8);
        }

        public void AddField(string fieldName, string value, Encoding e)
        {
            names.Add(fieldName);
            values.Add(e.GetBytes(value ?? string.Empty));
            fileNames.Add(null);
            types.Add("text/plain; charset=\"" + e.WebName + "\"");
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }

        public void AddBinaryData(string fieldName, byte[] contents)
        {
            AddBinaryData(fieldName, contents, null, null);
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
            AddBinaryData(fieldName, contents, fileName, null);
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            containsFiles = true;
            names.Add(fieldName);
            values.Add(contents ?? new byte[0]);
            fileNames.Add(fileName ?? fieldName + ".dat");
            types.Add(mimeType ?? "application/octet-stream");
        }

        public Dictionary<string, string> headers
        {
            get
            {
                Dictionary<string, string> h = new Dictionary<string, string>();
                h["Content-Type"] = containsFiles ? "multipart/form-data; boundary=\"" + boundary + "\"" : "application/x-www-form-urlencoded";
                return h;
            }
        }

        public byte[] data
        {
            get
            {
                MemoryStream ms = new MemoryStream();
                if (!containsFiles)
                {
                    for (int i = 0; i < names.Count; i++)
                    {
                        if (i > 0) ms.WriteByte((byte)'&');
                        Write(ms, WWWTranscoder.DataEncode(names[i]) + "=" + WWWTranscoder.DataEncode(Encoding.UTF8.GetString(values[i])));
                    }
                    return ms.ToArray();
                }
                for (int i = 0; i < names.Count; i++)
                {
                    Write(ms, "--" + boundary + "\r\n");
                    if (fileNames[i] == null)
                    {
                        Write(ms, "Content-Type: " + types[i] + "\r\n");
                        Write(ms, "Content-disposition: form-data; name=\"" + names[i] + "\"\r\n\r\n");
                    }
                    else
                    {
                        Write(ms, "Content-Type: " + types[i] + "\r\n");
                        Write(ms, "Content-disposition: file; name=\"" + names[i] + "\"; filename=\"" + fileNames[i] + "\"\r\n\r\n");
                    }
                    ms.Write(values[i], 0, values[i].Length);
                    Write(ms, "\r\n");
                }
                Write(ms, "--" + boundary + "--\r\n");
                return ms.ToArray();
            }
        }

        static void Write(Stream s, string text)
        {
            byte[] b = Encoding.UTF8.GetBytes(text);
            s.Write(b, 0, b.Length);
        }
    }
}
