/*
 * A single selectable, hoverable cell in a grid that holds one data payload and fades its
 * selection and hover sprites with tweens. InnerInitialize, called once by the owning grid, stores
 * the data and hides both sprites. It also hooks pointer-down, click and drag events onto an
 * EventTrigger. Pointer handlers raise onSelected and, when autoHighlight is on, select or toggle
 * the cell; Deselect raises onDeselected, and the grid relays both outward. Subclasses supply
 * Initialize and UpdateElementView and may override isSelectable to block input.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Per-element settings; FadeTime is the duration used whenever a method receives time -1.
/// </summary>
[System.Serializable]
public class AbstractGridElementView
{
    public bool deselectOnMiss = false;
    public UIWidget SelectionSprite;
    public UIWidget HoverSprite;
    public bool autoHighlight = true;
    public bool autoHoverHighlight = true;
    public float FadeTime = 0.25f;
}

public abstract class AbstractGridElement<TData> : thelab.mvc.View<App>, IAbstractGridItem where TData : class
{
    public AbstractGridElementView View;
    /// <summary>
    /// When true, selection happens on pointer down through OnClick; when false, it happens on the
    /// click event through OnUp.
    /// </summary>
    public bool selectOnRelease = false;
    /// <summary>
    /// When true, pointer events that arrive between BeginDrag and EndDrag are ignored.
    /// </summary>
    public bool interruptByDrag = false;

    [HideInInspector]
    private TData data;
    object IAbstractGridItem.GetData()
    {
        return this.data;
    }

    public TData GetData()
    {
        return this.data;
    }

    public void SetData(TData data)
    {
        this.data = data;
    }

    private Collider[] m_Colliders;
    /// <summary>
    /// Includes colliders on inactive children and is filled only once, so colliders added later
    /// are not switched by EnableColliders.
    /// </summary>
    public Collider[] cachedColliders
    {
        get
        {
            if (m_Colliders == null)
            {
                m_Colliders = GetComponentsInChildren<Collider>(true);
            }
            return m_Colliders;
        }
    }

    private RectTransform m_RectTransform;
    public RectTransform cachedRectTransform
    {
        get
        {
            if (m_RectTransform == null)
            {
                m_RectTransform = GetComponent<RectTransform>();
            }
            return m_RectTransform;
        }
    }

    /// <summary>
    /// With autoHighlight on, a click on an already selected toggle element deselects it instead of
    /// selecting it again.
    /// </summary>
    public bool toggle = false;
    /// <summary>
    /// Default empty handlers let the element raise these without a subscriber; the grid adds its
    /// own in InitializeElement.
    /// </summary>
    public Action<AbstractGridElement<TData>> onSelected = a => {};
    public Action<AbstractGridElement<TData>> onDeselected = a => {};
    public Action<AbstractGridElement<TData>, bool> onHover = (a, b) => {};
    public Action onElementDestroyed = () => { };

    private bool initialized = false;

    protected void CallOnSelected()
    {
        onSelected(this);
    }

    protected void CallOnDeselected()
    {
        onDeselected(this);
    }

    /// <summary>
    /// Runs only once per element, so a later call with other data is ignored and SetData must be
    /// used to change the payload. The hover sprite's authored alpha is kept as the hover target
    /// before both sprites are cleared to 0.
    /// </summary>
    public void InnerInitialize(TData data)
    {
        if (initialized)
        {
            return;
        }

        initialized = true;
        this.data = data;
        if (View.HoverSprite != null)
        {
            initialHoverAlpha = View.HoverSprite.alpha;
            View.HoverSprite.alpha = 0;
        }
        else
        {
            initialHoverAlpha = 0;
        }

        if (View.SelectionSprite != null)
        {
            View.SelectionSprite.alpha = 0;
        }

        // PointerDown goes to OnClick and PointerClick goes to OnUp; selectOnRelease decides which
        // of the two acts.
        cachedEventTrigger.AddListener<BaseEventData>(EventTriggerType.PointerDown, OnClick);
        cachedEventTrigger.AddListener<BaseEventData>(EventTriggerType.PointerClick, OnUp);

        cachedEventTrigger.AddListener<BaseEventData>(EventTriggerType.BeginDrag, OnBeginDrag);
        cachedEventTrigger.AddListener<BaseEventData>(EventTriggerType.EndDrag, OnDragEnd);
    }

    private bool isDragging = false;
    
    private void OnBeginDrag(BaseEventData arg0)
    {
        isDragging = true;
    }

    private void OnDragEnd(BaseEventData arg0)
    {
        isDragging = false;
    }

    /// <summary>
    /// Acts only when selectOnRelease is false; onSelected is raised before the element's own
    /// highlight step.
    /// </summary>
    private void OnUp(BaseEventData arg0)
    {
        if (!isSelectable)
        {
            return;
        }

        if (interruptByDrag && isDragging)
        {
            return;
        }

        if (selectOnRelease)
        {
            return;
        }

        if (onSelected != null)
        {
            onSelected(this);
        }

        if (View.autoHighlight)
        {
            if (isSelected && toggle)
            {
                Deselect();
            }
            else
            {
                Select();
            }
        }
    }

    /// <summary>
    /// The pointer-down twin of OnUp, acting only when selectOnRelease is true.
    /// </summary>
    private void OnClick(BaseEventData arg0)
    {
        if (!isSelectable)
        {
            return;
        }

        if (interruptByDrag && isDragging)
        {
            return;
        }

        if (!selectOnRelease)
        {
            return;
        }

        if (onSelected != null)
        {
            onSelected(this);
        }

        if (View.autoHighlight)
        {
            if (isSelected && toggle)
            {
                Deselect();
            }
            else
            {
                Select();
            }
        }
    }

    

    protected virtual bool IsMissClick()
    {
        return View.deselectOnMiss && isSelected && !EventSystem.current.IsPointerOverGameObject();
    }

    /// <summary>
    /// Lets the owning grid raise OnElementDestroyed when this object is destroyed by any means.
    /// </summary>
    protected virtual void OnDestroy()
    {
        onElementDestroyed();
    }

    private void OnHover(bool isHover)
    {
        if(!View.autoHoverHighlight)
        {
            return;
        }

        if (isSelected)
        {
            return;
        }

        Hover(isHover);
    }

    /// <summary>
    /// Selects with the default fade only if not already selected; an already selected element is
    /// left as it is.
    /// </summary>
    public void SelectView()
    {
        if (isSelected)
        {
            return;
        }

        if (isSelected && toggle)
        {
            Deselect();
        }
        else
        {
            Select();
        }
    }

    /// <summary>
    /// Fades only the selection sprite to 0 and leaves isSelected unchanged; -1 means
    /// View.FadeTime.
    /// </summary>
    public void DeselectView(float time = -1f)
    {
        if (View.SelectionSprite == null)
        {
            return;
        }

        if (hlTweener != null)
        {
            hlTweener.Kill();
        }

        if (time == -1f)
        {
            time = View.FadeTime;
        }

        hlTweener = DOTween.To(() => View.SelectionSprite.alpha, a => View.SelectionSprite.alpha = a, 0f, time);
    }

    private DG.Tweening.Tweener hoverTweener;

    protected virtual bool isSelectable
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// onHover fires even without a hover sprite. The target is the sprite's authored alpha or 0:
    /// e.g. an authored 0.6 with the default 0.25 fade reaches 0.6 in a quarter second, and time 0
    /// sets it at once.
    /// </summary>
    public void Hover(bool hover, float time = -1f)
    {
        onHover(this, hover);
        if (View.HoverSprite == null)
        {
            return;
        }

        if (hoverTweener != null)
        {
            hoverTweener.Kill();
        }

        if (time == -1f)
        {
            time = View.FadeTime;
        }

        if (time == 0)
        {
            View.HoverSprite.alpha = hover ? (initialHoverAlpha) : 0;
            return;
        }
        hoverTweener = DOTween.To(() => View.HoverSprite.alpha, a => View.HoverSprite.alpha = a, hover ? (initialHoverAlpha) : 0, time);
    }

    public bool isSelected { get; protected set; }

    /// <summary>
    /// Marks the element selected even when no selection sprite exists, then fades the sprite to 1;
    /// it does not raise onSelected, which only the pointer handlers do.
    /// </summary>
    public virtual void Select(float time = -1f)
    {
        if (isSelected)
        {
            return;
        }

        isSelected = true;

        if (View.SelectionSprite == null)
        {
            return;
        }

        if (hlTweener != null)
        {
            hlTweener.Kill();
        }

        if (time == -1f)
        {
            time = View.FadeTime;
        }

        hlTweener = DOTween.To(() => View.SelectionSprite.alpha, a => View.SelectionSprite.alpha = a, 1, time);
    }

    /// <summary>
    /// Hover is cleared instantly on every call; only a selected element then fades its sprite,
    /// drops isSelected and raises onDeselected, which the grid relays as OnDeselectElement.
    /// </summary>
    public virtual void Deselect(float time = -1f)
    {
        Hover(false, 0f);

        if (!isSelected)
        {
            return;
        }

        DeselectView(time);

        isSelected = false;
        CallOnDeselected();
    }

    public abstract void Initialize(TData data);

    public virtual void EnableColliders(bool enable)
    {
        foreach (var cachedCollider in cachedColliders)
        {
            cachedCollider.enabled = enable;
        }
    }

    private DG.Tweening.Tweener hlTweener;

    private EventTrigger m_EventTrigger;
    /// <summary>
    /// Adds an EventTrigger through AddMissingComponent on first use and caches it.
    /// </summary>
    public EventTrigger cachedEventTrigger
    {
        get
        {
            if (m_EventTrigger == null)
            {
                m_EventTrigger = gameObject.AddMissingComponent<EventTrigger>();
            }
            return m_EventTrigger;
        }
    }

    public abstract void UpdateElementView();

    private GameObject m_GameObject;
    public GameObject cachedGameObject
    {
        get
        {
            if (m_GameObject == null)
            {
                m_GameObject = this.gameObject;
            }
            return m_GameObject;
        }
    }

    /// <summary>
    /// Stays -1 until InnerInitialize records the hover sprite's alpha, or 0 when there is no hover
    /// sprite.
    /// </summary>
    private float initialHoverAlpha = -1f;
}
