// Stand-in for the Unity engine: Texture2D, pixels in memory; EncodeToPNG writes a real PNG.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        private readonly TextureFormat format;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true)
        {
        }

        /// <summary>
        /// mipChain is ignored and only one pixel level is kept, whereas Unity also allocates
        /// mipmap levels when it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : base(width, height)
        {
            format = textureFormat;
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height)
            {
                pixels[y * width + x] = color;
            }
        }

        /// <summary>
        /// Out-of-range coordinates are always clamped to the edge here, whereas Unity clamps or
        /// repeats them according to the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) => pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];

        public void SetPixels(Color[] colors) => Array.Copy(colors, pixels, pixels.Length);

        /// <summary>Nothing to upload: pixels are only kept in memory.</summary>
        public void Apply()
        {
        }

        /// <summary>Copies a block of RenderTexture.active into this texture at (destX, destY).</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture rt = RenderTexture.active;
            // With no active RenderTexture nothing is copied, whereas Unity then reads from the
            // screen's back buffer.
            if (rt == null)
            {
                return;
            }
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y;
                    if (sx < rt.width && sy < rt.height)
                    {
                        SetPixel(destX + x, destY + y, rt.pixels[sy * rt.width + sx]);
                    }
                }
            }
        }

        /// <summary>8-bit RGB (RGB24) or RGBA PNG, top row first.</summary>
        public byte[] EncodeToPNG()
        {
            bool alpha = format != TextureFormat.RGB24;
            int channels = alpha ? 4 : 3;
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                for (int y = height - 1; y >= 0; y--)
                {
                    z.WriteByte(0);
                    for (int x = 0; x < width; x++)
                    {
                        Color c = pixels[y * width + x];
                        z.WriteByte(Byte(c.r));
                        z.WriteByte(Byte(c.g));
                        z.WriteByte(Byte(c.b));
                        if (alpha)
                        {
                            z.WriteByte(Byte(c.a));
                        }
                    }
                }
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            var header = new byte[13];
            BigEndian(header, 0, (uint)width);
            BigEndian(header, 4, (uint)height);
            header[8] = 8;
            header[9] = (byte)(alpha ? 6 : 2);
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static byte Byte(float v) => (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f);

        private static void BigEndian(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        private static void Chunk(Stream s, string type, byte[] data)
        {
            var b = new byte[12 + data.Length];
            BigEndian(b, 0, (uint)data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
            data.CopyTo(b, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= b[i];
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
                }
            }
            BigEndian(b, 8 + data.Length, ~crc);
            s.Write(b);
        }
    }
}
