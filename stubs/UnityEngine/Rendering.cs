// Stand-in for the Unity engine (UnityEngine): materials, renderers, colliders, camera, textures, sprites, webcam.
// Nothing is drawn: a renderer only has a local mesh box, and a camera renders a blank image of its background colour.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Every name gives a new shader here, where Unity's Shader.Find returns null for a shader
        /// it doesn't know.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;

        public Material(Shader shader) { name = shader.name; }
        public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];
        // the box of the mesh, in the object's own space; whoever builds the object sets it
        public Bounds localBounds;
        bool instanced;

        // as in Unity, reading materials gives this renderer its own copies
        public Material[] materials
        {
            get
            {
                if (!instanced)
                {
                    for (int i = 0; i < sharedMaterials.Length; i++)
                        sharedMaterials[i] = new Material(sharedMaterials[i]) { name = sharedMaterials[i].name + " (Instance)" };
                    instanced = true;
                }
                return sharedMaterials;
            }
        }

        public Material material
        {
            get { return materials.Length > 0 ? materials[0] : null; }
            set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
        }

        public Bounds bounds { get { return worldBox(transform, localBounds); } }

        internal static Bounds worldBox(Transform t, Bounds local)
        {
            Bounds b = new Bounds(t.TransformPoint(local.min), Vector3.zero);
            for (int i = 1; i < 8; i++)
                b.Encapsulate(t.TransformPoint(new Vector3((i & 1) == 0 ? local.min.x : local.max.x, (i & 2) == 0 ? local.min.y : local.max.y, (i & 4) == 0 ? local.min.z : local.max.z)));
            return b;
        }
    }

    public class MeshRenderer : Renderer { }

    public class BoxCollider : Component
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public Bounds bounds { get { return Renderer.worldBox(transform, new Bounds(center, size)); } }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0);
        public RenderTexture targetTexture;

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float f = Screen.height / 2f / (float)Math.Tan(fieldOfView * Math.PI / 360);
            return new Vector3(Screen.width / 2f + v.x / v.z * f, Screen.height / 2f + v.y / v.z * f, v.z);
        }

        public void Render()
        {
            if (targetTexture != null) Array.Fill(targetTexture.pixels, backgroundColor);
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        // rows from the bottom up, as Unity keeps them
        internal Color[] pixels;

        public Texture2D(int width, int height) { resize(width, height); }

        void resize(int w, int h) { width = w; height = h; pixels = new Color[w * h]; }

        public Color[] GetPixels() { return (Color[])pixels.Clone(); }
        public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, pixels.Length); }
        /// <summary>
        /// Apply does nothing here, since reads and writes go straight to the pixel array, where
        /// Unity's Apply uploads the changes to the GPU.
        /// </summary>
        public void Apply() { }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture rt = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    pixels[(destY + y) * width + destX + x] = rt.pixels[((int)source.y + y) * rt.width + (int)source.x + x];
        }

        public bool LoadImage(byte[] data)
        {
            ImageResult image;
            // Any format stb_image decodes, such as BMP, TGA or GIF, loads here, where Unity's
            // LoadImage takes only PNG and JPG data.
            try { image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return false; }
            resize(image.Width, image.Height);
            for (int i = 0; i < pixels.Length; i++)
            {
                int src = ((height - 1 - i / width) * width + i % width) * 4;
                pixels[i] = new Color(image.Data[src] / 255f, image.Data[src + 1] / 255f, image.Data[src + 2] / 255f, image.Data[src + 3] / 255f);
            }
            return true;
        }

        public byte[] EncodeToPNG() { return encode(false); }
        public byte[] EncodeToJPG() { return encode(true); }

        byte[] encode(bool jpg)
        {
            byte[] data = new byte[pixels.Length * 4];
            for (int i = 0; i < pixels.Length; i++)
            {
                Color c = pixels[(height - 1 - i / width) * width + i % width];
                for (int k = 0; k < 4; k++) data[i * 4 + k] = (byte)Math.Round(Math.Clamp(c[k], 0f, 1f) * 255);
            }
            MemoryStream stream = new MemoryStream();
            ImageWriter writer = new ImageWriter();
            if (jpg) writer.WriteJpg(data, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream, 75);
            else writer.WritePng(data, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }
    }

    public class RenderTexture : Texture
    {
        internal Color[] pixels;
        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; pixels = new Color[width * height]; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        /// <summary>
        /// The rect and pivot are ignored and the sprite keeps the whole texture, where Unity cuts
        /// the sprite to the rect and places it by the pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, name = texture.name }; }
    }

    public struct WebCamDevice
    {
        public string name { get; internal set; }
    }

    // a device stand-in: one camera, which gives no picture
    public class WebCamTexture : Texture
    {
        public static WebCamDevice[] devices { get { return new[] { new WebCamDevice { name = "stand-in camera" } }; } }
        public string deviceName;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
    }
}
