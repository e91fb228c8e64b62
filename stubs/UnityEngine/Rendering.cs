// Stand-in for Unity's rendering API (renderers, materials, textures, cameras), written for this
// project so the game's scripts run without Unity; not Unity's code. Nothing is drawn: renderers only
// hold their materials and report bounds from their transform, and a texture holds plain pixels.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }
    }

    public class Sprite : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[1];
        // Copies this renderer made of shared materials; a clone of the object makes its own again.
        [NonSerialized] List<Material> m_instances = new List<Material>();

        // A unit cube placed and scaled by the transform (rotation is ignored).
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }

        public Material sharedMaterial
        {
            get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null;
            set
            {
                if (sharedMaterials.Length == 0) sharedMaterials = new Material[1];
                sharedMaterials[0] = value;
            }
        }

        // Reading gives this renderer's own copy: the shared material is cloned on first access.
        public Material material
        {
            get => OwnCopy(0);
            set => sharedMaterial = value;
        }

        public Material[] materials
        {
            get
            {
                var result = new Material[sharedMaterials.Length];
                for (int i = 0; i < result.Length; i++) result[i] = OwnCopy(i);
                return result;
            }
            set => sharedMaterials = (Material[])value.Clone();
        }

        Material OwnCopy(int index)
        {
            if (index >= sharedMaterials.Length) return null;
            Material m = sharedMaterials[index];
            if (m == null || m_instances.Contains(m)) return m;
            var copy = new Material(m) { name = m.name + " (Instance)" };
            m_instances.Add(copy);
            sharedMaterials[index] = copy;
            return copy;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TrailRenderer : Renderer
    {
        public float startWidth = 1f;
        public float endWidth = 1f;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor = Color.black;

        // The first active and enabled camera whose object is tagged "MainCamera", or null.
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.isActiveAndEnabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }
    }

    // Editor-only debug drawing; nothing is drawn here.
    public static class Gizmos
    {
        public static Color color = Color.white;
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public TextureFormat format { get; private set; }
        Color[] m_pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.format = format;
            Resize(width, height);
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) m_pixels[y * width + x] = color;
        }

        // New size, with the pixels reset to clear.
        public bool Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
            m_pixels = new Color[width * height];
            return true;
        }

        // Copies the screen rectangle `source` to (destX, destY). Nothing is rendered here, so the
        // screen is taken to be filled with Camera.main's background colour (black without one).
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            Camera cam = Camera.main;
            Color screen = cam != null ? cam.backgroundColor : Color.black;
            int w = Mathf.RoundToInt(source.width), h = Mathf.RoundToInt(source.height);
            int sx0 = Mathf.RoundToInt(source.x), sy0 = Mathf.RoundToInt(source.y);
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                    if (sx0 + x >= 0 && sy0 + y >= 0 && sx0 + x < Screen.width && sy0 + y < Screen.height)
                        SetPixel(destX + x, destY + y, screen);
        }

        public void Apply() { }

        // A real PNG: 8-bit RGB for RGB24, RGBA otherwise, rows from the top (texture row height-1).
        public byte[] EncodeToPNG()
        {
            bool rgb = format == TextureFormat.RGB24;
            int channels = rgb ? 3 : 4;
            var raw = new byte[height * (1 + width * channels)];
            int i = 0;
            for (int y = height - 1; y >= 0; y--)
            {
                raw[i++] = 0; // filter: none
                for (int x = 0; x < width; x++)
                {
                    Color c = m_pixels[y * width + x];
                    raw[i++] = ToByte(c.r);
                    raw[i++] = ToByte(c.g);
                    raw[i++] = ToByte(c.b);
                    if (!rgb) raw[i++] = ToByte(c.a);
                }
            }

            var idat = new MemoryStream();
            using (var z = new ZLibStream(idat, CompressionLevel.Optimal, true)) z.Write(raw, 0, raw.Length);

            var header = new byte[13];
            WriteInt(header, 0, width);
            WriteInt(header, 4, height);
            header[8] = 8;                    // bits per channel
            header[9] = (byte)(rgb ? 2 : 6); // colour type: RGB or RGBA

            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", idat.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static byte ToByte(float v) => (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f);

        static void WriteInt(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            WriteInt(head, 0, data.Length);
            for (int k = 0; k < 4; k++) head[4 + k] = (byte)type[k];
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = Crc32(0xFFFFFFFFu, head, 4, 4);
            crc = Crc32(crc, data, 0, data.Length) ^ 0xFFFFFFFFu;
            var tail = new byte[4];
            WriteInt(tail, 0, (int)crc);
            s.Write(tail, 0, 4);
        }

        // CRC-32 as PNG defines it (polynomial 0xEDB88320), bit by bit.
        static uint Crc32(uint crc, byte[] data, int start, int count)
        {
            for (int n = start; n < start + count; n++)
            {
                crc ^= data[n];
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
            }
            return crc;
        }
    }

    // Colour keys over time 0..1, blended linearly between neighbouring keys (alpha keys likewise).
    public class Gradient
    {
        public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public Color Evaluate(float time)
        {
            Color c = Color.white;
            int i = 0;
            while (i < colorKeys.Length - 1 && colorKeys[i + 1].time < time) i++;
            if (colorKeys.Length > 0)
            {
                GradientColorKey a = colorKeys[i], b = colorKeys[Math.Min(i + 1, colorKeys.Length - 1)];
                c = Color.Lerp(a.color, b.color, b.time > a.time ? (time - a.time) / (b.time - a.time) : 0f);
            }
            i = 0;
            while (i < alphaKeys.Length - 1 && alphaKeys[i + 1].time < time) i++;
            if (alphaKeys.Length > 0)
            {
                GradientAlphaKey a = alphaKeys[i], b = alphaKeys[Math.Min(i + 1, alphaKeys.Length - 1)];
                c.a = Mathf.Lerp(a.alpha, b.alpha, b.time > a.time ? (time - a.time) / (b.time - a.time) : 0f);
            }
            return c;
        }
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color color, float time) { this.color = color; this.time = time; }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }
}
