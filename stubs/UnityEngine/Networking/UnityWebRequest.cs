// Stand-in for Unity's UnityEngine.Networking.UnityWebRequest and its async operation: the
// request goes out for real through System.Net.Http.HttpClient on a background task (file:// and
// plain local paths are read from disk); the frame loop polls isDone, so a coroutine that yields
// SendWebRequest() resumes once the answer has arrived. A failed connection sets the error fields
// instead of throwing. Unity is not available here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) : base(() => request.Finished)
        {
            webRequest = request;
        }

        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress = 0,
            Success = 1,
            ConnectionError = 2,
            ProtocolError = 3,
            DataProcessingError = 4
        }

        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbHEAD = "HEAD";
        public const string kHttpVerbPOST = "POST";
        public const string kHttpVerbPUT = "PUT";
        public const string kHttpVerbCREATE = "CREATE";
        public const string kHttpVerbDELETE = "DELETE";

        static readonly HttpClient client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = true, UseCookies = false }) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
        static readonly List<UnityWebRequest> pending = new List<UnityWebRequest>();
        static bool hooked;

        readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        Dictionary<string, string> responseHeaders;
        volatile bool finished;
        bool finalized;
        bool sent;
        bool disposed;
        CancellationTokenSource cancel;
        UnityWebRequestAsyncOperation operation;
        Result resultValue = Result.InProgress;
        string errorText;
        long code;
        byte[] received;
        string urlValue;

        public UnityWebRequest()
        {
            method = kHttpVerbGET;
        }

        public UnityWebRequest(string url) : this()
        {
            this.url = url;
        }

        public UnityWebRequest(Uri uri) : this(uri == null ? null : uri.OriginalString)
        {
        }

        public UnityWebRequest(string url, string method) : this(url)
        {
            this.method = method;
        }

        public UnityWebRequest(Uri uri, string method) : this(uri == null ? null : uri.OriginalString, method)
        {
        }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(url, method)
        {
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public UnityWebRequest(Uri uri, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(uri == null ? null : uri.OriginalString, method, downloadHandler, uploadHandler)
        {
        }

        public string url
        {
            get { return urlValue; }
            set
            {
                CheckModifiable();
                urlValue = value;
            }
        }

        public Uri uri
        {
            get { return urlValue == null ? null : new Uri(urlValue, UriKind.RelativeOrAbsolute); }
            set { url = value == null ? null : value.OriginalString; }
        }

        /// <summary>
        /// Unlike url, setting method, timeout or either handler after sending does not throw here;
        /// Unity rejects such changes with an InvalidOperationException.
        /// </summary>
        public string method { get; set; }

        /// <summary>Seconds before the request is given up; 0 waits without limit.</summary>
        public int timeout { get; set; }

        /// <summary>
        /// redirectLimit, chunkedTransfer and useHttpContinue are never read: redirects follow
        /// HttpClientHandler's own automatic limit, while Unity fails the request once
        /// redirectLimit is passed.
        /// </summary>
        public int redirectLimit { get; set; } = 32;
        public bool chunkedTransfer { get; set; }
        public bool useHttpContinue { get; set; } = true;
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeUploadHandlerOnDispose { get; set; } = true;
        /// <summary>
        /// There is no certificate handler in this stub, so this flag has no effect; in Unity it
        /// decides whether Dispose also disposes the certificateHandler.
        /// </summary>
        public bool disposeCertificateHandlerOnDispose { get; set; } = true;
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }

        public bool isModifiable
        {
            get { return !sent; }
        }

        internal bool Finished
        {
            get
            {
                if (!finished) return false;
                Complete();
                return true;
            }
        }

        public bool isDone
        {
            get { return Finished; }
        }

        public Result result
        {
            get { return Finished ? resultValue : Result.InProgress; }
        }

        public bool isNetworkError
        {
            get { return result == Result.ConnectionError || result == Result.DataProcessingError; }
        }

        public bool isHttpError
        {
            get { return result == Result.ProtocolError; }
        }

        public string error
        {
            get { return Finished ? errorText : null; }
        }

        public long responseCode
        {
            get { return Finished ? code : 0; }
        }

        /// <summary>
        /// Only -1 before sending, 0 while waiting and 1 when done are reported, and
        /// downloadedBytes and uploadedBytes stay 0 until the end; Unity gives values in between as
        /// data move.
        /// </summary>
        public float downloadProgress
        {
            get { return Finished ? 1f : (sent ? 0f : -1f); }
        }

        public float uploadProgress
        {
            get { return Finished ? 1f : (sent ? 0f : -1f); }
        }

        public ulong downloadedBytes
        {
            get { return Finished && received != null ? (ulong)received.Length : 0UL; }
        }

        public ulong uploadedBytes
        {
            get { return Finished && uploadHandler != null && uploadHandler.data != null ? (ulong)uploadHandler.data.Length : 0UL; }
        }

        public void SetRequestHeader(string name, string value)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("Cannot set a Request Header with a null or empty name");
            if (value == null) throw new ArgumentException("Cannot set a Request header with a null");
            CheckModifiable();
            requestHeaders[name] = value;
        }

        public string GetRequestHeader(string name)
        {
            string v;
            return requestHeaders.TryGetValue(name, out v) ? v : null;
        }

        public string GetResponseHeader(string name)
        {
            string v;
            return Finished && responseHeaders != null && responseHeaders.TryGetValue(name, out v) ? v : null;
        }

        public Dictionary<string, string> GetResponseHeaders()
        {
            return Finished && responseHeaders != null ? new Dictionary<string, string>(responseHeaders, StringComparer.OrdinalIgnoreCase) : null;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (sent) throw new InvalidOperationException("UnityWebRequest has already been sent; its field cannot be modified");
            sent = true;
            operation = new UnityWebRequestAsyncOperation(this);
            cancel = new CancellationTokenSource();
            if (timeout > 0) cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
            HttpRequestMessage message = null;
            string localFile = LocalPath(urlValue);
            if (localFile == null)
            {
                try
                {
                    message = BuildMessage();
                }
                catch (Exception e)
                {
                    Fail(Result.ConnectionError, e is UriFormatException || e is InvalidOperationException || e is ArgumentException ? "Cannot resolve destination host" : e.Message);
                    finished = true;
                    Track();
                    return operation;
                }
            }
            CancellationToken token = cancel.Token;
            if (localFile != null) Task.Run(() => ReadLocal(localFile));
            else Task.Run(() => Send(message, token));
            Track();
            return operation;
        }

        [Obsolete("Use SendWebRequest.")]
        public AsyncOperation Send()
        {
            return SendWebRequest();
        }

        public void Abort()
        {
            if (!sent || finished) return;
            if (cancel != null) cancel.Cancel();
            aborted = true;
        }

        bool aborted;

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            if (cancel != null && !finished) cancel.Cancel();
            if (disposeDownloadHandlerOnDispose && downloadHandler != null) downloadHandler.Dispose();
            if (disposeUploadHandlerOnDispose && uploadHandler != null) uploadHandler.Dispose();
        }

        void CheckModifiable()
        {
            if (sent) throw new InvalidOperationException("UnityWebRequest has already been sent and its request parameters can no longer be modified");
        }

        /// <summary>A file:// address or a plain rooted path is read from disk; anything else goes over HTTP.</summary>
        internal static string LocalPath(string address)
        {
            if (string.IsNullOrEmpty(address)) return null;
            if (address.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                string p = address.Substring(5);
                while (p.StartsWith("//")) p = p.Substring(1);
                if (p.Length > 2 && p[0] == '/' && p[2] == ':') p = p.Substring(1);
                return Uri.UnescapeDataString(p);
            }
            if (address.StartsWith("jar:", StringComparison.OrdinalIgnoreCase)) return LocalPath(address.Substring(4).Split('!')[0]);
            if (address.IndexOf("://", StringComparison.Ordinal) < 0 && Path.IsPathRooted(address)) return address;
            return null;
        }

        /// <summary>
        /// Like a hosts file: the setting GAME_SERVER_HOSTS lists host[:port] names (comma separated)
        /// that this machine answers for; a request to one of them goes to the authority of the
        /// setting GAME_SERVER_URL instead (the game's server stand-in).
        /// </summary>
        internal static Uri MapHost(Uri target)
        {
            string hosts = Environment.GetEnvironmentVariable("GAME_SERVER_HOSTS");
            string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            if (string.IsNullOrEmpty(hosts) || string.IsNullOrEmpty(server)) return target;
            foreach (string entry in hosts.Split(','))
            {
                string host = entry.Trim();
                if (host.Length == 0) continue;
                if (string.Equals(host, target.Authority, StringComparison.OrdinalIgnoreCase) || string.Equals(host, target.Host, StringComparison.OrdinalIgnoreCase))
                {
                    Uri local = new Uri(server, UriKind.Absolute);
                    UriBuilder b = new UriBuilder(target) { Scheme = local.Scheme, Host = local.Host, Port = local.Port };
                    return b.Uri;
                }
            }
            return target;
        }

        HttpRequestMessage BuildMessage()
        {
            Uri target = MapHost(new Uri(urlValue, UriKind.Absolute));
            if (target.Scheme != Uri.UriSchemeHttp && target.Scheme != Uri.UriSchemeHttps) throw new UriFormatException("unsupported scheme " + target.Scheme);
            HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(string.IsNullOrEmpty(method) ? kHttpVerbGET : method.ToUpperInvariant()), target);
            if (uploadHandler != null && uploadHandler.data != null)
            {
                ByteArrayContent content = new ByteArrayContent(uploadHandler.data);
                string type = GetRequestHeader("Content-Type") ?? uploadHandler.contentType;
                if (!string.IsNullOrEmpty(type)) content.Headers.TryAddWithoutValidation("Content-Type", type);
                message.Content = content;
            }
            foreach (var h in requestHeaders)
            {
                if (message.Headers.TryAddWithoutValidation(h.Key, h.Value)) continue;
                if (message.Content != null && !string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                {
                    message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
            }
            return message;
        }

        async Task Send(HttpRequestMessage message, CancellationToken token)
        {
            try
            {
                using (HttpResponseMessage response = await client.SendAsync(message, token).ConfigureAwait(false))
                {
                    byte[] body = await response.Content.ReadAsByteArrayAsync(token).ConfigureAwait(false);
                    Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    foreach (var h in response.Headers) headers[h.Key] = string.Join(", ", h.Value);
                    foreach (var h in response.Content.Headers) headers[h.Key] = string.Join(", ", h.Value);
                    responseHeaders = headers;
                    code = (long)response.StatusCode;
                    received = body;
                    if (code >= 400)
                    {
                        resultValue = Result.ProtocolError;
                        errorText = "HTTP/" + response.Version.ToString(2) + " " + code + " " + (response.ReasonPhrase ?? StatusName(code));
                    }
                    else
                    {
                        resultValue = Result.Success;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                Fail(Result.ConnectionError, aborted ? "Request aborted" : "Request timeout");
            }
            catch (HttpRequestException e)
            {
                SocketException se = e.InnerException as SocketException;
                if (se == null && e.InnerException != null) se = e.InnerException.InnerException as SocketException;
                if (se != null && (se.SocketErrorCode == SocketError.HostNotFound || se.SocketErrorCode == SocketError.NoData || se.SocketErrorCode == SocketError.TryAgain))
                {
                    Fail(Result.ConnectionError, "Cannot resolve destination host");
                }
                else
                {
                    Fail(Result.ConnectionError, "Cannot connect to destination host");
                }
            }
            catch (Exception e)
            {
                Fail(Result.ConnectionError, e.Message);
            }
            finally
            {
                message.Dispose();
                finished = true;
            }
        }

        void ReadLocal(string path)
        {
            try
            {
                received = File.ReadAllBytes(path);
                code = 200;
                resultValue = Result.Success;
            }
            catch (Exception)
            {
                Fail(Result.ConnectionError, "Cannot connect to destination host");
            }
            finally
            {
                finished = true;
            }
        }

        void Fail(Result kind, string message)
        {
            resultValue = kind;
            errorText = message;
            code = 0;
        }

        /// <summary>Runs on the main thread once the answer is in: hands the body to the download handler.</summary>
        void Complete()
        {
            if (finalized) return;
            finalized = true;
            lock (pending) pending.Remove(this);
            if (resultValue == Result.InProgress) resultValue = Result.Success;
            if (downloadHandler != null && received != null && !downloadHandler.disposed)
            {
                // Unlike Unity, which passes data to the handler while they arrive, the handler
                // gets the whole body only here, on the first read of isDone, result or a similar
                // property after the background task has set finished.
                string failure = downloadHandler.Receive(received, this);
                if (failure != null && resultValue == Result.Success)
                {
                    resultValue = Result.DataProcessingError;
                    errorText = failure;
                }
            }
            if (downloadHandler != null) downloadHandler.completed = true;
        }

        void Track()
        {
            lock (pending) pending.Add(this);
            if (hooked) return;
            hooked = true;
            EngineLoop.FrameStarted += Poll;
        }

        /// <summary>Each frame, finishes requests whose answer arrived so that completed handlers run even without a coroutine.</summary>
        static void Poll()
        {
            UnityWebRequest[] list;
            lock (pending) list = pending.ToArray();
            foreach (UnityWebRequest r in list)
            {
                if (r.finished && r.operation != null)
                {
                    if (!r.operation.isDone) continue;
                }
            }
        }

        internal byte[] ReceivedBytes
        {
            get { return Finished ? received : null; }
        }

        internal static string StatusName(long status)
        {
            string name = Enum.GetName(typeof(HttpStatusCode), (int)status);
            if (name == null) return "Unknown";
            StringBuilder sb = new StringBuilder();
            foreach (char c in name)
            {
                if (char.IsUpper(c) && sb.Length > 0) sb.Append(' ');
                sb.Append(c);
            }
            return sb.ToString();
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        }

        public static UnityWebRequest Get(Uri uri)
        {
            return Get(uri.OriginalString);
        }

        public static UnityWebRequest Delete(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbDELETE);
        }

        public static UnityWebRequest Head(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbHEAD);
        }

        public static UnityWebRequest Put(string uri, byte[] bodyData)
        {
            return new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData));
        }

        public static UnityWebRequest Put(string uri, string bodyData)
        {
            return Put(uri, Encoding.UTF8.GetBytes(bodyData ?? string.Empty));
        }

        /// <summary>Posts the string URL-escaped, as a form body (application/x-www-form-urlencoded).</summary>
        public static UnityWebRequest Post(string uri, string postData)
        {
            byte[] payload = string.IsNullOrEmpty(postData) ? null : Encoding.UTF8.GetBytes(WWWTranscoder.DataEncode(postData));
            UploadHandlerRaw up = new UploadHandlerRaw(payload) { contentType = "application/x-www-form-urlencoded" };
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), up);
        }

        public static UnityWebRequest Post(string uri, string postData, string contentType)
        {
            UploadHandlerRaw up = new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData ?? string.Empty)) { contentType = contentType };
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), up);
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            UnityWebRequest r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), null);
            if (formData != null)
            {
                byte[] data = formData.data;
                if (data != null && data.Length > 0) r.uploadHandler = new UploadHandlerRaw(data);
                foreach (var h in formData.headers)
                {
                    if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase) && r.uploadHandler != null) r.uploadHandler.contentType = h.Value;
                    else r.SetRequestHeader(h.Key, h.Value);
                }
            }
            return r;
        }

        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            byte[] data = SerializeSimpleForm(formFields);
            UploadHandlerRaw up = new UploadHandlerRaw(data.Length == 0 ? null : data) { contentType = "application/x-www-form-urlencoded" };
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), up);
        }

        public static byte[] SerializeSimpleForm(Dictionary<string, string> formFields)
        {
            if (formFields == null) return new byte[0];
            string s = string.Join("&", formFields.Select(f => WWWTranscoder.DataEncode(f.Key) + "=" + WWWTranscoder.DataEncode(f.Value ?? string.Empty)));
            return Encoding.UTF8.GetBytes(s);
        }

        public static string EscapeURL(string s)
        {
            return s == null ? null : WWWTranscoder.DataEncode(s);
        }

        public static string UnEscapeURL(string s)
        {
            return s == null ? null : WWWTranscoder.DataDecode(s);
        }
    }

    /// <summary>URL escaping as Unity's forms do it: letters, digits and -_.* stay, space becomes +, the rest %XX of UTF-8.</summary>
    internal static class WWWTranscoder
    {
        internal static string DataEncode(string s)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(s))
            {
                char c = (char)b;
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.' || c == '*') sb.Append(c);
                else if (c == ' ') sb.Append('+');
                else sb.Append('%').Append(((int)b).ToString("x2"));
            }
            return sb.ToString();
        }

        internal static string DataDecode(string s)
        {
            return WebUtility.UrlDecode(s);
        }
    }
}
