// Stand-in for Unity's textures, materials, renderers, camera and webcam; there is no shader engine, Blit copies pixels.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        // Rows bottom-up, as Unity keeps them.
        internal Color32[] pixels;

        public int width { get; protected set; }
        public int height { get; protected set; }

        internal void Allocate(int w, int h)
        {
            width = w;
            height = h;
            pixels = new Color32[w * h];
        }
    }

    public enum TextureFormat
    {
        RGBA32 = 4
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipmap = true)
        {
            Allocate(width, height);
        }

        public Color GetPixel(int x, int y)
        {
            x = Math.Clamp(x, 0, width - 1);
            y = Math.Clamp(y, 0, height - 1);
            return pixels[y * width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && x < width && y >= 0 && y < height)
            {
                pixels[y * width + x] = color;
            }
        }

        public Color32[] GetPixels32()
        {
            return (Color32[])pixels.Clone();
        }

        // Uploads to the graphics card; there is none here.
        public void Apply()
        {
        }

        public bool Resize(int width, int height)
        {
            Allocate(width, height);
            return true;
        }

        // Reads from the screen that the camera rendered.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture screen = Player.screen;
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y;
                    if (sx < screen.width && sy < screen.height)
                    {
                        SetPixel(destX + x, destY + y, screen.pixels[sy * screen.width + sx]);
                    }
                }
            }
        }

        // 8-bit RGB and RGBA PNG, not interlaced.
        public bool LoadImage(byte[] data)
        {
            if (data.Length < 8 || Encoding.ASCII.GetString(data, 1, 3) != "PNG")
            {
                return false;
            }
            int w = 0, h = 0, channels = 0;
            MemoryStream idat = new MemoryStream();
            for (int i = 8; i + 8 <= data.Length;)
            {
                int length = ReadInt(data, i);
                string type = Encoding.ASCII.GetString(data, i + 4, 4);
                if (type == "IHDR")
                {
                    w = ReadInt(data, i + 8);
                    h = ReadInt(data, i + 12);
                    channels = data[i + 17] == 6 ? 4 : (data[i + 17] == 2 ? 3 : 0);
                    if (data[i + 16] != 8 || data[i + 20] != 0)
                    {
                        return false;
                    }
                }
                else if (type == "IDAT")
                {
                    idat.Write(data, i + 8, length);
                }
                i += 12 + length;
            }
            if (channels == 0)
            {
                return false;
            }
            byte[] raw;
            using (ZLibStream z = new ZLibStream(new MemoryStream(idat.ToArray()), CompressionMode.Decompress))
            using (MemoryStream output = new MemoryStream())
            {
                z.CopyTo(output);
                raw = output.ToArray();
            }
            Allocate(w, h);
            int stride = w * channels;
            byte[] previous = new byte[stride], row = new byte[stride];
            for (int y = 0; y < h; y++)
            {
                int filter = raw[y * (stride + 1)];
                Array.Copy(raw, y * (stride + 1) + 1, row, 0, stride);
                for (int i = 0; i < stride; i++)
                {
                    int a = i >= channels ? row[i - channels] : 0, b = previous[i], c = i >= channels ? previous[i - channels] : 0;
                    int predicted = filter == 1 ? a : filter == 2 ? b : filter == 3 ? (a + b) / 2 : filter == 4 ? Paeth(a, b, c) : 0;
                    row[i] = (byte)(row[i] + predicted);
                }
                for (int x = 0; x < w; x++)
                {
                    int p = x * channels;
                    pixels[(h - 1 - y) * w + x] = new Color32(row[p], row[p + 1], row[p + 2], channels == 4 ? row[p + 3] : (byte)255);
                }
                byte[] swap = previous;
                previous = row;
                row = swap;
            }
            return true;
        }

        static int Paeth(int a, int b, int c)
        {
            int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
            return pa <= pb && pa <= pc ? a : (pb <= pc ? b : c);
        }

        static int ReadInt(byte[] data, int at)
        {
            return data[at] << 24 | data[at + 1] << 16 | data[at + 2] << 8 | data[at + 3];
        }

        // 8-bit RGBA, rows top-down.
        public byte[] EncodeToPNG()
        {
            MemoryStream raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color32 c = pixels[y * width + x];
                    raw.Write(new byte[] { c.r, c.g, c.b, c.a }, 0, 4);
                }
            }
            MemoryStream compressed = new MemoryStream();
            using (ZLibStream z = new ZLibStream(compressed, CompressionLevel.Optimal, true))
            {
                raw.Position = 0;
                raw.CopyTo(z);
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            WriteInt(header, 0, width);
            WriteInt(header, 4, height);
            header[8] = 8;
            header[9] = 6;
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", compressed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteInt(byte[] data, int at, int value)
        {
            data[at] = (byte)(value >> 24);
            data[at + 1] = (byte)(value >> 16);
            data[at + 2] = (byte)(value >> 8);
            data[at + 3] = (byte)value;
        }

        static void WriteChunk(Stream png, string type, byte[] body)
        {
            byte[] chunk = new byte[body.Length + 12];
            WriteInt(chunk, 0, body.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
            body.CopyTo(chunk, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < chunk.Length - 4; i++)
            {
                crc ^= chunk[i];
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
                }
            }
            WriteInt(chunk, chunk.Length - 4, (int)~crc);
            png.Write(chunk, 0, chunk.Length);
        }
    }

    public enum RenderTextureFormat
    {
        ARGBHalf = 2
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            Allocate(width, height);
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            return new RenderTexture(width, height, depthBuffer);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
        }
    }

    public static class Graphics
    {
        // Copies the source's pixels, scaled to the destination (the screen when it is null); a material changes nothing.
        public static void Blit(Texture source, RenderTexture dest)
        {
            dest = dest ?? Player.screen;
            for (int y = 0; y < dest.height; y++)
            {
                for (int x = 0; x < dest.width; x++)
                {
                    dest.pixels[y * dest.width + x] = source.pixels[y * source.height / dest.height * source.width + x * source.width / dest.width];
                }
            }
        }

        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
            Blit(source, dest);
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        readonly SortedDictionary<string, object> properties = new SortedDictionary<string, object>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
        public Color color { get; set; } = Color.white;
        public int renderQueue { get; set; } = 2000;

        public void SetFloat(string name, float value) { properties[name] = value; }
        public void SetColor(string name, Color value) { properties[name] = value; }

        public override string ToString()
        {
            StringBuilder text = new StringBuilder("shader " + (shader != null ? shader.name : "none"));
            foreach (KeyValuePair<string, object> p in properties)
            {
                text.Append(" " + p.Key + "=" + (p.Value is float f ? f.ToString("F3") : p.Value));
            }
            return text.ToString();
        }
    }

    public class Renderer : Component
    {
        Material instance;

        public Material material
        {
            get { return instance ?? (instance = new Material(Shader.Find("Standard"))); }
            set { instance = value; }
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class Camera : Behaviour
    {
        // A 60 degree field of view.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = (float)Math.Tan(30 * Mathf.Deg2Rad);
            Vector3 view = new Vector3((pos.x / Screen.width * 2 - 1) * tan * Screen.width / Screen.height, (pos.y / Screen.height * 2 - 1) * tan, 1);
            return new Ray(transform.position, transform.rotation * view);
        }
    }

    public struct WebCamDevice
    {
        public string name { get; internal set; }
    }

    // The phone's cameras, back (0) and front (1), 640x480; the host hands the playing one its frames.
    public class WebCamTexture : Texture
    {
        internal static readonly List<WebCamTexture> cameras = new List<WebCamTexture>();
        internal int updatedFrame = -1;

        public static WebCamDevice[] devices
        {
            get { return new[] { new WebCamDevice { name = "Back Camera" }, new WebCamDevice { name = "Front Camera" } }.Take(Player.cameraCount).ToArray(); }
        }

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            name = deviceName;
            Allocate(640, 480);
            cameras.Add(this);
        }

        public bool isPlaying { get; private set; }

        public bool didUpdateThisFrame { get { return isPlaying && updatedFrame == Time.frameCount; } }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }

        public Color32[] GetPixels32()
        {
            return (Color32[])pixels.Clone();
        }

        public Color32[] GetPixels32(Color32[] colors)
        {
            Array.Copy(pixels, colors, Math.Min(pixels.Length, colors.Length));
            return colors;
        }
    }
}
