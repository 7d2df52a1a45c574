// The player's control (issue 9). In the HUD: the controls that UIMainHudControls shows by control mode (the look
// joystick in joystick mode, two swipe areas in swipe mode, the tilt sign and aim target in gyro mode; the move pad in
// quest) and the control mode button (the current mode's icon; pressing it switches the mode). The joystick, pad and
// swipe areas feed Standard Assets' virtual axes: "Mouse X"/"Mouse Y" turn the player's look, "Horizontal"/"Vertical"
// move it. In a location: a lantern in front of the player start that a tap lights or puts out, placed at the scene's
// SpawnPoint when the scene has loaded, and the water below the start.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using static Host.Inspector;

namespace Host
{
    public static partial class GameHost
    {
        static partial void BuildHudControlParts(Canvas canvas, Transform panels)
        {
            var hud = panels.GetComponentInChildren<MainHUDPanel>(true);
            hud.Contols = Controls(hud);
            ControlModeIcons(hud.ControlModeButton);
            Button(hud, "Gyro", hud.OnGyroClickHandler);
        }

        /// <summary>The controls that UIMainHudControls shows by control mode; the cave's HUD has them too.</summary>
        internal static UIMainHudControls Controls(Component hud)
        {
            var controls = Add<UIMainHudControls>(hud, "Controls");
            return controls.Set("_joystick", Stick(controls, "Joystick", "Mouse X", "Mouse Y", 700, "Look"))
                .Set("_dPad", Stick(controls, "DPad", "Horizontal", "Vertical", -700, "Move"))
                .Set("_tiltJoystick", Label(controls, "Tilt", "Tilt to look", 700))
                .Set("_target", Label(controls, "Target", "+", 0))
                .Set("_swipeControl", Swipe(controls, "LeftSwipe", -Screen.width / 4f))
                .Set("_secondSwipeControl", Swipe(controls, "RightSwipe", Screen.width / 4f));
        }

        /// <summary>One icon per control mode, labelled with the mode's name; the button shows the current one.</summary>
        internal static void ControlModeIcons(UIControlModeButton button)
        {
            foreach (var mode in new[] { ControlMode.Joystic, ControlMode.Swipe, ControlMode.Gyro })
            {
                var icon = Add<Image>(button, mode.ToString());
                Add<Text>(icon, "Label").text = mode.ToString();
                button.ButtonSettings.Add(new ControlModeButtonSettings { Mode = mode, Icon = icon });
            }
        }

        /// <summary>A control's rect at (x, y) on the canvas plane (canvas points from its centre), so its position is the
        /// screen point a touch on it reports.</summary>
        static RectTransform At(RectTransform rect, float x, float y)
        {
            rect.position = new Vector3(x, y, EntryScene.CanvasPlaneDistance);
            return rect;
        }

        static RectTransform Label(Component parent, string name, string text, float x)
        {
            var rect = At(Object(name, parent.transform, true).GetComponent<RectTransform>(), x, -300);
            Add<Text>(rect, "Label").text = text;
            return rect;
        }

        /// <summary>An on-screen stick whose knob is dragged up to 100 points from its centre.</summary>
        static RectTransform Stick(Component parent, string name, string horizontal, string vertical, float x, string text)
        {
            var rect = Label(parent, name, text, x);
            var stick = rect.gameObject.AddComponent<Joystick>();
            stick.horizontalAxisName = horizontal;
            stick.verticalAxisName = vertical;
            stick.MovementRange = 100;
            stick.Smooth = 10f;
            stick.Toggle = Object("Knob", rect, true).GetComponent<RectTransform>();
            return rect;
        }

        /// <summary>Half the screen as a swipe area for the look axes; its event trigger starts and ends a swipe.</summary>
        static RectTransform Swipe(Component parent, string name, float x)
        {
            var rect = At(Object(name, parent.transform, true).GetComponent<RectTransform>(), x, 0);
            rect.sizeDelta = new Vector2(Screen.width / 2f, Screen.height);
            var trigger = rect.gameObject.AddComponent<EventTrigger>();
            var swipe = rect.gameObject.AddComponent<SwipeControlModule>().Set("_horizontalAxisName", "Mouse X").Set("_verticalAxisName", "Mouse Y");
            Entry(trigger, EventTriggerType.PointerDown, swipe.OnPointerDown);
            Entry(trigger, EventTriggerType.PointerUp, swipe.OnPointerUp);
            Entry(trigger, EventTriggerType.PointerExit, swipe.OnPointerExit);
            return rect;
        }

        static void Entry(EventTrigger trigger, EventTriggerType type, UnityEngine.Events.UnityAction<BaseEventData> handler)
        {
            var entry = new EventTrigger.Entry { eventID = type };
            entry.callback.AddListener(handler);
            trigger.triggers.Add(entry);
        }

        static partial void BuildLocationControlParts(Location location, GameModeModel.Code mode, Locations world)
        {
            Object("SpawnPoint", location.transform).transform.position = new Vector3(0, 0, 6);

            var lantern = Add<CaveInteractableEventTrigger>(location, "Lantern");
            lantern.gameObject.AddComponent<BoxCollider>();
            lantern.gameObject.AddComponent<GoToSpawnPoint>();
            var light = Object("Light", lantern.transform);
            light.SetActive(false);
            lantern.OnInteract.AddListener(() => light.SetActive(!light.activeSelf));

            var water = Add<DetectWaterCollisions>(location, "Water");
            // In arcade the items lie all round the start (up to 80 away): the water lies below them all.
            water.transform.position = new Vector3(0, mode == GameModeModel.Code.Arcade ? -81 : -1, 0);
            water.GetComponent<BoxCollider>().size = new Vector3(60, 1, 60);
        }
    }
}
