// Stand-in for the engine's upload and download handlers (UnityEngine.Networking). A download handler
// gets the response body when its request completes; DownloadHandlerTexture makes a Texture2D of the
// image's size from it.
using System.Text;

namespace UnityEngine.Networking
{
    public class UploadHandler
    {
        internal byte[] data;
        internal string contentType;
    }

    public class DownloadHandler
    {
        internal Encoding encoding;
        public bool isDone { get; internal set; }
        public byte[] data { get; internal set; }
        public string text => data == null ? "" : (encoding ?? Encoding.UTF8).GetString(data);
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        Texture2D made;
        /// <summary>The downloaded image as a texture; null when nothing was downloaded or it is not an image.</summary>
        public Texture2D texture
        {
            get
            {
                if (made != null || !isDone || data == null || data.Length == 0) return made;
                var tex = new Texture2D(2, 2);
                return made = tex.LoadImage(data) ? tex : null;
            }
        }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri, "GET", new DownloadHandlerTexture(), null);
    }
}
