// Stand-in for the engine's Cursor and CursorMode (UnityEngine): the cursor image last set.
namespace UnityEngine
{
    public enum CursorMode { Auto = 0, ForceSoftware = 1 }

    public static class Cursor
    {
        /// <summary>Host-facing: the last cursor image set (null = the system cursor).</summary>
        public static Texture2D CurrentTexture { get; private set; }
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => CurrentTexture = texture;
    }
}
