// Stand-in for Unity's rendering types (renderers, materials, textures, sprites, fog settings): they only hold their values.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private Material _material;
        private bool _instanced;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";

        public Material sharedMaterial { get { return _material; } set { _material = value; } }

        // Like Unity: the first read of material gives this renderer its own copy.
        public Material material
        {
            get
            {
                if (!_instanced && _material != null) _material = new Material(_material);
                _instanced = true;
                return _material;
            }
            set { _material = value; _instanced = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class Material : Object
    {
        private ValueTable _props = new ValueTable();

        /// <summary>
        /// Unity has no public parameterless Material constructor, since a material there is built
        /// from a shader or another material. Here a material can be made empty and starts with an
        /// empty property table.
        /// </summary>
        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            _props.CopyFrom(source._props);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return _props.Get<Texture>("_MainTex", null); } set { _props.Set("_MainTex", value); } }

        public void SetFloat(string name, float value) { _props.Set(name, value); }
        public void SetColor(string name, Color value) { _props.Set(name, value); }
        public Color GetColor(string name) { return _props.Get(name, Color.white); }
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    // Data fields are [SerializeField] so Resources' JSON can give a sprite its size.
    public class Sprite : Object
    {
        [SerializeField] private Texture2D m_Texture;
        [SerializeField] private Rect m_Rect;
        [SerializeField] private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        [SerializeField] private float m_PixelsPerUnit = 100f;

        // In world units, around the pivot.
        public Bounds bounds
        {
            get
            {
                var size = new Vector3(m_Rect.width / m_PixelsPerUnit, m_Rect.height / m_PixelsPerUnit, 0f);
                return new Bounds(new Vector3((0.5f - m_Pivot.x) * size.x, (0.5f - m_Pivot.y) * size.y, 0f), size);
            }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { m_Texture = texture, m_Rect = rect, m_Pivot = pivot, m_PixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
        }
    }

    public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; }
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static float fogDensity { get; set; }
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; }
        public static Color ambientLight { get; set; }
        public static Material skybox { get; set; }
    }
}
