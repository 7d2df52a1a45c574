// Stand-in for UnityEngine.UI graphics (Graphic, MaskableGraphic, Text, Image, Shadow, Outline): they hold what they would draw.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        private static Material _defaultMaterial;
        private Material _material;

        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        // Off unless a scene sets it (Unity's default is on): nothing is laid out here, so rects overlap at the canvas's
        // centre and only what a scene marks, such as a block over the buttons, takes touches.
        public bool raycastTarget { get; set; }

        // Without its own material a graphic draws with the shared default UI material, as in Unity.
        public Material material
        {
            get
            {
                if (_material != null) return _material;
                if (_defaultMaterial == null) _defaultMaterial = new Material { name = "Default UI Material" };
                return _defaultMaterial;
            }
            set { _material = value; }
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        private string _text = "";

        public string text { get { return _text; } set { _text = value ?? ""; } }
    }

    public class Image : MaskableGraphic
    {
        private float _fillAmount = 1f;

        public Sprite sprite { get; set; }
        public float fillAmount { get { return _fillAmount; } set { _fillAmount = Mathf.Clamp01(value); } }

        // No pixel sizes are kept for sprites here, so the rect keeps its size.
        public void SetNativeSize() { }
    }

    public class Shadow : UIBehaviour
    {
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
    }

    public class Outline : Shadow { }
}
