// Stand-in for UnityEngine's rendering assets: Texture, Texture2D (a pixel buffer that encodes to
// and loads from PNG), RenderTexture, Sprite (a rectangle of a texture), Material (colour, shader
// and named colours), Shader (found by name) and Mesh (a named placeholder). Art loaded from
// prefab data is a blank placeholder of these with a name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }

        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        private Color32[] pixels;

        // A blank placeholder (loaded art).
        private Texture2D() : this(2, 2)
        {
        }

        public Texture2D(int width, int height)
        {
            Resize(width, height);
        }

        public override int width
        {
            get { return base.width; }
            set { throw new NotSupportedException("Texture2D size is set by its constructor or LoadImage."); }
        }

        public override int height
        {
            get { return base.height; }
            set { throw new NotSupportedException("Texture2D size is set by its constructor or LoadImage."); }
        }

        private void Resize(int w, int h)
        {
            if (w < 0 || h < 0)
            {
                throw new ArgumentException("Texture size must not be negative.");
            }
            base.width = w;
            base.height = h;
            pixels = new Color32[w * h];
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = new Color32(255, 255, 255, 255);
            }
        }

        // Rows bottom-up, as Unity stores them.
        public byte[] EncodeToPNG()
        {
            return Png.Encode(width, height, pixels);
        }

        // Takes a PNG (8-bit grey, RGB, grey-alpha or RGBA, not interlaced) or reads at least the
        // size of a JPEG (its pixels stay blank); anything else is refused, leaving the texture as it was.
        public bool LoadImage(byte[] data)
        {
            int w;
            int h;
            Color32[] decoded;
            if (Png.TryDecode(data, out w, out h, out decoded))
            {
                base.width = w;
                base.height = h;
                pixels = decoded;
                return true;
            }
            if (Png.TryReadJpegSize(data, out w, out h))
            {
                Resize(w, h);
                return true;
            }
            return false;
        }
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
        }

        public bool Create()
        {
            return true;
        }
    }

    public sealed class Sprite : Object
    {
        private Sprite()
        {
        }

        public Rect rect { get; private set; }

        public float pixelsPerUnit { get; private set; } = 100f;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            if (texture == null)
            {
                throw new ArgumentNullException(nameof(texture));
            }
            return new Sprite
            {
                rect = rect,
                pixelsPerUnit = pixelsPerUnit,
                name = texture.name
            };
        }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        static Shader()
        {
            Engine.Resetting += () => shaders.Clear();
        }

        private Shader()
        {
        }

        // Every shader name is known here: the same name always gives the same Shader.
        public static Shader Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            Shader shader;
            if (!shaders.TryGetValue(name, out shader) || shader == null)
            {
                shader = new Shader { name = name };
                shaders[name] = shader;
            }
            return shader;
        }
    }

    public class Material : Object
    {
        // Replaced, never changed in place, so a field-by-field copy (Instantiate) can share it.
        private Dictionary<string, object> properties = new Dictionary<string, object>();
        private Shader shaderValue;

        // A blank placeholder (loaded art) with the standard shader.
        private Material()
        {
        }

        public Material(Material source)
        {
            shaderValue = source.shaderValue;
            properties = source.properties;
            name = source.name;
        }

        private void SetProperty(string propertyName, object value)
        {
            Dictionary<string, object> changed = new Dictionary<string, object>(properties);
            changed[propertyName] = value;
            properties = changed;
        }

        public Shader shader
        {
            get { return shaderValue ?? (shaderValue = Shader.Find("Standard")); }
            set { shaderValue = value; }
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetColor(string propertyName, Color value)
        {
            SetProperty(propertyName, value);
        }

        public Color GetColor(string propertyName)
        {
            object value;
            return properties.TryGetValue(propertyName, out value) && value is Color c ? c : Color.white;
        }
    }

    public class Mesh : Object
    {
        public Mesh()
        {
        }
    }
}
