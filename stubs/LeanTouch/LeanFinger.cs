// Stand-in for Lean Touch's LeanFinger: one finger touching the screen.
using UnityEngine;

namespace Lean.Touch
{
    public class LeanFinger
    {
        public Vector2 StartScreenPosition;

        public Vector2 ScreenPosition;

        // Set once the finger has left the screen; it stays in LeanTouch.Fingers until the next frame.
        public bool Up;

        // How far the finger has moved since it touched down.
        public Vector2 SwipeDelta
        {
            get { return ScreenPosition - StartScreenPosition; }
        }
    }
}
