// Stand-in for Lean Touch's LeanTouch: raises finger events when the host or a test reports a touch (SimulateFinger*).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Touch
{
    public class LeanTouch : MonoBehaviour
    {
        // Fingers on the screen; a released one stays until the next frame.
        public static List<LeanFinger> Fingers = new List<LeanFinger>();

        public static event Action<LeanFinger> OnFingerDown;

        public static event Action<LeanFinger> OnFingerTap;

        public static event Action<LeanFinger> OnFingerSwipe;

        // Pixels a finger must move between down and up to count as a swipe rather than a tap.
        public float SwipeThreshold = 50f;

        private static LeanTouch _instance;

        // While disabled, no finger events are raised.
        public static LeanTouch Instance
        {
            get
            {
                if (_instance == null)
                {
                    // A fresh world (first use or after Engine.Reset()): fingers of the old one are dropped.
                    Fingers.Clear();
                    var go = new GameObject("[LeanTouch]");
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<LeanTouch>();
                }
                return _instance;
            }
        }

        private void Awake()
        {
            if (_instance == null) _instance = this;
        }

        private void Update()
        {
            Fingers.RemoveAll(f => f.Up);
        }

        // Stand-in only: a finger touches the screen at screenPosition.
        public static LeanFinger SimulateFingerDown(Vector2 screenPosition)
        {
            var touch = Instance;
            var finger = new LeanFinger { StartScreenPosition = screenPosition, ScreenPosition = screenPosition };
            Fingers.Add(finger);
            if (touch.isActiveAndEnabled && OnFingerDown != null) OnFingerDown(finger);
            return finger;
        }

        // Stand-in only: the first finger still down leaves the screen at screenPosition, a tap or a swipe by how far it moved.
        public static LeanFinger SimulateFingerUp(Vector2 screenPosition)
        {
            var touch = Instance;
            var finger = Fingers.Find(f => !f.Up);
            if (finger == null) return null;
            finger.ScreenPosition = screenPosition;
            finger.Up = true;
            if (!touch.isActiveAndEnabled) return finger;
            var handler = finger.SwipeDelta.magnitude >= touch.SwipeThreshold ? OnFingerSwipe : OnFingerTap;
            if (handler != null) handler(finger);
            return finger;
        }

        // Stand-in only: a tap at screenPosition.
        public static LeanFinger SimulateTap(Vector2 screenPosition)
        {
            SimulateFingerDown(screenPosition);
            return SimulateFingerUp(screenPosition);
        }

        // Stand-in only: a swipe from one screen position to another.
        public static LeanFinger SimulateSwipe(Vector2 from, Vector2 to)
        {
            SimulateFingerDown(from);
            return SimulateFingerUp(to);
        }
    }
}
