// Stand-in for the engine's UnityWebRequest (UnityEngine.Networking), over real HTTP with
// HttpClient. Timing, as over an instant network so runs repeat: SendWebRequest starts the
// transfer at once, but the request stays "in progress" (isDone false, result InProgress) until
// the start of the next frame, where the engine loop waits for every request sent before then to
// finish and marks them done in the order they were sent (the operation's isDone and completed
// event). Errors follow the engine: no connection gives ConnectionError (isNetworkError), an HTTP
// status of 400 or more gives ProtocolError (isHttpError) with error "HTTP/1.1 404 Not Found" and
// the body still downloaded. A URL without a scheme is taken as http://; file:// URLs read files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";

        readonly List<KeyValuePair<string, string>> requestHeaders = new List<KeyValuePair<string, string>>();
        Task<Response> transfer;
        UnityWebRequestAsyncOperation operation;
        bool sent, done;

        public UnityWebRequest() { method = kHttpVerbGET; }
        public UnityWebRequest(string url) : this() { this.url = url; }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url; this.method = method;
            this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler;
        }

        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }

        public bool isDone => done;
        public Result result { get; private set; } = Result.InProgress;
        /// <summary>The error text, or null when the request succeeded (or has not finished).</summary>
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;
        public float downloadProgress => done ? 1f : 0f;
        public float uploadProgress => done ? 1f : 0f;

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            var upload = new UploadHandlerRaw(formData?.data ?? new byte[0]);
            upload.contentType = "application/x-www-form-urlencoded";
            var request = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), upload);
            if (formData != null)
                foreach (var h in formData.headers) request.SetRequestHeader(h.Key, h.Value);
            return request;
        }

        public void SetRequestHeader(string name, string value)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("Cannot set a request header with a null or empty name");
            if (value == null) throw new ArgumentException("Cannot set a request header with a null value");
            if (sent) throw new InvalidOperationException("UnityWebRequest has already been sent; cannot modify headers");
            requestHeaders.RemoveAll(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase));
            requestHeaders.Add(new KeyValuePair<string, string>(name, value));
        }

        public string GetRequestHeader(string name)
        {
            foreach (var h in requestHeaders) if (string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase)) return h.Value;
            return null;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (sent) throw new InvalidOperationException("UnityWebRequest has already been sent; cannot begin sending the request again");
            sent = true;
            operation = new UnityWebRequestAsyncOperation { webRequest = this };
            string target = url, verb = string.IsNullOrEmpty(method) ? kHttpVerbGET : method;
            byte[] body = uploadHandler?.data;
            string contentType = uploadHandler?.contentType;
            var headers = new List<KeyValuePair<string, string>>(requestHeaders);
            transfer = Task.Run(() => Transfer.Run(target, verb, body, contentType, headers));
            Transfer.Pending(this);
            return operation;
        }

        /// <summary>Called by the loop at the start of the frame after the send: wait for the transfer and finish.</summary>
        internal void Complete()
        {
            Response r;
            try { r = transfer.GetAwaiter().GetResult(); }
            catch (Exception e) { r = Response.Failed("Cannot connect to destination host", e); }
            responseCode = r.code;
            if (r.connectionError != null) { result = Result.ConnectionError; error = r.connectionError; }
            else if (r.code >= 400) { result = Result.ProtocolError; error = "HTTP/1.1 " + r.code + " " + r.reason; }
            else { result = Result.Success; error = null; }
            if (downloadHandler != null && r.body != null) downloadHandler.Receive(r.body, r.encoding);
            done = true;
            operation.SetDone();
        }

        public void Abort() { }

        public void Dispose()
        {
            downloadHandler?.Dispose();
            uploadHandler?.Dispose();
        }

        internal sealed class Response
        {
            internal long code;
            internal string reason;
            internal byte[] body;
            internal Encoding encoding;
            internal string connectionError;

            internal static Response Failed(string text, Exception e) => new Response { connectionError = text };
        }

        /// <summary>The transfers in flight, and the HTTP work itself (off the main thread, no game context).</summary>
        static class Transfer
        {
            static readonly List<UnityWebRequest> pending = new List<UnityWebRequest>();
            static bool hooked;
            static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseCookies = false, AllowAutoRedirect = true })
            {
                Timeout = TimeSpan.FromSeconds(60)
            };

            internal static void Pending(UnityWebRequest request)
            {
                lock (pending)
                {
                    if (!hooked) { EngineHost.FrameStart += CompleteAll; hooked = true; }
                    pending.Add(request);
                }
            }

            static void CompleteAll()
            {
                UnityWebRequest[] batch;
                lock (pending) { batch = pending.ToArray(); pending.Clear(); }
                foreach (var request in batch)
                {
                    try { request.Complete(); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }

            internal static async Task<Response> Run(string url, string method, byte[] body, string contentType, List<KeyValuePair<string, string>> headers)
            {
                if (string.IsNullOrEmpty(url)) return Response.Failed("Malformed URL", null);
                if (url.IndexOf("://", StringComparison.Ordinal) < 0) url = "http://" + url;
                if (!Uri.TryCreate(url, UriKind.Absolute, out var uri)) return Response.Failed("Malformed URL", null);
                if (uri.IsFile) return ReadFile(uri);
                if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps) return Response.Failed("Unsupported Protocol", null);
                try
                {
                    using (var message = new HttpRequestMessage(new HttpMethod(method), uri))
                    {
                        if (body != null)
                        {
                            message.Content = new ByteArrayContent(body);
                            if (!string.IsNullOrEmpty(contentType)) message.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                        }
                        foreach (var h in headers)
                        {
                            if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase) || h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                            {
                                if (message.Content == null) message.Content = new ByteArrayContent(new byte[0]);
                                message.Content.Headers.Remove(h.Key);
                                message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                            }
                            else message.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                        using (var response = await client.SendAsync(message).ConfigureAwait(false))
                        {
                            var bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                            Encoding enc = null;
                            var charset = response.Content.Headers.ContentType?.CharSet;
                            if (!string.IsNullOrEmpty(charset))
                                try { enc = Encoding.GetEncoding(charset.Trim('"')); } catch (ArgumentException) { }
                            return new Response
                            {
                                code = (long)response.StatusCode,
                                reason = string.IsNullOrEmpty(response.ReasonPhrase) ? response.StatusCode.ToString() : response.ReasonPhrase,
                                body = bytes,
                                encoding = enc,
                            };
                        }
                    }
                }
                catch (TaskCanceledException e) { return Response.Failed("Request timeout", e); }
                catch (Exception e) { return Response.Failed(Describe(e), e); }
            }

            static Response ReadFile(Uri uri)
            {
                try { return new Response { code = 0, body = File.ReadAllBytes(uri.LocalPath) }; }
                catch (Exception e) { return Response.Failed("Cannot connect to destination host", e); }
            }

            static string Describe(Exception e)
            {
                for (var x = e; x != null; x = x.InnerException)
                {
                    if (x is WebException w)
                    {
                        switch (w.Status)
                        {
                            case WebExceptionStatus.NameResolutionFailure: return "Cannot resolve destination host";
                            case WebExceptionStatus.Timeout: return "Request timeout";
                            case WebExceptionStatus.TrustFailure:
                            case WebExceptionStatus.SecureChannelFailure: return "Unable to complete SSL connection";
                        }
                    }
                    if (x is System.Net.Sockets.SocketException s && s.SocketErrorCode == System.Net.Sockets.SocketError.HostNotFound)
                        return "Cannot resolve destination host";
                }
                return "Cannot connect to destination host";
            }
        }
    }
}
