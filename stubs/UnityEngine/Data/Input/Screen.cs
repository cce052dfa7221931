// Stand-in for the engine's Screen, Cursor, CursorMode and CursorLockMode (UnityEngine): a fixed
// pretend window (1920x1080 unless the host calls Screen.SetResolution) and the cursor state.
namespace UnityEngine
{
    public enum CursorMode { Auto = 0, ForceSoftware = 1 }
    public enum CursorLockMode { None = 0, Locked = 1, Confined = 2 }
    public enum FullScreenMode { ExclusiveFullScreen = 0, FullScreenWindow = 1, MaximizedWindow = 2, Windowed = 3 }

    public static class Screen
    {
        static int w = 1920, h = 1080;
        public static int width => w;
        public static int height => h;
        public static bool fullScreen { get; set; }
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.Windowed;
        public static float dpi => 96f;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            w = width; h = height; fullScreen = fullscreen;
        }
        public static void SetResolution(int width, int height, FullScreenMode mode)
        {
            w = width; h = height; fullScreenMode = mode; fullScreen = mode != FullScreenMode.Windowed;
        }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; } = CursorLockMode.None;

        /// <summary>Host-facing: the last cursor image set (null = the system cursor), its hotspot and mode.</summary>
        public static Texture2D CurrentTexture { get; private set; }
        public static Vector2 CurrentHotspot { get; private set; }
        public static CursorMode CurrentMode { get; private set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            CurrentTexture = texture;
            CurrentHotspot = hotspot;
            CurrentMode = cursorMode;
        }
    }
}
