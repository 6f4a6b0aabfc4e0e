// Stand-in for Unity: rendering data (renderers, sprites, textures, property blocks) and the
// screen/UI conversions of RectTransformUtility.
// Leaves out: drawing itself, materials and shaders (a Shader only maps property names to ids),
// GPU upload (Texture2D.Apply does nothing: pixels live in a CPU buffer), mipmaps, texture
// formats, and canvas scaling modes.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1
    }

    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8
    }

    public class Texture : Object
    {
        protected int mWidth;
        protected int mHeight;

        public int width
        {
            get { return mWidth; }
        }

        public int height
        {
            get { return mHeight; }
        }

        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
    }

    // Pixels are stored row by row from the bottom row up, as Unity counts y.
    public class Texture2D : Texture
    {
        private readonly Color32[] mPixels;

        public Texture2D(int width, int height)
        {
            mWidth = width;
            mHeight = height;
            mPixels = new Color32[width * height];
        }

        public Color32[] GetPixels32()
        {
            return (Color32[])mPixels.Clone();
        }

        public void SetPixels32(int x, int y, int blockWidth, int blockHeight, Color32[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                {
                    mPixels[(y + j) * mWidth + x + i] = colors[j * blockWidth + i];
                }
            }
        }

        public void Apply()
        {
        }
    }

    public class Sprite : Object
    {
        private Sprite()
        {
        }

        /// <summary>
        /// Every argument is ignored, so the sprite keeps no texture, rect, pivot or
        /// pixels-per-unit, unlike Unity, whose sprite records them and exposes them as properties.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite();
        }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, int> sIds = new Dictionary<string, int>();

        public static int PropertyToID(string name)
        {
            if (!sIds.TryGetValue(name, out int id))
            {
                id = sIds.Count + 1;
                sIds[name] = id;
            }
            return id;
        }
    }

    public sealed class MaterialPropertyBlock
    {
        internal readonly Dictionary<int, Texture> mTextures = new Dictionary<int, Texture>();

        public void SetTexture(int nameID, Texture value)
        {
            mTextures[nameID] = value;
        }
    }

    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private int m_SortingOrder;
        private readonly MaterialPropertyBlock mBlock = new MaterialPropertyBlock();

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }

        // Copies the renderer's block into dest (replacing its contents).
        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
            dest.mTextures.Clear();
            foreach (KeyValuePair<int, Texture> p in mBlock.mTextures) dest.mTextures[p.Key] = p.Value;
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            mBlock.mTextures.Clear();
            if (properties == null) return;
            foreach (KeyValuePair<int, Texture> p in properties.mTextures) mBlock.mTextures[p.Key] = p.Value;
        }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Color m_Color = Color.white;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }

    /// <summary>
    /// No members here, unlike Unity's SpriteMask, which has its own sprite and cutoff settings.
    /// </summary>
    public class SpriteMask : Renderer
    {
    }

    // Plain arithmetic for an orthographic camera looking along z and a canvas rectangle that
    // covers the screen (Screen.currentResolution), centred on its pivot.
    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            if (cam == null) return worldPoint;
            Resolution screen = Screen.currentResolution;
            float pixelsPerUnit = screen.height / (2f * cam.orthographicSize);
            Vector3 c = cam.transform.position;
            return new Vector2((worldPoint.x - c.x) * pixelsPerUnit + screen.width / 2f,
                               (worldPoint.y - c.y) * pixelsPerUnit + screen.height / 2f);
        }

        /// <summary>
        /// The camera argument is ignored, the rectangle's own position and pivot play no part, and
        /// the result is always true; Unity casts a ray through the camera onto the rectangle's
        /// plane and returns false when it misses.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Resolution screen = Screen.currentResolution;
            Rect r = rect.rect;
            float w = r.width > 0f ? r.width : screen.width;
            float h = r.height > 0f ? r.height : screen.height;
            localPoint = new Vector2((screenPoint.x / screen.width - 0.5f) * w, (screenPoint.y / screen.height - 0.5f) * h);
            return true;
        }
    }
}
