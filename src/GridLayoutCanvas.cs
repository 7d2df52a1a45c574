/*
 * Sizes the cells of the sibling GridLayoutGroup so the grid fills a share of this RectTransform.
 * While resize is on, Update calls Recalculate. GetCellSize takes the column and row counts from
 * the grid's constraint and the child count, divides the scaled rect by them, and can tie one side
 * to the other through aspectRatio. OnValidate captures aspectRatio from the current cells when
 * saveAspectRatio is first switched on. OnEnable sets noGrid when no grid is found, which stops
 * resizing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode, RequireComponent(typeof(GridLayoutGroup))]
public class GridLayoutCanvas : MonoBehaviour
{
    [Header("Aspect ration")]
    public bool saveAspectRatio;
    public AspectRatioMode aspectRatioMode;

    public enum AspectRatioMode: int
    {
        WidthControlsHeight = 0,
        HeightControlsWidth = 1,
    }
    /// <summary>
    /// Set once OnValidate sees saveAspectRatio on. Nothing clears it, so aspectRatio is captured
    /// from the cells only that first time.
    /// </summary>
    bool _previousAspectRatio;

    [Range(0, 1)]
    public float relativeWidth = 1;
    [Range(0, 1)]
    public float relativeHeight = 1;
    public bool alignWidth = true;
    public bool alignHeight = true;
    public float aspectRatio = 1f;
    [Space(10)]
    public bool resize;
    [Space(10)]
    public bool executeInEditor;
    public bool resizeOnce = true;

    bool noGrid;

    RectTransform m_RectTransform;

    GridLayoutGroup _gridLayout;

    void OnEnable()
    {
        // noGrid is only ever set to true here and is never cleared.
        if (GridLayoutLayout == null)
            noGrid = true;
    }

    void OnValidate()
    {
        if(saveAspectRatio && !_previousAspectRatio)
        {
            _previousAspectRatio = saveAspectRatio;
            // This is width over height of the current cells; for example, 200 by 100 gives 2.
            aspectRatio = GridLayoutLayout.cellSize.x / GridLayoutLayout.cellSize.y;
        }
    }

    void Update()
    {

        // Application.isEditor is also true in play mode inside the editor, so there nothing runs
        // unless executeInEditor is set.
        if (Application.isEditor && !executeInEditor)
            return;

        if(resize && !noGrid)
        {
            Recalculate();

            // resizeOnce turns resize off only in a built player; in the editor the cells are
            // recalculated every frame.
            if(resizeOnce && Application.isPlaying && !Application.isEditor)
                resize = false;
        }
    }

    public void Recalculate()
    {
        Vector2 size = GetCellSize();
        GridLayoutLayout.cellSize = new Vector2(size.x, size.y);
    }

    Vector2 GetCellSize()
    {
        int columns = 1, rows = 1;
        if (GridLayoutLayout.constraint == GridLayoutGroup.Constraint.FixedColumnCount)
        {
            columns = GridLayoutLayout.constraintCount;
            // Example: 3 fixed columns and 7 children give ceil(7/3) = 3 rows. With a flexible
            // constraint, both counts stay 1.
            rows = transform.childCount > columns ? Mathf.CeilToInt((float)transform.childCount / columns) : 1;
        }
        else if (GridLayoutLayout.constraint == GridLayoutGroup.Constraint.FixedRowCount)
        {
            rows = GridLayoutLayout.constraintCount;
            columns = transform.childCount > rows ? Mathf.CeilToInt((float)transform.childCount / rows) : 1;
        }

        // A side that is not aligned keeps the grid's current cell size. Example: rect width 600,
        // relativeWidth 0.5 and 3 columns give 100.
        float width = alignWidth ? (cachedRectTransform.rect.width * relativeWidth) / columns : GridLayoutLayout.cellSize.x;

        float height = alignHeight? (cachedRectTransform.rect.height * relativeHeight) / rows : GridLayoutLayout.cellSize.y;

        if (saveAspectRatio)
        {
            if (aspectRatioMode == AspectRatioMode.WidthControlsHeight)
            {
                // With aspectRatio 2, a width of 100 gives a height of 50; an aspectRatio of 0
                // gives an infinite height.
                height = width / aspectRatio;
            }
            else if (aspectRatioMode == AspectRatioMode.HeightControlsWidth)
            {
                width = height * aspectRatio;
            }
        }

        return new Vector2(width, height);
    }

    public RectTransform cachedRectTransform
    {
        get
        {
            if (m_RectTransform == null)
                m_RectTransform = GetComponent<RectTransform>();
            return m_RectTransform;
        }
    }

    public GridLayoutGroup GridLayoutLayout
    {
        get
        {
            if (_gridLayout == null)
                _gridLayout = gameObject.GetInterface<GridLayoutGroup>();
            return _gridLayout;
        }
    }
}
