// _entry's part for the player's control (issue 9): the player's head is the main camera (taps and the HUD look
// through it), its body a collider under a rigidbody with drag, kept upright, its look sensitivity, the orbit radius that arcade
// turns it on, and the camera's focus effect (the field of view widens while control is frozen); the UI camera sees
// the HUD's canvas plane, whose rect is the screen's, so a touch's pixels are canvas points.
using UnityEngine;

namespace Host
{
    public static partial class EntryScene
    {
        /// <summary>The distance of the HUD's canvas plane in front of the UI camera, at which a canvas point is its pixel.</summary>
        public static float CanvasPlaneDistance => Screen.height / 2f / Mathf.Tan(30f * Mathf.Deg2Rad);

        static partial void BuildControlParts(App app)
        {
            var player = app.view.Game.Player;
            var head = player.PlayerCamera;
            head.tag = "MainCamera";
            player.PlayeRigidbody.drag = 5f;
            player.gameObject.AddComponent<SphereCollider>();
            var upright = player.gameObject.AddComponent<FreezeRotation>();
            upright.FreezeX = upright.FreezeZ = true;
            player.BasicSensitivity = new Vector2(0.5f, 0.5f);
            player.SensitivitySources = new[]
            {
                new PlayerView.LookSensitivityByMode { Mode = GameModeModel.Code.Arcade, Source = PlayerView.SensitivitySource.FromConfig },
                new PlayerView.LookSensitivityByMode { Mode = GameModeModel.Code.Quest, Source = PlayerView.SensitivitySource.FromConfig },
            };
            player.SphereRotatorCashed.RSphere = 2f;
            var gvr = head.GetComponent<GvrHead>();
            gvr.MinVerticalAngle = -60f;
            gvr.MaxVerticalAngle = 60f;
            gvr.CameraSmooth = 5f;

            var effects = head.gameObject.AddComponent<PlayerCameraEffectsView>();
            effects.IncreasedFOV = 75f;
            effects.FocusFadeDuration = 0.5f;
            player.OnControlDisabled.AddListener(effects.EnableFocusFilter);
            player.OnGyroControlEnabled.AddListener(effects.DisableFocusFilter);
            player.OnGyroControlDisabled.AddListener(effects.DisableFocusFilter);

            app.view.Panels.CanvasRect.sizeDelta = new Vector2(Screen.width, Screen.height);
        }
    }
}
