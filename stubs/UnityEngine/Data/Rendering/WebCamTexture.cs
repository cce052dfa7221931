// Stand-in for the engine's WebCamTexture (UnityEngine): one pretend camera giving blank 640x480 frames while playing.
namespace UnityEngine
{
    public sealed class WebCamTexture : Texture
    {
        public bool isPlaying { get; private set; }
        // Before Play the engine reports a 16x16 placeholder.
        public override int width { get => isPlaying ? 640 : 16; set { } }
        public override int height { get => isPlaying ? 480 : 16; set { } }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public Color[] GetPixels()
        {
            var r = new Color[width * height];
            for (int i = 0; i < r.Length; i++) r[i] = Color.black;
            return r;
        }
    }
}
