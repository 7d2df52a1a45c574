/*
 * Forwards drag events received on this object to the ScrollRect on this object or a parent, so
 * content that catches pointer events can still drive scrolling. Start overwrites any ScrollRect
 * assigned in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIDragScrollRect : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler, IInitializePotentialDragHandler
{
    public ScrollRect scrollRect;

    void Start()
    {
        scrollRect = GetComponentInParent<ScrollRect>();
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Disabling this component stops all four forwards.
        if (!enabled)
            return;

        scrollRect.OnDrag(eventData);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!enabled)
            return;

        scrollRect.OnBeginDrag(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!enabled)
            return;

        scrollRect.OnEndDrag(eventData);
    }

    public void OnInitializePotentialDrag(PointerEventData eventData)
    {
        if (!enabled)
            return;

        scrollRect.OnInitializePotentialDrag(eventData);
    }
}
