// Stand-in for the engine's WebCamTexture and WebCamDevice (UnityEngine): one pretend camera device
// that gives blank frames of the requested size (640x480 by default) while playing.
using System;

namespace UnityEngine
{
    public struct WebCamDevice
    {
        internal string deviceName;
        internal bool front;
        public string name => deviceName;
        public bool isFrontFacing => front;
    }

    public sealed class WebCamTexture : Texture
    {
        /// <summary>Host-facing: the devices the stand-in reports (one blank camera by default; empty = no camera).</summary>
        public static WebCamDevice[] Devices = { new WebCamDevice { deviceName = "Stand-in Camera", front = true } };

        int w, h;
        bool playing;
        int lastFrame = -1;

        public WebCamTexture() : this("", 640, 480, 30) { }
        public WebCamTexture(string deviceName) : this(deviceName, 640, 480, 30) { }
        public WebCamTexture(int requestedWidth, int requestedHeight) : this("", requestedWidth, requestedHeight, 30) { }
        public WebCamTexture(int requestedWidth, int requestedHeight, int requestedFPS) : this("", requestedWidth, requestedHeight, requestedFPS) { }
        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight) : this(deviceName, requestedWidth, requestedHeight, 30) { }
        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            this.deviceName = string.IsNullOrEmpty(deviceName) && Devices.Length > 0 ? Devices[0].name : deviceName;
            this.requestedWidth = requestedWidth;
            this.requestedHeight = requestedHeight;
            this.requestedFPS = requestedFPS;
        }

        public static WebCamDevice[] devices => (WebCamDevice[])Devices.Clone();

        public string deviceName { get; set; }
        public int requestedWidth { get; set; }
        public int requestedHeight { get; set; }
        public float requestedFPS { get; set; }
        public bool isPlaying => playing;
        public int videoRotationAngle => 0;
        public bool videoVerticallyMirrored => false;

        // Before Play the engine reports a 16x16 placeholder.
        public override int width { get => playing ? w : 16; set { } }
        public override int height { get => playing ? h : 16; set { } }

        /// <summary>True once per frame while playing (every frame brings a new blank image).</summary>
        public bool didUpdateThisFrame => playing;

        public void Play()
        {
            if (Array.FindIndex(Devices, d => d.name == deviceName) < 0)
            {
                Debug.LogError("Couldn't find a webcam device" + (string.IsNullOrEmpty(deviceName) ? "" : " named " + deviceName));
                return;
            }
            w = requestedWidth > 0 ? requestedWidth : 640;
            h = requestedHeight > 0 ? requestedHeight : 480;
            playing = true;
        }

        public void Pause() { playing = false; }
        public void Stop() { playing = false; }

        public Color[] GetPixels()
        {
            var r = new Color[width * height];
            for (int i = 0; i < r.Length; i++) r[i] = Color.black;
            return r;
        }

        public Color32[] GetPixels32() => GetPixels32(null);
        public Color32[] GetPixels32(Color32[] colors)
        {
            int n = width * height;
            if (colors == null || colors.Length != n) colors = new Color32[n];
            for (int i = 0; i < n; i++) colors[i] = new Color32(0, 0, 0, 255);
            return colors;
        }

        public Color GetPixel(int x, int y) => Color.black;
    }
}
