/*
 * Turns pointer drags over a UI element into two CrossPlatformInputManager virtual axes. OnEnable
 * finds or registers the axes by their serialized names, and OnDrag writes the pointer delta into
 * them only while the module is active. A pointer down activates it; a pointer up, and a pointer
 * exit when enabled, deactivate it. LateUpdate zeroes both axes each frame, so an axis holds a
 * drag delta only until the end of the frame it was written in.
 */
using UnityEngine;
using thelab.mvc;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;

[RequireComponent(typeof(UnityEngine.EventSystems.EventTrigger))]
public class SwipeControlModule : View<App>, IDragHandler
{
    private RectTransform _cachedRectTransform;

    public RectTransform RectTransformCached
    {
        get
        {
            if (_cachedRectTransform == null)
            {
                _cachedRectTransform = GetComponent<RectTransform>();
            }
            return _cachedRectTransform;
        }
    }

    private bool _isActive;
    public bool IsActive
    {
        get { return _isActive; }
        set
        {
            // A repeated value is ignored; any real change zeroes both axes, so releasing the
            // pointer clears the last delta at once.
            if (_isActive == value)
            {
                return;
            }

            _isActive = value;
            // The axes are assigned in OnEnable, which must run before IsActive changes.
            _horizontalVirtualAxis.Update(0);
            _verticalVirtualAxis.Update(0);
        }
    }

    [SerializeField]
    private string _horizontalAxisName;
    [SerializeField]
    private string _verticalAxisName;

    private CrossPlatformInputManager.VirtualAxis _horizontalVirtualAxis;
    private CrossPlatformInputManager.VirtualAxis _verticalVirtualAxis;

    [SerializeField]
    private bool _poiterExitHandle = true;

    public void OnPointerDown(BaseEventData eventData)
    {
        var data = eventData as PointerEventData;

        if (IsActive)
        {
            return;
        }

        // Event data that is not pointer data is ignored.
        if (ReferenceEquals(data, null))
        {
            return;
        }

        IsActive = true;
    }

    public void OnPointerExit(BaseEventData eventData)
    {
        var data = eventData as PointerEventData;

        if (!IsActive || !_poiterExitHandle)
        {
            return;
        }

        if (ReferenceEquals(data, null))
        {
            return;
        }

        IsActive = false;
    }

    public void OnPointerUp(BaseEventData eventData)
    {
        var data = eventData as PointerEventData;

        if (!IsActive)
        {
            return;
        }

        if (ReferenceEquals(data, null))
        {
            return;
        }

        IsActive = false;
    }

    private void OnEnable()
    {
        // Reuses an axis that is already registered under this name, so others reading the axis
        // see these values; otherwise it creates and registers one.
        if (CrossPlatformInputManager.AxisExists(_horizontalAxisName))
            _horizontalVirtualAxis = CrossPlatformInputManager.VirtualAxisReference(_horizontalAxisName);
        else
        {
            _horizontalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(_horizontalAxisName);
            CrossPlatformInputManager.RegisterVirtualAxis(_horizontalVirtualAxis);
        }

        if (CrossPlatformInputManager.AxisExists(_verticalAxisName))
            _verticalVirtualAxis = CrossPlatformInputManager.VirtualAxisReference(_verticalAxisName);
        else
        {
            _verticalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(_verticalAxisName);
            CrossPlatformInputManager.RegisterVirtualAxis(_verticalVirtualAxis);
        }
    }

    void LateUpdate()
    {
        _horizontalVirtualAxis.Update(0);
        _verticalVirtualAxis.Update(0);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!IsActive)
        {
            return;
        }
        // The delta is the pointer movement since the previous drag event, in screen pixels.
        _horizontalVirtualAxis.Update(eventData.delta.x);
        _verticalVirtualAxis.Update(eventData.delta.y);
    }
}
