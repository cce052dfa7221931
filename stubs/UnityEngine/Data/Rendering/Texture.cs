// Stand-in for the engine's Texture and Texture2D (UnityEngine): size and RGBA32 pixels in memory;
// LoadImage takes width and height from the PNG header (pixels left white, nothing is decoded).
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        int w, h;
        byte[] data;
        public Texture2D(int width, int height) { if (width <= 0 || height <= 0) throw new ArgumentException("Texture2D: width and height must be greater than 0"); Init(width, height, 0); }
        void Init(int width, int height, byte fill) { w = width; h = height; data = new byte[w * h * 4]; if (fill != 0) for (int i = 0; i < data.Length; i++) data[i] = fill; }
        public override int width { get => w; set => throw new NotSupportedException(); }
        public override int height { get => h; set => throw new NotSupportedException(); }
        public void SetPixels(Color[] colors)
        {
            if (colors.Length < w * h) throw new ArgumentException("Texture2D.SetPixels: array size must be at least width*height");
            for (int i = 0; i < w * h; i++)
            {
                var c = colors[i];
                data[i * 4] = B(c.r); data[i * 4 + 1] = B(c.g); data[i * 4 + 2] = B(c.b); data[i * 4 + 3] = B(c.a);
            }
        }
        static byte B(float f) => (byte)Math.Round(Mathf.Clamp01(f) * 255f);
        public void Apply() { }
        public byte[] GetRawTextureData() => (byte[])data.Clone();
        public void LoadRawTextureData(byte[] raw)
        {
            if (raw.Length < data.Length) throw new UnityException("LoadRawTextureData: not enough data provided (will result in overread).");
            Array.Copy(raw, data, data.Length);
        }
        /// <summary>A PNG: the texture takes its size (white pixels). Bad data: false, and the texture becomes 8x8, as in the engine.</summary>
        public bool LoadImage(byte[] d)
        {
            bool png = d != null && d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G' && d[12] == 'I' && d[13] == 'H' && d[14] == 'D' && d[15] == 'R';
            int iw = png ? BE32(d, 16) : 0, ih = png ? BE32(d, 20) : 0;
            if (iw > 0 && ih > 0) { Init(iw, ih, 255); return true; }
            Init(8, 8, 0);
            return false;
        }
        static int BE32(byte[] d, int o) => (d[o] << 24) | (d[o + 1] << 16) | (d[o + 2] << 8) | d[o + 3];
    }
}
