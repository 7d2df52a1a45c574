// Player control on a loaded level: move and look, the control mode, tapping a world object, the scene helpers (issue 9).
using Host;
using UnityEngine;
using Xunit;

public class ControlTests
{
    [Fact]
    public void ThePadMovesThePlayerAlongItsLookAndTheJoystickTurnsIt()
    {
        var app = Play.Level("QuestPage/Card1");
        var player = app.view.Game.Player.transform;
        var start = player.position;
        // The player starts facing +z. An upward pad drag moves it forward along z, with x
        // unchanged to 2 places.
        Assert.Null(Commands.Drag("DPad", new Vector2(0, 100), 1));
        Assert.True(player.position.z - start.z > 0.1f);
        Assert.Equal(start.x, player.position.x, 2);

        // A rightward joystick drag turns the yaw to between 5 and 90 degrees.
        Assert.Null(Commands.Drag("Joystick", new Vector2(100, 0), 0.5f));
        Assert.InRange(player.eulerAngles.y, 5f, 90f);
        var camera = app.view.Game.Player.PlayerCamera;
        // The Items layer is culled at the player's ItemsVisibleDistance.
        Assert.Equal(app.model.Game.Player.ItemsVisibleDistance, camera.layerCullDistances[LayerMask.NameToLayer("Items")]);

        // The pad hidden while held (as the HUD hides its controls) leaves its axes at rest: the player stops.
        var pad = Play.Panel<MainHUDPanel>().Contols.transform.Find("DPad");
        pad.GetComponent<UnityStandardAssets.CrossPlatformInput.Joystick>().OnPointerDown(
            new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) { position = (Vector2)pad.position + new Vector2(0, 100) });
        Commands.Wait(0.5f);
        pad.gameObject.SetActive(false);
        Commands.Wait(1f);
        // The 1 s after hiding the pad lets any movement settle. The next 0.5 s must then move the
        // player by less than 0.01.
        var stop = player.position;
        Commands.Wait(0.5f);
        Assert.True(Vector3.Distance(stop, player.position) < 0.01f);
    }

    [Fact]
    public void InArcadeTheLookOrbitsThePlayerRoundTheStart()
    {
        var app = Play.Level("ArcadePage/Card1");
        var camera = app.view.Game.Player.PlayerCamera.transform;
        // In arcade the camera starts 2 from the origin. Looking right moves it along that circle:
        // x grows past 0.3 and the distance stays 2. The pad is hidden.
        Assert.Equal(new Vector3(0, 0, 2), camera.position);
        Assert.Null(Commands.Drag("Joystick", new Vector2(100, 0), 1));
        Assert.True(camera.position.x > 0.3f);
        Assert.Equal(2f, camera.position.magnitude, 2);
        Assert.False(Play.Panel<MainHUDPanel>().Contols.transform.Find("DPad").gameObject.activeSelf);
    }

    [Fact]
    public void TheGyroButtonStepsThroughTheModesWhichAreSavedAndFreezingStopsTheControl()
    {
        var app = Play.Level("QuestPage/Card1");
        var controls = Play.Panel<MainHUDPanel>().Contols.transform;
        Assert.True(controls.Find("Joystick").gameObject.activeSelf);
        // The first click moves the mode from joystick to Swipe. Swipe is saved in the settings
        // data, swaps the joystick for LeftSwipe, and shows the Swipe icon on the button.
        Play.Click("MainHUD/Gyro");
        Assert.Equal(ControlMode.Swipe, app.model.Game.Player.ControlMode);
        Assert.Equal(ControlMode.Swipe, app.model.Data.Settings.GetData().ControlMode);
        Assert.False(controls.Find("Joystick").gameObject.activeSelf);
        Assert.True(controls.Find("LeftSwipe").gameObject.activeSelf);
        Assert.True(Play.Panel<MainHUDPanel>().ControlModeButton.transform.Find("Swipe").gameObject.activeSelf);

        var player = app.view.Game.Player.transform;
        // A 40 pixel swipe turns the player by 10 to 30 degrees.
        Assert.Null(Commands.Drag("LeftSwipe", new Vector2(40, 0)));
        Assert.InRange(player.eulerAngles.y, 10f, 30f);

        // The second click gives Gyro, which shows Tilt and enables the camera's GvrHead.
        Play.Click("MainHUD/Gyro");
        Assert.Equal(ControlMode.Gyro, app.model.Game.Player.ControlMode);
        Assert.True(controls.Find("Tilt").gameObject.activeSelf);
        Assert.True(app.view.Game.Player.PlayerCamera.GetComponent<GvrHead>().enabled);
        // Turns on gyro support and sets a head yaw of 20. Both are reset in finally, so a failed
        // assert leaves no gyro for later tests.
        SystemInfo.supportsGyroscope = true;
        GvrViewer.Instance.HeadPose.Orientation = Quaternion.Euler(0, 20, 0);
        try
        {
            Commands.Wait(2);
            // Precision 0 compares the yaw rounded to whole degrees.
            Assert.Equal(40f, app.view.Game.Player.PlayerCamera.transform.localEulerAngles.y, 0);
        }
        finally
        {
            SystemInfo.supportsGyroscope = false;
            GvrViewer.Instance.HeadPose.Orientation = Quaternion.identity;
        }

        var look = app.view.Game.Player.GetComponent<PlayerCharacterController>();
        var camera = app.view.Game.Player.PlayerCamera;
        // Freezing disables the look controller and widens the field of view to 75 within 0.6 s.
        // Releasing restores it to 60.
        app.controller.Game.Player.FreezeControl();
        Commands.Wait(0.6f);
        Assert.False(look.enabled);
        Assert.Equal(75f, camera.fieldOfView, 1);
        app.controller.Game.Player.ReleaseControl();
        Commands.Wait(0.6f);
        Assert.True(look.enabled);
        Assert.Equal(60f, camera.fieldOfView, 1);

        // Reloading the level without fresh prefs keeps the saved Gyro mode.
        app = Play.Level("QuestPage/Card1", freshPrefs: false);
        Assert.Equal(ControlMode.Gyro, app.model.Game.Player.ControlMode);
    }

    [Fact]
    public void ATapOnTheLanternPlacedAtTheSpawnPointLightsIt()
    {
        Play.Level("QuestPage/Card1");
        var lantern = GameObject.Find("Lantern").transform;
        // The lantern is placed at the spawn point. A tap lights it within 0.1 s.
        Assert.Equal(GameObject.Find("SpawnPoint").transform.position, lantern.position);
        Assert.Null(Commands.Tap("Lantern"));
        Commands.Wait(0.1f);
        Assert.True(lantern.Find("Light").gameObject.activeSelf);
    }

    class WaterProbe : MonoBehaviour
    {
        /// <summary>
        /// Stays null until the first call, so the first assert also proves the message arrived.
        /// setInWater has no caller in the code, so it is reached by name, as Unity messages reach
        /// private methods.
        /// </summary>
        public bool? InWater;
        void setInWater(bool inWater) => InWater = inWater;
    }

    [Fact]
    public void TheWaterTellsThePlayerWhenItEntersAndLeavesAndThePlayerStaysUpright()
    {
        var app = Play.Level("QuestPage/Card1");
        app.controller.Game.Player.FreezeControl();
        // A 30 degree pitch is levelled to 0 within 0.1 s, while the 50 degree yaw is kept.
        app.view.Game.Player.transform.rotation = Quaternion.Euler(30, 50, 0);
        Commands.Wait(0.1f);
        Assert.Equal(0f, app.view.Game.Player.transform.eulerAngles.x, 2);
        Assert.Equal(50f, app.view.Game.Player.transform.eulerAngles.y, 2);

        var box = GameObject.Find("Water").GetComponent<BoxCollider>();
        Assert.True(box.isTrigger);
        // Relative to the Water object, the trigger spans 60 by 60 across and y from -3 to 0. This
        // is what places -2 inside it and 3 outside it.
        Assert.Equal(new Vector3(60, 3, 60), box.size);
        Assert.Equal(-1.5f, box.center.y);

        var player = app.view.Game.Player;
        // The probe sits on the camera's object, where it receives the enter and leave calls.
        var probe = player.PlayerCamera.gameObject.AddComponent<WaterProbe>();
        player.transform.position = new Vector3(0, -2, 0);
        Commands.Wait(0.1f);
        Assert.True(probe.InWater);
        player.transform.position = new Vector3(0, 3, 0);
        Commands.Wait(0.1f);
        Assert.False(probe.InWater);
    }

    [Fact]
    public void InTheCaveTheGyroButtonReleasesTheControlThenThePadWalksAndTheSwipeTurns()
    {
        var app = Play.Start();
        Play.Click("Cave");
        Assert.True(Engine.RunUntil(() => Play.Panel<CaveHudPanel>() != null && Play.Panel<CaveHudPanel>().isVisible
            && !app.controller.Panels.PreloadPanel.PanelWidget.isVisible, 300));
        var player = app.view.Cave.Player.cachedTransform;
        var start = player.position;

        // In the cave the first Gyro click gives Swipe. The pad then walks more than 1 along z,
        // and a 40 pixel swipe turns the player by 10 to 90 degrees.
        Play.Click("CaveHud/Gyro");
        Assert.Equal(ControlMode.Swipe, app.model.Game.Player.ControlMode);
        Assert.Null(Commands.Drag("DPad", new Vector2(0, 100), 1));
        Assert.True(player.position.z - start.z > 1f);
        Assert.Null(Commands.Drag("CaveHud/Controls/LeftSwipe", new Vector2(40, 0)));
        Assert.InRange(player.eulerAngles.y, 10f, 90f);
    }
}
