/*
 * Builds and manages a set of UI elements cloned from one template, one clone per data item, and
 * fades the whole set in and out. Initialize clears the old clones, then instantiates and wires
 * each new one. It then runs the subclass hook and the OnInitialized event. Element selection,
 * deselection, hover and destruction callbacks are passed on through the grid's own events. The
 * gridElements list records the clones, while GetElements walks the transform's children instead.
 * isVisible tracks visibility, and one tweener animates it on a root widget, switching related
 * widgets and element colliders at the same time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// TData is the payload type handed to each element; the template comes from GetPrefab and is
/// queried anew on each use rather than stored.
/// </summary>
public abstract class AbstractGrid<TData> : thelab.mvc.View<App>, IAbstractGrid where TData : class
{
    public AbstractGridView View;
    public abstract AbstractGridElement<TData> GetPrefab();

    /// <summary>
    /// Each event starts with an empty handler so it can be raised without a null check, even when
    /// nobody has subscribed.
    /// </summary>
    public event Action OnShow = () => { };
    public event Action OnHide = () => { };
    public event Action<IAbstractGrid> OnInitialized = abstractGrid => { };
    public event Action<AbstractGridElement<TData>, bool> OnHover = (a, b) => { };
    public event Action<AbstractGridElement<TData>> OnSelectElement = data => { };
    public event Action<AbstractGridElement<TData>> OnDeselectElement = data => { };
    public event Action<AbstractGridElement<TData>> OnElementDestroyed = data => { };

    /// <summary>
    /// Clones created by Initialize, in creation order; entries become Unity-null when an element
    /// is destroyed elsewhere, and RemoveNullElements prunes those.
    /// </summary>
    protected List<AbstractGridElement<TData>> gridElements = new List<AbstractGridElement<TData>>();
    private bool initialized = false;
    /// <summary>
    /// Last element chosen while View.toggleMode is on, kept so the previous choice can be
    /// deselected when another is picked.
    /// </summary>
    private AbstractGridElement<TData> selectedElement;

    IEnumerable<IAbstractGridItem> IAbstractGrid.GetElements(bool includeInactive)
    {
        return GetElements(includeInactive).Cast<IAbstractGridItem>();
    }

    /// <summary>
    /// Counts only active children in hierarchy order, so this index can differ from IndexOf's,
    /// which searches gridElements; an index out of range gives null.
    /// </summary>
    public AbstractGridElement<TData> GetElement(int index)
    {
        return GetElements().ElementAtOrDefault(index);
    }

    public int IndexOf(AbstractGridElement<TData> element)
    {
        return gridElements.IndexOf(element);
    }

    /// <summary>
    /// An item that is not an AbstractGridElement&lt;TData&gt; casts to null before the search.
    /// </summary>
    public int IndexOf(IAbstractGridItem element)
    {
        return IndexOf(element as AbstractGridElement<TData>);
    }

    /// <summary>
    /// Hides the template each time the grid is enabled so it does not show among the clones; the
    /// initialized flag is set only on the first enable.
    /// </summary>
    protected virtual void OnEnable()
    {
        if (GetPrefab())
        {
            GetPrefab().gameObject.SetActive(false);
        }

        if (initialized)
        {
            return;
        }
        initialized = true;
    }

    protected virtual bool IsMissClick()
    {
        return View.HideOnMiss && isVisible && !EventSystem.current.IsPointerOverGameObject();
    }

    /// <summary>
    /// Replaces all current elements; with an empty list the grid ends up empty but both hooks
    /// still fire. Clones are named TypeName.0, TypeName.1 and so on, e.g. String.0 for a string
    /// payload.
    /// </summary>
    public virtual void Initialize(IEnumerable<TData> dataList)
    {
        Clear();

        for (int i = 0; i < dataList.Count(); i++)
        {
            var data = dataList.ElementAt(i);
            var element = NewElementInstance(GetPrefab());
            element.name = typeof (TData).Name + "." + i;
            InitializeElement(element, data);
            gridElements.Add(element);
        }

        // Keeps the template hidden after cloning, whether or not OnEnable has already run.
        GetPrefab().gameObject.SetActive(false);

        // The subclass hook runs before the public event, so listeners see fully set-up elements.
        OnElementsInitialized(gridElements);

        OnInitialized(this);
    }

    protected virtual void OnElementInstantiated(AbstractGridElement<TData> element)
    {

    }

    protected virtual void OnElementsInitialized(IEnumerable<AbstractGridElement<TData>> elements)
    {
    }

    protected virtual void OnBeforeElementsRemove(IEnumerable<AbstractGridElement<TData>> elements)
    {
    }

    protected AbstractGridElement<TData> NewElementInstance(AbstractGridElement<TData> itemPrefab)
    {
        // The template is normally inactive, so the clone starts inactive too and is switched on
        // below, after being reset to the grid's local origin with unit scale.
        GameObject go = Instantiate(itemPrefab.gameObject);
        go.transform.SetParent(transform);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        go.transform.localEulerAngles = Vector3.zero;
        go.SetActive(true);

        // The element component must sit on the clone's root object; the destroy callback is
        // forwarded so grid listeners hear of elements removed by any means.
        var element = go.GetComponent<AbstractGridElement<TData>>();
        element.onElementDestroyed += () => OnElementDestroyed(element);
            
        OnElementInstantiated(element);

        return element;
    }

    protected void InitializeElement(AbstractGridElement<TData> element, TData data)
    {
        
        // Reparenting can change the clone's rect, so anchors and offsets are copied from the
        // template to give every clone the template's layout.
        element.cachedRectTransform.anchorMin = GetPrefab().cachedRectTransform.anchorMin;
        element.cachedRectTransform.anchorMax = GetPrefab().cachedRectTransform.anchorMax;
        element.cachedRectTransform.offsetMin = GetPrefab().cachedRectTransform.offsetMin;
        element.cachedRectTransform.offsetMax = GetPrefab().cachedRectTransform.offsetMax;

        // Selection and hover handlers are subscribed first; then the once-only base setup stores
        // the data and hides the highlight sprites before the subclass Initialize and a first view
        // refresh run.
        element.onSelected += OnElementSelected;
        element.onDeselected += OnElementDeselected;
        element.onHover += OnHoverElement;
        element.InnerInitialize(data);
        element.Initialize(data);
        element.UpdateElementView();
    }

    private void OnHoverElement(AbstractGridElement<TData> abstractGridElement, bool isHover)
    {
        OnHover(abstractGridElement, isHover);
    }

    /// <summary>
    /// Clears each element's selected state and raises its deselect callback; -1 means each
    /// element's own FadeTime.
    /// </summary>
    public void DeselectAll(float time = -1f)
    {
        foreach (var element in gridElements)
        {
            element.Deselect(time);
        }
    }

    /// <summary>
    /// Only fades the selection sprites; isSelected and the deselect events stay untouched.
    /// </summary>
    public void DeselectViews(float time = -1f)
    {
        foreach (var element in gridElements)
        {
            element.DeselectView(time);
        }
    }

    public void SelectView(int elementIndex)
    {
        // ElementAt throws for an index outside gridElements; the null check skips entries whose
        // object has been destroyed.
        var element = gridElements.ElementAt(elementIndex);
        if (element != null)
        {
            element.SelectView();
        }
    }

    public virtual void UpdateElements()
    {
        foreach (var element in gridElements)
        {
            element.UpdateElementView();
        }
    }

    private void OnElementSelected(AbstractGridElement<TData> abstractGridElement)
    {
        if (abstractGridElement == null)
        {
            return;
        }

        // In toggle mode the previous choice is deselected first, keeping at most one element
        // selected; outside toggle mode the event is only relayed.
        if (View.toggleMode)
        {
            if (selectedElement != null && selectedElement != abstractGridElement)
            {
                selectedElement.Deselect();
            }
            selectedElement = abstractGridElement;
            selectedElement.Select();
        }

        OnSelectElement(abstractGridElement);
    }

    private void OnElementDeselected(AbstractGridElement<TData> abstractGridElement)
    {
        if (abstractGridElement == null)
        {
            return;
        }

        OnDeselectElement(abstractGridElement);
    }

    /// <summary>
    /// Goes through the same handler as a click, so toggle mode and OnSelectElement apply; with
    /// toggle mode off the element's look does not change.
    /// </summary>
    public void SelectElement(int index)
    {
        var element = gridElements.ElementAt(index);
        OnElementSelected(element);
    }

    protected void RemoveNullElements()
    {
        var nullElements = gridElements.Where(i => i == null).ToArray();
        foreach (var nullElement in nullElements)
        {
            gridElements.Remove(nullElement);
        }
    }

    public void Clear()
    {
        if (gridElements == null)
        {
            return;
        }

        // An exception from the subclass hook is logged instead of thrown, so the clones are still
        // removed.
        try
        {
            OnBeforeElementsRemove(gridElements);
        }
        catch (Exception)
        {
            Debug.LogError("Handled OnBeforeElementsRemove event call");
        }

        // Elements destroyed elsewhere have no object left to destroy.
        RemoveNullElements();
        foreach (var element in gridElements)
        {
            // DestroyImmediate removes the children at once, so GetElements, which walks the
            // hierarchy, no longer finds them when new clones are added right after.
            DestroyImmediate(element.gameObject);
        }
        gridElements.Clear();
    }

    public void Reposition()
    {
    }

    // BEGIN VISIBILITY RELATED

    public void SwitchVisibility()
    {
        if (isVisible)
        {
            Hide();
        }
        else
        {
            Show();
        }
    }

    /// <summary>
    /// Starts false until Show runs, so the first SwitchVisibility shows the grid.
    /// </summary>
    public bool isVisible { get; private set; }

    public void Show()
    {
        Show(View.FadeTime);
    }

    public void Hide()
    {
        Hide(View.FadeTime);
    }

    private Tweener visibilityTweener;

    /// <summary>
    /// Killing the running tween first stops an earlier fade from fighting this one over the root
    /// alpha. A time of 0 snaps alpha to 1; otherwise it fades over that many seconds, e.g. 0.5
    /// with the default FadeTime.
    /// </summary>
    public virtual void Show(float time)
    {
        isVisible = true;
        if (visibilityTweener != null)
        {
            visibilityTweener.Kill();
        }

        OnShow();
        EnableColliders(true);

        foreach (var widget in View.GetRelatedWidgets())
        {
            if (widget == null)
            {
                continue;
            }
            widget.Show(time);
        }

        if (time == 0)
        {
            rootWidget.alpha = 1;
            return;
        }

        visibilityTweener = DOTween.To(() => rootWidget.alpha, a => rootWidget.alpha = a, 1, time);
    }

    /// <summary>
    /// Mirrors Show, but an animated hide also deselects every active element instantly; a hide
    /// with time 0 returns before that step and leaves selections in place.
    /// </summary>
    public virtual void Hide(float time)
    {
        isVisible = false;
        if (visibilityTweener != null)
        {
            visibilityTweener.Kill();
        }

        OnHide();
        EnableColliders(false);

        foreach (var widget in View.GetRelatedWidgets())
        {
            if (widget == null)
            {
                continue;
            }
            widget.Hide(time);
        }

        if (time == 0)
        {
            rootWidget.alpha = 0;
            return;
        }
        foreach (var gridElement in GetElements())
        {
            gridElement.Deselect(0);
        }
        visibilityTweener = DOTween.To(() => rootWidget.alpha, a => rootWidget.alpha = a, 0, time);
    }

    /// <summary>
    /// Walks gridElements, so only clones are switched; children not in the list keep their
    /// colliders as they are.
    /// </summary>
    private void EnableColliders(bool enable)
    {
        foreach (var element in gridElements)
        {
            element.EnableColliders(enable);
        }
    }

    private UIWidget m_UIWidget;

    /// <summary>
    /// Fetched through AddMissingComponent on first use and cached; the whole grid's alpha is
    /// driven through this widget.
    /// </summary>
    public UIWidget rootWidget
    {
        get
        {
            if (m_UIWidget == null)
            {
                m_UIWidget = gameObject.gameObject.AddMissingComponent<UIWidget>();
            }
            return m_UIWidget;
        }
    }

    private GridLayoutGroup grid;
    /// <summary>
    /// Cached after the first successful lookup; while no GridLayoutGroup is attached it returns
    /// null and looks again on the next call.
    /// </summary>
    public GridLayoutGroup GetLayout()
    {
        if (grid == null)
        {
            grid = GetComponent<GridLayoutGroup>();
        }
        return grid;
    }

    /// <summary>
    /// Walks direct children in hierarchy order rather than gridElements; children without the
    /// element component are skipped, and inactive ones are skipped unless includeInactive is true.
    /// </summary>
    public virtual IEnumerable<AbstractGridElement<TData>> GetElements(bool includeInactive = false)
    {
        foreach (Transform child in transform)
        {

            var element = child.GetComponent<AbstractGridElement<TData>>();

            if (element == null || (!includeInactive && !element.cachedGameObject.activeSelf))
            {
                continue;
            }
            yield return element;
        }
    }
}
