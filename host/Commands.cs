// The phone's screen and touch, as typed commands (see README, "Commands"): each goes through the
// path a touch or a key takes in Unity (the EventSystem's handlers, LeanTouch, Input).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using DoozyUI;
using Lean.Touch;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static class Commands
    {
        /// <summary>Runs one command line, writing what it answers; false once the player quits.</summary>
        public static bool Execute(string line, TextWriter output)
        {
            // set takes the rest of the line as its value, spaces and all.
            var words = line.Trim().Split((char[])null, line.TrimStart().StartsWith("set ") ? 3 : int.MaxValue, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            string error = null;
            try
            {
                switch (words[0] + "/" + words.Length)
                {
                    case "quit/1": return false;
                    case "screen/1": output.Write(Screen()); break;
                    case "click/2": error = Click(words[1]); break;
                    case "tap/2": error = Tap(words[1]); break;
                    case "tap/3": error = Tap(new Vector2(Number(words[1]), Number(words[2]))); break;
                    case "swipe/5": Swipe(new Vector2(Number(words[1]), Number(words[2])), new Vector2(Number(words[3]), Number(words[4]))); break;
                    case "drag/4": error = Drag(words[1], new Vector2(Number(words[2]), Number(words[3]))); break;
                    case "drag/5": error = Drag(words[1], new Vector2(Number(words[2]), Number(words[3])), Number(words[4])); break;
                    case "set/3": error = Set(words[1], words[2].Trim()); break;
                    case "key/2": error = Key(words[1]); break;
                    case "wait/2": Wait(Number(words[1])); break;
                    default: error = "unknown command: " + line.Trim(); break;
                }
            }
            catch (FormatException) { error = "unknown command: " + line.Trim(); } // a word where a number goes
            if (error != null) output.WriteLine(error);
            return true;
        }

        static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

        /// <summary>The visible DoozyUI elements, the visible texts and images (an image by its sprite), the fields (with a colour other than the default) and the active buttons.</summary>
        public static string Screen()
        {
            var text = new StringBuilder();
            foreach (var element in UnityEngine.Object.FindObjectsOfType<UIElement>().Where(e => e.isVisible))
                text.AppendLine("panel  " + element.elementName);
            foreach (var label in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.isActiveAndEnabled && t.text != "" && Seen(t.transform)))
                text.AppendLine("text   " + Path(label.transform) + ": " + label.text);
            foreach (var image in UnityEngine.Object.FindObjectsOfType<Image>().Where(i => i.isActiveAndEnabled && i.sprite != null && Seen(i.transform)))
                text.AppendLine("image  " + Path(image.transform) + ": " + image.sprite.name + (image.material.color.a < 1 ? "  faded" : ""));
            foreach (var field in UnityEngine.Object.FindObjectsOfType<Selectable>().Where(f => (f is Slider || f is InputField) && f.isActiveAndEnabled))
                text.AppendLine("field  " + Path(field.transform) + " = " + (field is Slider slider ? slider.value.ToString(CultureInfo.InvariantCulture) : ((InputField)field).text)
                    + (field.colors.normalColor == ColorBlock.defaultColorBlock.normalColor ? "" : "  colour " + Colour(field.colors.normalColor)));
            if (Camera.main != null)
                text.AppendLine("camera " + Camera.main.transform.position.ToString("F1") + " facing " + Camera.main.transform.eulerAngles.ToString("F0"));
            foreach (var button in Clickables())
                text.AppendLine("button " + Path(button.transform));
            return text.ToString();
        }

        /// <summary>False under a CanvasGroup faded out to nothing.</summary>
        static bool Seen(Transform t) => t == null || (t.GetComponent<CanvasGroup>() == null || t.GetComponent<CanvasGroup>().alpha > 0) && Seen(t.parent);

        static string Colour(Color c) => string.Format(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##} {2:0.##}", c.r, c.g, c.b);

        static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

        static IEnumerable<GameObject> Clickables() =>
            UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()
                .Where(b => b is IPointerClickHandler && b.isActiveAndEnabled && (!(b is Selectable s) || s.IsInteractable()))
                .Select(b => b.gameObject).Distinct();

        /// <summary>The active object whose name, or path ending such as TopOther/Exit, is name.</summary>
        static GameObject Find(IEnumerable<GameObject> candidates, string name, out string error)
        {
            var found = candidates.Where(g => g.activeInHierarchy && ("/" + Path(g.transform)).EndsWith("/" + name)).ToList();
            error = found.Count == 0 ? "nothing named " + name
                : found.Count > 1 ? name + " is ambiguous: " + string.Join(", ", found.Select(g => Path(g.transform))) : null;
            return error == null ? found[0] : null;
        }

        static IEnumerable<GameObject> Objects() => UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject);

        static PointerEventData Pointer(Vector2 position) => new PointerEventData(EventSystem.current) { position = position };

        /// <summary>The topmost raycast target at the point, by the EventSystem's raycast; null when there is none or it is one of
        /// target's parents, drawn under it (the host's buttons have no graphic of their own).</summary>
        static GameObject Over(Vector2 point, GameObject target = null)
        {
            var hits = new List<RaycastResult>();
            EventSystem.current?.RaycastAll(Pointer(point), hits); // none in a world without one, as in Unity
            var top = hits.Select(h => h.gameObject).FirstOrDefault();
            return top == null || target != null && target.transform.IsChildOf(top.transform) ? null : top;
        }

        /// <summary>Pointer down, up and click, as a touch on the object does.</summary>
        static void Press(GameObject target, PointerEventData data)
        {
            ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(target, data, (h, d) => h.OnPointerDown((PointerEventData)d));
            ExecuteEvents.ExecuteHierarchy<IPointerUpHandler>(target, data, (h, d) => h.OnPointerUp((PointerEventData)d));
            ExecuteEvents.Execute<IPointerClickHandler>(target, data, (h, d) => h.OnPointerClick((PointerEventData)d));
        }

        /// <summary>Presses the named button as a touch on it does, unless a raycast target drawn over it takes the touch.</summary>
        public static string Click(string name)
        {
            var target = Find(Clickables(), name, out var error);
            if (target == null) return error;
            var block = Over(target.transform.position, target);
            Press(block ?? target, Pointer(target.transform.position));
            return block == null ? null : name + " is under " + Path(block.transform);
        }

        /// <summary>A tap at a screen point; a UI raycast target there (the canvas's points are from the screen's centre) takes it.</summary>
        public static string Tap(Vector2 screenPoint)
        {
            var point = screenPoint - new Vector2(UnityEngine.Screen.width, UnityEngine.Screen.height) / 2;
            var block = Over(point);
            if (block != null)
            {
                Press(block, Pointer(point));
                return "the tap is under " + Path(block.transform);
            }
            Contacts.MouseDown(screenPoint);
            LeanTouch.SimulateTap(screenPoint);
            return null;
        }

        /// <summary>A tap at the screen point of the named world object under the main camera.</summary>
        public static string Tap(string name)
        {
            var target = Find(Objects(), name, out var error);
            if (target == null) return error;
            if (Camera.main == null) return "no main camera";
            return Tap(Camera.main.WorldToScreenPoint(target.transform.position));
        }

        public static void Swipe(Vector2 from, Vector2 to) => LeanTouch.SimulateSwipe(from, to);

        /// <summary>Pointer down on the named UI object, a drag by delta pixels, held for that many seconds (else a frame), pointer up.</summary>
        public static string Drag(string name, Vector2 delta, float seconds = 0f)
        {
            var target = Find(Objects(), name, out var error);
            if (target == null) return error;
            Vector2 start = target.transform.position;
            var data = Pointer(start);
            ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(target, data, (h, d) => h.OnPointerDown((PointerEventData)d));
            ExecuteEvents.ExecuteHierarchy<IBeginDragHandler>(target, data, (h, d) => h.OnBeginDrag((PointerEventData)d));
            data.delta = delta;
            data.position = start + delta;
            ExecuteEvents.ExecuteHierarchy<IDragHandler>(target, data, (h, d) => h.OnDrag((PointerEventData)d));
            if (seconds > 0f) Wait(seconds); else Engine.Step();
            ExecuteEvents.ExecuteHierarchy<IEndDragHandler>(target, data, (h, d) => h.OnEndDrag((PointerEventData)d));
            ExecuteEvents.ExecuteHierarchy<IPointerUpHandler>(target, data, (h, d) => h.OnPointerUp((PointerEventData)d));
            return null;
        }

        /// <summary>Sets the named active Slider's value or InputField's text, as a player's edit does.</summary>
        public static string Set(string name, string value)
        {
            var fields = UnityEngine.Object.FindObjectsOfType<Selectable>().Where(s => s is Slider || s is InputField);
            var target = Find(fields.Select(s => s.gameObject), name, out var error);
            if (target == null) return error;
            var slider = target.GetComponent<Slider>();
            if (slider != null) slider.value = Number(value);
            else target.GetComponent<InputField>().text = value;
            return null;
        }

        /// <summary>The key is down for one frame; keys joined by + (W+G) are down together.</summary>
        public static string Key(string name)
        {
            var keys = new List<KeyCode>();
            foreach (var part in name.Split('+'))
            {
                if (!Enum.TryParse(part, true, out KeyCode key)) return "no key " + part;
                keys.Add(key);
            }
            keys.ForEach(k => Input.SetKey(k, true));
            Engine.Step();
            keys.ForEach(k => Input.SetKey(k, false));
            return null;
        }

        /// <summary>Runs frames for that many seconds of the clock (unscaled, so a paused game waits too).</summary>
        public static void Wait(float seconds)
        {
            var end = Time.unscaledTime + seconds;
            while (Time.unscaledTime + 1e-4f < end && !Engine.IsQuitRequested) Engine.Step();
        }
    }
}
