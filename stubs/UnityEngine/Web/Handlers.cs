// Stand-in for the engine's upload and download handlers (UnityEngine.Networking): UploadHandler,
// UploadHandlerRaw, DownloadHandler, DownloadHandlerBuffer, DownloadHandlerTexture. A download
// handler gets the response body when its request completes (at the start of the next frame).
// DownloadHandlerTexture makes a Texture2D from the downloaded image (its size is the image's);
// its text and data are the raw bytes, as the engine gives them.
using System;
using System.Text;

namespace UnityEngine.Networking
{
    public abstract class UploadHandler : IDisposable
    {
        internal byte[] payload;
        public byte[] data => payload;
        public string contentType { get; set; }
        public virtual void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { payload = data; }
    }

    public class DownloadHandler : IDisposable
    {
        byte[] received;
        Encoding encoding;
        bool done;

        public bool isDone => done;
        public byte[] data => received;
        public string text => received == null ? "" : (encoding ?? Encoding.UTF8).GetString(received);

        internal virtual void Receive(byte[] body, Encoding textEncoding)
        {
            received = body;
            encoding = textEncoding;
            done = true;
        }

        public virtual void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        Texture2D made;
        bool tried;

        public DownloadHandlerTexture() { }
        public DownloadHandlerTexture(bool readable) { }

        /// <summary>The downloaded image as a texture; null when nothing was downloaded or it is not an image.</summary>
        public Texture2D texture
        {
            get
            {
                if (tried) return made;
                var bytes = data;
                if (!isDone || bytes == null || bytes.Length == 0) return null;
                tried = true;
                var tex = new Texture2D(2, 2);
                made = tex.LoadImage(bytes) ? tex : null;
                return made;
            }
        }

        public static Texture2D GetContent(UnityWebRequest www)
        {
            if (www == null) throw new ArgumentNullException(nameof(www));
            if (!(www.downloadHandler is DownloadHandlerTexture handler)) throw new InvalidOperationException("The request's download handler is not a DownloadHandlerTexture");
            return handler.texture;
        }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerTexture(), null);
        public static UnityWebRequest GetTexture(string uri, bool nonReadable) => new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerTexture(!nonReadable), null);
    }
}
