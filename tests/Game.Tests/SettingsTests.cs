// Settings, sound and language (issue "Settings, sound and language").
using System.Linq;
using DarkTonic.MasterAudio;
using Host;
using I2.Loc;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks the settings panel, sound and device settings. The language is chosen from the system
/// language or the selector, and the sound and music sliders set the audio library's volumes.
/// Listener modes mute sound groups and switch the menu ambience. Persistence is tested by calling
/// Play.Start(freshPrefs: false) a second time: it keeps the same prefs file, so the second start
/// reads what the first one saved.
/// </summary>
public class SettingsTests
{
    [Fact]
    public void LanguageFollowsTheSelectorTheTermsAndComesBackAtTheNextStart()
    {
        var device = Application.systemLanguage;
        Application.systemLanguage = SystemLanguage.Ukrainian;
        // The system language is changed only for the first start and is restored even if the
        // start fails.
        try { Play.Start(); } finally { Application.systemLanguage = device; }
        Play.Click("Settings");
        Play.Frames(30);
        var text = Play.Panel<SettingsMenuPanel>().LanguageSelector.LanguageText;
        Assert.Equal("Русский", text.text);
        Assert.Equal("Восстановить покупки?", ScriptLocalization.Get("UI/Screens/Main/Restore"));

        Play.Click("Next");
        Assert.Equal("English", text.text);
        Assert.Equal("Restore purchases?", ScriptLocalization.Get("UI/Screens/Main/Restore"));
        // A term with no translation comes back as its own key.
        Assert.Equal("No/Such/Term", ScriptLocalization.Get("No/Such/Term"));

        var app = Play.Start(freshPrefs: false);
        Assert.Equal(Localization.English, app.model.Settings.CurrentLocalization);
        Assert.Equal("English (United States)", LocalizationManager.CurrentLanguage);
    }

    [Fact]
    public void SoundAndMusicSlidersAreSavedAppliedAndComeBackAtTheNextStart()
    {
        var app = Play.Start();
        Play.Click("Settings");
        Play.Frames(30);
        // Set returns null on success; the slider runs 0 to 100, so 35 becomes a master volume of
        // 0.35.
        Assert.Null(Commands.Set("UISoundSelector/Slider", "35"));
        Assert.Null(Commands.Set("UIMusicSelector/Slider", "0"));
        Assert.Equal(0.35f, MasterAudio.MasterVolumeLevel, 3);
        Assert.Equal(0f, MasterAudio.PlaylistMasterVolume, 3);
        Assert.Contains("0.35", PlayerPrefs.GetString(DataModel.SETTINGS));

        // The volumes are reset here, so the asserts after the restart prove they were reloaded
        // from prefs.
        MasterAudio.MasterVolumeLevel = MasterAudio.PlaylistMasterVolume = 1;
        app = Play.Start(freshPrefs: false);
        Assert.Equal(0.35f, MasterAudio.MasterVolumeLevel, 3);
        Assert.Equal(0f, MasterAudio.PlaylistMasterVolume, 3);
        Play.Click("Settings");
        Play.Frames(30);
        Assert.Equal(35, Play.Panel<SettingsMenuPanel>().SoundSelector.SoundSlider.value, 3);
    }

    [Fact]
    public void ListenerModesSwitchTheSoundGroupsAndTheMenuAmbience()
    {
        var app = Play.Start();
        var ambient = GameObject.Find("MenuAmbient");
        Assert.True(ambient.activeSelf);
        // At the menu the ambience plays and the Game group is muted.
        Assert.Contains("Game", MasterAudio.MutedGroups);

        app.model.Game.ResumeGame();
        Assert.False(ambient.activeSelf);
        Assert.DoesNotContain("Game", MasterAudio.MutedGroups);
        app.controller.Sounds.PlaySoundAndForget("Game", "GA-CoinsFly");
        // The clip just played in the Game group is not muted.
        Assert.False(MasterAudio.Played.Last().Muted);

        app.controller.Sounds.SetListenerMode(SoundsModel.ListenerMode.Cave);
        Assert.Contains("Game", MasterAudio.MutedGroups);
        Assert.DoesNotContain("Cave", MasterAudio.MutedGroups);
        app.model.Game.PauseGame();
        Assert.True(ambient.activeSelf);
        Assert.Contains("Cave", MasterAudio.MutedGroups);
        // Time.timeScale is reset after PauseGame, so later tests in the process do not start with
        // time stopped.
        Time.timeScale = 1;
    }

    [Fact]
    public void SoundIntervalPlaysOneClipAfterEachRandomPause()
    {
        // Seed 7 fixes the random pauses.
        UnityEngine.Random.InitState(7);
        var app = Play.Start();
        var source = GameObject.Find("MenuAmbient").GetComponent<AudioSource>();
        Commands.Wait(200);
        var plays = source.Plays;
        Assert.True(plays.Count >= 5);
        Assert.Single(plays.Select(p => p.Clip).Distinct());
        // Each pause is the next start minus the previous start minus the clip's length: starts at
        // 0 and 40 with a 12 s clip give a 28 s pause.
        var pauses = plays.Zip(plays.Skip(1), (a, b) => b.StartTime - a.StartTime - a.Clip.length).ToList();
        Assert.All(pauses, p => Assert.InRange(p, 5f, 30f));
        // More than one distinct pause shows that the pauses really vary.
        Assert.True(pauses.Distinct().Count() > 1);

        app.model.Game.ResumeGame();
        int count = plays.Count;
        Commands.Wait(100);
        // Once the game is resumed, the menu ambience plays no more clips.
        Assert.Equal(count, plays.Count);
    }

    [Fact]
    public void DeviceSettingsFollowTheConfigurationAndTheModel()
    {
        var app = Play.Start();
        var settings = app.model.Settings;
        Assert.Equal(app.model.Data.Configuration.General.GetFrameRate(TargetFPS.UI), Application.targetFrameRate);
        Assert.Equal(0, QualitySettings.vSyncCount);
        // A value of -1 is Unity's SleepTimeout.NeverSleep.
        Assert.Equal(-1, Screen.sleepTimeout);
        Assert.Equal(app.model.Data.Configuration.General.IsFpsHUDActive, settings.IsFpsHUDActive);

        app.controller.Settings.SetFrameRate(app.model.Data.Configuration.General.GetFrameRate(TargetFPS.Game));
        // The game's frame rate of 60 comes with vsync switched on.
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Equal(1, QualitySettings.vSyncCount);
        app.controller.Settings.SetVrActive(settings.NextVrActive);
        Assert.True(settings.IsVRActive);
        Assert.Equal("ВКЛ.", settings.VRActiveToString);
    }
}
