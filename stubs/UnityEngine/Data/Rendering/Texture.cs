// Stand-in for the engine's Texture, Texture2D, TextureFormat and ImageConversion (UnityEngine):
// textures keep their size and RGBA pixels in memory. LoadImage takes width and height from the
// PNG (or JPEG) header; EncodeToPNG writes a real, uncompressed-deflate PNG of the pixels.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9,
        DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14, RHalf = 15, RGHalf = 16, RGBAHalf = 17,
        RFloat = 18, RGFloat = 19, RGBAFloat = 20, R8 = 63, RG16 = 62
    }

    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
        public int anisoLevel { get; set; } = 1;
    }

    public class Texture2D : Texture
    {
        int w, h;
        Color32[] pixels;
        TextureFormat fmt;
        bool mipChain;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            if (width <= 0 || height <= 0) throw new ArgumentException("Texture2D: width and height must be greater than 0");
            w = width; h = height; fmt = textureFormat; this.mipChain = mipChain;
            // A new texture's pixels are undefined in the engine; this stand-in starts them blank (clear).
            pixels = new Color32[w * h];
        }

        public override int width { get => w; set => throw new NotSupportedException("Texture2D width is read-only; use Reinitialize."); }
        public override int height { get => h; set => throw new NotSupportedException("Texture2D height is read-only; use Reinitialize."); }
        public TextureFormat format => fmt;
        public int mipmapCount => 1;
        public bool isReadable => true;

        public bool Reinitialize(int width, int height) => Reinitialize(width, height, fmt, mipChain);
        public bool Reinitialize(int width, int height, TextureFormat format, bool hasMipMap)
        {
            w = width; h = height; fmt = format; mipChain = hasMipMap;
            pixels = new Color32[w * h];
            return true;
        }
        public bool Resize(int width, int height) => Reinitialize(width, height);
        public bool Resize(int width, int height, TextureFormat format, bool hasMipMap) => Reinitialize(width, height, format, hasMipMap);

        public Color GetPixel(int x, int y)
        {
            x = Mathf.Clamp(x, 0, w - 1); y = Mathf.Clamp(y, 0, h - 1);
            return pixels[y * w + x];
        }
        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= w || y >= h) return;
            pixels[y * w + x] = color;
        }

        public Color[] GetPixels()
        {
            var r = new Color[pixels.Length];
            for (int i = 0; i < r.Length; i++) r[i] = pixels[i];
            return r;
        }
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            CheckBlock(x, y, blockWidth, blockHeight);
            var r = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) r[j * blockWidth + i] = pixels[(y + j) * w + x + i];
            return r;
        }
        public void SetPixels(Color[] colors)
        {
            if (colors == null) throw new ArgumentNullException(nameof(colors));
            if (colors.Length < w * h) throw new ArgumentException("Texture2D.SetPixels: array size must be at least width*height");
            for (int i = 0; i < pixels.Length; i++) pixels[i] = colors[i];
        }
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            CheckBlock(x, y, blockWidth, blockHeight);
            if (colors == null) throw new ArgumentNullException(nameof(colors));
            if (colors.Length < blockWidth * blockHeight) throw new ArgumentException("Texture2D.SetPixels: array size must be at least blockWidth*blockHeight");
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) pixels[(y + j) * w + x + i] = colors[j * blockWidth + i];
        }
        public Color32[] GetPixels32() => (Color32[])pixels.Clone();
        public void SetPixels32(Color32[] colors)
        {
            if (colors == null) throw new ArgumentNullException(nameof(colors));
            if (colors.Length < w * h) throw new ArgumentException("Texture2D.SetPixels32: array size must be at least width*height");
            Array.Copy(colors, pixels, pixels.Length);
        }

        void CheckBlock(int x, int y, int bw, int bh)
        {
            if (x < 0 || y < 0 || bw < 0 || bh < 0 || x + bw > w || y + bh > h)
                throw new ArgumentException("Texture2D: block (" + x + ", " + y + ", " + bw + ", " + bh + ") is outside the texture");
        }

        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

        static int BytesPerPixel(TextureFormat f)
        {
            switch (f)
            {
                case TextureFormat.Alpha8: case TextureFormat.R8: return 1;
                case TextureFormat.RGB24: return 3;
                case TextureFormat.ARGB4444: case TextureFormat.RGBA4444: case TextureFormat.RGB565: case TextureFormat.R16: case TextureFormat.RG16: case TextureFormat.RHalf: return 2;
                case TextureFormat.RGHalf: case TextureFormat.RFloat: return 4;
                case TextureFormat.RGBAHalf: case TextureFormat.RGFloat: return 8;
                case TextureFormat.RGBAFloat: return 16;
                default: return 4;
            }
        }

        /// <summary>The pixel bytes in the texture's format (RGBA32, ARGB32, BGRA32, RGB24, Alpha8/R8 laid out; others zero-filled). No mip levels.</summary>
        public byte[] GetRawTextureData()
        {
            int bpp = BytesPerPixel(fmt);
            var data = new byte[w * h * bpp];
            for (int i = 0; i < pixels.Length; i++)
            {
                var c = pixels[i]; int o = i * bpp;
                switch (fmt)
                {
                    case TextureFormat.RGBA32: data[o] = c.r; data[o + 1] = c.g; data[o + 2] = c.b; data[o + 3] = c.a; break;
                    case TextureFormat.ARGB32: data[o] = c.a; data[o + 1] = c.r; data[o + 2] = c.g; data[o + 3] = c.b; break;
                    case TextureFormat.BGRA32: data[o] = c.b; data[o + 1] = c.g; data[o + 2] = c.r; data[o + 3] = c.a; break;
                    case TextureFormat.RGB24: data[o] = c.r; data[o + 1] = c.g; data[o + 2] = c.b; break;
                    case TextureFormat.Alpha8: data[o] = c.a; break;
                    case TextureFormat.R8: data[o] = c.r; break;
                }
            }
            return data;
        }

        public void LoadRawTextureData(byte[] data)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            int bpp = BytesPerPixel(fmt);
            if (data.Length < w * h * bpp) throw new UnityException("LoadRawTextureData: not enough data provided (will result in overread).");
            for (int i = 0; i < pixels.Length; i++)
            {
                int o = i * bpp;
                switch (fmt)
                {
                    case TextureFormat.RGBA32: pixels[i] = new Color32(data[o], data[o + 1], data[o + 2], data[o + 3]); break;
                    case TextureFormat.ARGB32: pixels[i] = new Color32(data[o + 1], data[o + 2], data[o + 3], data[o]); break;
                    case TextureFormat.BGRA32: pixels[i] = new Color32(data[o + 2], data[o + 1], data[o], data[o + 3]); break;
                    case TextureFormat.RGB24: pixels[i] = new Color32(data[o], data[o + 1], data[o + 2], 255); break;
                    case TextureFormat.Alpha8: pixels[i] = new Color32(255, 255, 255, data[o]); break;
                    case TextureFormat.R8: pixels[i] = new Color32(data[o], 0, 0, 255); break;
                }
            }
        }

        // ---- image files

        /// <summary>Reads a PNG or JPEG: the texture takes the image's width and height (pixels left blank white,
        /// the stand-in does not decode). Bad data: false, and the texture becomes 8x8, as in the engine.</summary>
        public bool LoadImage(byte[] data) => LoadImage(data, false);
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            if (data != null && ImageConversion.TryReadSize(data, out int iw, out int ih, out bool png))
            {
                Reinitialize(iw, ih, png ? TextureFormat.RGBA32 : TextureFormat.RGB24, mipChain);
                for (int i = 0; i < pixels.Length; i++) pixels[i] = new Color32(255, 255, 255, 255);
                return true;
            }
            Reinitialize(8, 8, TextureFormat.RGBA32, mipChain);
            for (int i = 0; i < pixels.Length; i++) pixels[i] = new Color32(255, 0, 255, 255);
            return false;
        }

        public byte[] EncodeToPNG() => ImageConversion.EncodeToPNG(this);

        internal Color32[] RawPixels => pixels;
    }

    public static class ImageConversion
    {
        public static bool LoadImage(this Texture2D tex, byte[] data) => tex.LoadImage(data, false);
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable) => tex.LoadImage(data, markNonReadable);
        public static byte[] EncodeToPNG(this Texture2D tex) => Png(tex.width, tex.height, tex.RawPixels);

        internal static bool TryReadSize(byte[] d, out int width, out int height, out bool png)
        {
            width = height = 0; png = false;
            // PNG: 8-byte signature, then the IHDR chunk: length(4) "IHDR" width(4) height(4), big-endian.
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 0x50 && d[2] == 0x4E && d[3] == 0x47 && d[12] == 'I' && d[13] == 'H' && d[14] == 'D' && d[15] == 'R')
            {
                width = BE32(d, 16); height = BE32(d, 20); png = true;
                return width > 0 && height > 0;
            }
            // JPEG: SOI, then segments until a start-of-frame marker carrying height and width.
            if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length)
                {
                    if (d[i] != 0xFF) { i++; continue; }
                    byte m = d[i + 1];
                    if (m == 0xFF) { i++; continue; }
                    if (m == 0xD8 || m == 0x01 || (m >= 0xD0 && m <= 0xD7)) { i += 2; continue; }
                    int len = (d[i + 2] << 8) | d[i + 3];
                    if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                    {
                        height = (d[i + 5] << 8) | d[i + 6];
                        width = (d[i + 7] << 8) | d[i + 8];
                        return width > 0 && height > 0;
                    }
                    i += 2 + len;
                }
            }
            return false;
        }

        static int BE32(byte[] d, int o) => (d[o] << 24) | (d[o + 1] << 16) | (d[o + 2] << 8) | d[o + 3];

        /// <summary>A valid 8-bit RGBA PNG (rows top to bottom; the texture's row 0 is the bottom).</summary>
        internal static byte[] Png(int w, int h, Color32[] px)
        {
            var raw = new byte[(w * 4 + 1) * h];
            int k = 0;
            for (int y = h - 1; y >= 0; y--)
            {
                raw[k++] = 0; // filter: none
                for (int x = 0; x < w; x++)
                {
                    var c = px[y * w + x];
                    raw[k++] = c.r; raw[k++] = c.g; raw[k++] = c.b; raw[k++] = c.a;
                }
            }
            byte[] deflated;
            using (var ms = new MemoryStream())
            {
                using (var ds = new DeflateStream(ms, CompressionLevel.Optimal, true)) ds.Write(raw, 0, raw.Length);
                deflated = ms.ToArray();
            }
            var z = new byte[deflated.Length + 6];
            z[0] = 0x78; z[1] = 0x9C;
            Buffer.BlockCopy(deflated, 0, z, 2, deflated.Length);
            uint adler = Adler32(raw);
            z[z.Length - 4] = (byte)(adler >> 24); z[z.Length - 3] = (byte)(adler >> 16); z[z.Length - 2] = (byte)(adler >> 8); z[z.Length - 1] = (byte)adler;

            using (var o = new MemoryStream())
            {
                o.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
                var ihdr = new byte[13];
                PutBE(ihdr, 0, (uint)w); PutBE(ihdr, 4, (uint)h);
                ihdr[8] = 8; ihdr[9] = 6; // 8-bit, RGBA
                Chunk(o, "IHDR", ihdr);
                Chunk(o, "IDAT", z);
                Chunk(o, "IEND", new byte[0]);
                return o.ToArray();
            }
        }

        static void PutBE(byte[] b, int o, uint v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var len = new byte[4]; PutBE(len, 0, (uint)data.Length);
            s.Write(len, 0, 4);
            var t = System.Text.Encoding.ASCII.GetBytes(type);
            s.Write(t, 0, 4);
            s.Write(data, 0, data.Length);
            uint crc = Crc(t, 0xFFFFFFFFu);
            crc = Crc(data, crc) ^ 0xFFFFFFFFu;
            var c = new byte[4]; PutBE(c, 0, crc);
            s.Write(c, 0, 4);
        }

        static uint[] crcTable;
        static uint Crc(byte[] data, uint crc)
        {
            if (crcTable == null)
            {
                var tbl = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    tbl[n] = c;
                }
                crcTable = tbl;
            }
            foreach (var b in data) crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return crc;
        }

        static uint Adler32(byte[] data)
        {
            uint a = 1, b = 0;
            foreach (var x in data) { a = (a + x) % 65521; b = (b + a) % 65521; }
            return (b << 16) | a;
        }
    }
}
