// Stand-in for UnityEngine.UI layout components (layout groups, LayoutElement, ContentSizeFitter, AspectRatioFitter): they hold their settings; nothing is laid out.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour { }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }

        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
        public Constraint constraint { get; set; }
        public int constraintCount { get; set; } = 2;
    }

    /// <summary>
    /// Holds no sizes, unlike Unity's LayoutElement, which has minimum, preferred and flexible
    /// width and height.
    /// </summary>
    public class LayoutElement : UIBehaviour { }

    public class ContentSizeFitter : UIBehaviour { }

    public class AspectRatioFitter : UIBehaviour
    {
        public float aspectRatio { get; set; } = 1f;
    }
}
