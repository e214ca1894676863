// Stand-in for UnityEngine.Texture and Texture2D (Unity engine): the pixels are kept (8-bit formats keep
// 8 bits a channel), ReadPixels copies a black screen, EncodeToPNG writes a real PNG.
using System;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGBAFloat = 20 }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

    public class Texture : Object
    {
        internal Texture(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; private set; }
        public int height { get; private set; }
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
    }

    public class Texture2D : Texture
    {
        private readonly Color[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : base(width, height)
        {
            format = textureFormat;
            pixels = new Color[width * height];
            for (int i = 0; i < pixels.Length; i++) pixels[i] = Stored(Color.clear);
        }

        public TextureFormat format { get; private set; }

        private bool HasAlpha { get { return format != TextureFormat.RGB24; } }

        private Color Stored(Color c)
        {
            if (!HasAlpha) c.a = 1f;
            if (format == TextureFormat.RGBAFloat) return c;
            return new Color(Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a));
        }

        private static float Byte(float v)
        {
            return Mathf.Round(Mathf.Clamp01(v) * 255f) / 255f;
        }

        private int Wrap(int v, int size)
        {
            return wrapMode == TextureWrapMode.Repeat ? (v % size + size) % size : Mathf.Clamp(v, 0, size - 1);
        }

        /// <summary>Out-of-range coordinates repeat or clamp by wrapMode.</summary>
        public Color GetPixel(int x, int y)
        {
            return pixels[Wrap(y, height) * width + Wrap(x, width)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            pixels[y * width + x] = Stored(color);
        }

        public Color[] GetPixels()
        {
            return (Color[])pixels.Clone();
        }

        public void SetPixels(Color[] colors)
        {
            if (colors.Length != pixels.Length) throw new ArgumentException("Texture2D.SetPixels: the array does not hold width * height colors.");
            for (int i = 0; i < pixels.Length; i++) pixels[i] = Stored(colors[i]);
        }

        public void Apply()
        {
        }

        /// <summary>Copies the screen's pixels in source to (destX, destY); nothing is drawn, so the screen is black.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            int x0 = (int)source.x, y0 = (int)source.y;
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    if (x0 + x < 0 || y0 + y < 0 || x0 + x >= Screen.width || y0 + y >= Screen.height) continue;
                    SetPixel(destX + x, destY + y, Color.black);
                }
            }
        }

        public byte[] EncodeToPNG()
        {
            return Png.Encode(width, height, pixels, HasAlpha);
        }
    }
}
