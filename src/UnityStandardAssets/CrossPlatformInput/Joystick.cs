using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandardAssets.CrossPlatformInput
{
    public class Joystick : thelab.mvc.View<App>,IDragHandler, IPointerUpHandler, IPointerDownHandler
    {
        public RectTransform Toggle;
        public GameObject Effect;

        public enum AxisOption
        {
            Both, // Use both
            OnlyHorizontal, // Only horizontal
            OnlyVertical // Only vertical
        }

        public float Smooth = 3f;
        public System.Collections.Generic.List<GameObject> ObjectsToDeactivate = new System.Collections.Generic.List<GameObject>();
        public int  MovementRange = 100;

        public AxisOption axesToUse = AxisOption.Both;
        // The options for the axes that the stick will use

        public string horizontalAxisName = "Horizontal";
        // The name given to the horizontal axis for the cross platform input
        public string verticalAxisName = "Vertical";
        // The name given to the vertical axis for the cross platform input


        Vector3 m_StartPos {
            get { return transform.position; }
        }

        bool m_UseX; // Toggle for using the x axis
        bool m_UseY; // Toggle for using the Y axis
        CrossPlatformInputManager.VirtualAxis m_HorizontalVirtualAxis; // Reference to the joystick in the cross platform input
        CrossPlatformInputManager.VirtualAxis m_VerticalVirtualAxis; // Reference to the joystick in the cross platform input
        
        void OnEnable()
        {
            CreateVirtualAxes();
        }

        Vector3 value;
        Vector2 dragDelta;
        
        void Start()
        {
            value = m_StartPos;
        }
        

        void Update()
        {
            foreach(var g in ObjectsToDeactivate)
            {
                // The listed objects stay active only while the knob sits exactly at its rest
                // point, so they hide for as long as it is off centre.
                g.SetActive(value == m_StartPos);
            }

            Vector3 joystickDelta = m_StartPos - value;
            joystickDelta = new Vector3(joystickDelta.x, -joystickDelta.y);
            joystickDelta /= MovementRange;

            // Handle position for X axis.
            if (m_UseX)
            {
                // Both sign flips give (value - start) / MovementRange, so a knob 50 right of rest
                // with a range of 100 targets 0.5.
                m_HorizontalVirtualAxis.Update(Mathf.MoveTowards(m_HorizontalVirtualAxis.GetValue, -joystickDelta.x, Smooth * Time.deltaTime));
            }

            // Handle position for Y axis.
            if (m_UseY)
            {
                m_VerticalVirtualAxis.Update(Mathf.MoveTowards(m_VerticalVirtualAxis.GetValue, joystickDelta.y, Smooth * Time.deltaTime));
            }
        }

        void CreateVirtualAxes()
        {
            m_UseX = axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyHorizontal;
            m_UseY = axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyVertical;

            if (m_UseX)
            {
                // check if axis has already been set
                if (CrossPlatformInputManager.AxisExists(horizontalAxisName))
                {
                    m_HorizontalVirtualAxis = CrossPlatformInputManager.VirtualAxisReference(horizontalAxisName);
                }
                else
                {
                    m_HorizontalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(horizontalAxisName);
                    CrossPlatformInputManager.RegisterVirtualAxis(m_HorizontalVirtualAxis);
                }
            }

            if (m_UseY)
            {

                if (CrossPlatformInputManager.AxisExists(verticalAxisName))
                {
                    m_VerticalVirtualAxis = CrossPlatformInputManager.VirtualAxisReference(verticalAxisName);
                }
                else
                {
                    m_VerticalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(verticalAxisName);
                    CrossPlatformInputManager.RegisterVirtualAxis(m_VerticalVirtualAxis);
                }
            }
           
        }

        public void OnDrag(PointerEventData data)
        {
            SetJoystickData(data);
        }

        public void OnPointerUp(PointerEventData data)
        {
            // Resetting value lets Update ease the axes back to zero and show the hidden objects
            // again.
            Toggle.position = m_StartPos; // Reset the joystick back to starting position
            dragDelta = Vector2.zero;
            value = m_StartPos;
        }

        public void OnPointerDown(PointerEventData data)
        {
            SetJoystickData(data);
        }
        
        void SetJoystickData(PointerEventData data)
        {
            Vector3 pos = Vector3.zero;

            // Dividing by the canvas scale factor turns pointer pixels into canvas units, the same
            // units as the start point.
            dragDelta = (Vector3)data.position / canvas.scaleFactor - ToScreenPoint(m_StartPos);

            if (m_UseX)
            {
                // The cast truncates toward zero, so the knob moves in whole units.
                int delta = (int)dragDelta.x;
                delta = Mathf.Clamp(delta, -MovementRange, MovementRange);
                pos.x = delta;
            }

            if (m_UseY)
            {
                int delta = (int)dragDelta.y;
                delta = Mathf.Clamp(delta, -MovementRange, MovementRange);
                pos.y = delta;
            }

            // The per-axis clamps alone allow a square; this trims it to a circle, so (100, 100)
            // with a range of 100 becomes about (70.7, 70.7).
            pos = Vector3.ClampMagnitude(pos, MovementRange);
            Toggle.localPosition = (m_StartPos + pos);

            value = Toggle.localPosition;

        }

        void OnDisable()
        {
            Toggle.position = m_StartPos; // Reset the joystick back to starting position
            dragDelta = Vector2.zero;
            value = m_StartPos;
            // Update no longer runs to ease the axes back, so they are zeroed here.
            if (m_UseX)
                m_HorizontalVirtualAxis.Update(0);
            if (m_UseY)
                m_VerticalVirtualAxis.Update(0);
        }


        Vector3 ToScreenPoint(Vector3 worldPosition)
        {

            return worldPosition.ToCanvasPoint(app.view.Panels.UICamera, app.view.Panels.CanvasRect);
        }

       Canvas canvas { get { return app.view.Panels.Canvas; } }
    }
}
