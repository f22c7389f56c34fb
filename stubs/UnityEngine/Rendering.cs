// Stand-in for UnityEngine's rendering types (Renderer, SpriteRenderer, ParticleSystemRenderer, Texture, Texture2D, Sprite, Material, Shader, Font; engine not available here): they only hold their values, nothing is drawn.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        public SpriteRenderer()
        {
            sharedMaterial = new Material("Sprites-Default");
        }
    }

    public class ParticleSystemRenderer : Renderer
    {
        public float lengthScale = 2f;
        public float velocityScale;
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        ETC_RGB4 = 34
    }

    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1
    }

    public class Texture : Object
    {
        protected int m_Width;
        protected int m_Height;
        public FilterMode filterMode = FilterMode.Bilinear;
        public TextureWrapMode wrapMode = TextureWrapMode.Repeat;

        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
    }

    // LoadImage takes the size from a PNG header (or JPEG frame) when there is one; pixels are not decoded.
    public class Texture2D : Texture
    {
        public TextureFormat format = TextureFormat.RGBA32;

        public Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            m_Width = width;
            m_Height = height;
            this.format = format;
        }

        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                return false;
            }
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
            {
                m_Width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                m_Height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                return true;
            }
            for (int i = 2; i + 8 < data.Length; i++)
            {
                if (data[i] == 0xFF && (data[i + 1] == 0xC0 || data[i + 1] == 0xC2))
                {
                    m_Height = (data[i + 5] << 8) | data[i + 6];
                    m_Width = (data[i + 7] << 8) | data[i + 8];
                    return true;
                }
            }
            m_Width = 8;
            m_Height = 8;
            return true;
        }

        // A valid 1x1 transparent PNG.
        public byte[] EncodeToPNG()
        {
            // The same bytes come back whatever the texture's width, height or format, whereas
            // Unity encodes the texture's own pixels.
            return Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
        }
    }

    public class Sprite : Object
    {
        public Rect rect;
        public Texture2D texture;
        public Vector2 pivot;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite s = new Sprite();
            s.texture = texture;
            s.rect = rect;
            s.pivot = pivot;
            return s;
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            // Any name gives a new Shader, unlike Unity, where Find returns null for a shader it
            // cannot find.
            Shader s = new Shader();
            s.name = name;
            return s;
        }

        public static void WarmupAllShaders()
        {
        }
    }

    public class Material : Object
    {
        public Shader shader;

        public Material()
        {
        }

        internal Material(string name)
        {
            this.name = name;
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            // Only name and shader are taken over, while Unity's copy constructor also copies the
            // source material's properties.
            if (source != null)
            {
                name = source.name;
                shader = source.shader;
            }
        }
    }

    public class Font : Object
    {
    }
}
