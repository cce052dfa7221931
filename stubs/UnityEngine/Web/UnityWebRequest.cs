// Stand-in for the engine's UnityWebRequest (UnityEngine.Networking), over real HTTP with HttpClient.
// As over an instant network, so runs repeat: SendWebRequest starts the transfer at once, but the
// request stays in progress until the start of the next frame, where the loop waits for every request
// sent before then and marks them done in the order they were sent. No connection gives
// ConnectionError; a status of 400 or more gives ProtocolError ("HTTP/1.1 404 Not Found", body kept).
using System;
using System.Collections.Generic;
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
        public enum Result { InProgress, Success, ConnectionError, ProtocolError }

        static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseCookies = false }) { Timeout = TimeSpan.FromSeconds(60) };
        static readonly List<UnityWebRequest> pending = new List<UnityWebRequest>();
        static bool hooked;
        readonly HttpRequestMessage message;
        Task<HttpResponseMessage> transfer;
        UnityWebRequestAsyncOperation operation;

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            if (url.IndexOf("://", StringComparison.Ordinal) < 0) url = "http://" + url;
            message = new HttpRequestMessage(new HttpMethod(method), url);
            if (uploadHandler != null)
            {
                message.Content = new ByteArrayContent(uploadHandler.data);
                message.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType);
            }
            this.downloadHandler = downloadHandler;
        }

        public DownloadHandler downloadHandler { get; set; }
        public bool isDone { get; private set; }
        public Result result { get; private set; }
        /// <summary>The error text, or null when the request succeeded (or has not finished).</summary>
        public string error { get; private set; }
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET", new DownloadHandlerBuffer(), null);
        public static UnityWebRequest Post(string uri, WWWForm formData) =>
            new UnityWebRequest(uri, "POST", new DownloadHandlerBuffer(), new UploadHandler { data = formData.data, contentType = "application/x-www-form-urlencoded" });

        public void SetRequestHeader(string name, string value)
        {
            if (name.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
            {
                message.Content ??= new ByteArrayContent(new byte[0]);
                message.Content.Headers.Remove(name);
                message.Content.Headers.TryAddWithoutValidation(name, value);
            }
            else { message.Headers.Remove(name); message.Headers.TryAddWithoutValidation(name, value); }
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            operation = new UnityWebRequestAsyncOperation { webRequest = this };
            transfer = Task.Run(() => client.SendAsync(message));
            lock (pending)
            {
                if (!hooked) { EngineHost.FrameStart += CompleteAll; hooked = true; }
                pending.Add(this);
            }
            return operation;
        }

        static void CompleteAll()
        {
            UnityWebRequest[] batch;
            lock (pending) { batch = pending.ToArray(); pending.Clear(); }
            foreach (var request in batch)
                try { request.Complete(); } catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>At the start of the frame after the send: waits for the transfer and finishes.</summary>
        void Complete()
        {
            try
            {
                var r = transfer.GetAwaiter().GetResult();
                int code = (int)r.StatusCode;
                result = code >= 400 ? Result.ProtocolError : Result.Success;
                error = code >= 400 ? "HTTP/1.1 " + code + " " + r.ReasonPhrase : null;
                if (downloadHandler != null)
                {
                    var charset = r.Content.Headers.ContentType?.CharSet;
                    downloadHandler.encoding = string.IsNullOrEmpty(charset) ? null : Encoding.GetEncoding(charset.Trim('"'));
                    downloadHandler.data = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    downloadHandler.isDone = true;
                }
            }
            catch (Exception) { result = Result.ConnectionError; error = "Cannot connect to destination host"; }
            isDone = true;
            operation.SetDone();
        }

        public void Dispose() => message.Dispose();
    }
}
