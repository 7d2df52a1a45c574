/*
 * Keeps a registry of objects that can draw debug GUI, each paired with its own draggable IMGUI
 * window. Registration hooks a DestroyNotifier so the entry is disposed and removed when its
 * GameObject is destroyed. The static accessor creates a host GameObject the first time it is used
 * if none exists, and Awake makes any scene instance the shared one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class OnGUIDebugManager : MonoBehaviour
{
    private static OnGUIDebugManager _instance;
    private static OnGUIDebugManager instance {
        get {
            // Lazy creation lets static calls work with no manager placed in the scene.
            if (_instance == null)
            {
                var go = new GameObject("DebugManager");
                _instance = go.AddComponent<OnGUIDebugManager>();
            }
            return _instance;
        }
    }

    public float guiSizeMultiplier = 1.0f;


    private IDictionary<IOnGUIDebugable, DebugWindow> debugableElements = new Dictionary<IOnGUIDebugable, DebugWindow>();

    private List<IOnGUIDebugable> removeByException = new List<IOnGUIDebugable>();


    private void Awake() {
        // The last instance to wake replaces whatever the static field held.
        _instance = this;
    }

    /// <summary>
    /// Show debug window for target debugableElement
    /// </summary>
    public static void Show(IOnGUIDebugable debugableElement)
    {
        DebugWindow window;
        // Elements that were never registered are silently ignored.
        if (instance.debugableElements.TryGetValue(debugableElement, out window))
        {
            window.debugOnGUI = true;
        }
    }

    public static void RegisterDebugElement(IOnGUIDebugable debugableElement)
    {

        // An element without a GameObject is refused with a warning, because the destroy hook
        // below needs one.
        if (debugableElement.gameObject == null)
        {
            Debug.LogWarning("Cannot register debugable, because it is already registered");
            return;
        }

        // Registering again replaces the old window with a fresh one, so state such as position
        // and scroll is reset.
        if (instance.debugableElements.ContainsKey(debugableElement))
        {
            instance.debugableElements.Remove(debugableElement);
        }

        instance.debugableElements.Add(debugableElement, new DebugWindow(debugableElement));

        // AddMissingComponent reuses an existing notifier, but each registration adds another
        // handler to its event.
        debugableElement.gameObject.AddMissingComponent<DestroyNotifier>().OnDestroyEvent += UnregisterDebugElement;
    }

    private static void UnregisterDebugElement(GameObject targetObject) {

        //get inherited interfaces because after Destroy(debugableObject) all casts become invalid
        IOnGUIDebugable[] debugableElements = targetObject.GetInterfaces<IOnGUIDebugable>();

        foreach (var debugableElement in debugableElements) {
            if (instance.debugableElements.ContainsKey(debugableElement))
            {
                var window = instance.debugableElements[debugableElement];
                if (window == null)
                {
                    Debug.LogError("Contains null window for key: " + debugableElement.GetType().Name);
                }
                else
                {
                    window.Dispose();
                    instance.debugableElements.Remove(debugableElement);
                }
            }
            else
            {
                Debug.LogWarning("Cannot unregister " + targetObject.name + " because list doesnt contains this element");
            }
        }
    }

    /// <summary>
    /// One window per registered element, holding its own rectangle, scroll position and visibility
    /// flag.
    /// </summary>
    internal class DebugWindow {
        int id { get; set; }
        IOnGUIDebugable debugElement { get; set; }

        public bool debugOnGUI { get; set; }

        private Rect windowRect = new Rect(20, 20, 400, 500);
        /// <summary>
        /// Shared counter that gives each window a distinct IMGUI id, starting at 1000, so
        /// GUI.Window calls do not clash.
        /// </summary>
        private static int cachedId = 1000;

        public DebugWindow(IOnGUIDebugable debugElement) {
            this.debugElement = debugElement;
            this.id = cachedId++;
        }

        public void DrawWindow() {
            // A disposed window has no element and draws nothing.
            if (debugElement == null)
            {
                return;
            }

            windowRect = GUI.Window(id, windowRect, InternalDrawWindow, debugElement.GetType().Name + " (" +debugElement.gameObject.name + ")");
        }

        private Vector2 scrollPosition;
        private void InternalDrawWindow(int windowId)
        {
            try
            {
                // The scroll view is sized just inside the window, 10 px narrower and 20 px
                // shorter, leaving room for the title bar.
                scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Width(windowRect.width - 10), GUILayout.Height(windowRect.height - 20));
                debugElement.OnGUIDebug();
                GUILayout.EndScrollView();
            }
            catch (Exception e)
            {

                // An exception in the element's drawing code is shown inside the window instead of
                // escaping the GUI pass.
                GUILayout.Label("Exception during drawing the GUI!");
                GUILayout.Label(e.StackTrace);
            }
            // An oversized drag rect makes the whole window area draggable.
            GUI.DragWindow(new Rect(0, 0, 10000, 10000));
        }

        public void Dispose() {
            debugElement = null;
        }
    }
}
