// The start (issue "The start"): boot, panels, loading screen, quit, save and reload, reset.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void BootLoadsSavesAndSettingsThenShowsTheMainMenuAfterTheLoadingScreen()
    {
        var app = Play.Start();
        // With fresh prefs, the starting balance equals the configured default resources.
        var start = app.model.Data.Configuration.General.GetDefaultResources();
        Assert.Equal(start.Coins, app.model.Data.Currency.GetCoins());
        Assert.Equal(Localization.English, app.model.Settings.CurrentLocalization);
        // After boot, the loading screen is hidden and the main menu is the current panel.
        Assert.False(app.controller.Panels.PreloadPanel.PanelWidget.isVisible);
        Assert.Same(Play.Panel<MainMenuPanel>(), app.view.Panels.GetCurrentPanel());
        Assert.True(Object.FindObjectOfType<UITopWidget>().MainUITopElements.isVisible);
    }

    [Fact]
    public void SettingsAndBackReturnToTheMainMenu()
    {
        var app = Play.Start();
        app.controller.Panels.MoveOntoPrevious(Play.Panel<MainMenuPanel>()); // no earlier panel yet
        Assert.True(Play.Panel<MainMenuPanel>().isVisible);
        Play.Click("Settings");
        Play.Frames(30);
        Assert.True(Play.Panel<SettingsMenuPanel>().isVisible);
        Assert.False(Play.Panel<MainMenuPanel>().isVisible);
        var top = Object.FindObjectOfType<UITopWidget>();
        // Away from the main menu, the top bar shows its other element group; Back switches it to
        // the main group again.
        Assert.True(top.OtherUITopElements.isVisible);

        Play.Click("Back");
        Play.Frames(30);
        Assert.True(Play.Panel<MainMenuPanel>().isVisible);
        Assert.False(Play.Panel<SettingsMenuPanel>().isVisible);
        Assert.True(top.MainUITopElements.isVisible);
        Assert.False(top.OtherUITopElements.isVisible);
    }

    [Fact]
    public void LoadingScreenFollowsTheSceneLoadingAndHidesWhenItEnds()
    {
        var app = Play.Start();
        var preload = app.controller.Panels.PreloadPanel;
        var bar = new List<float>();
        var loading = new List<float>();
        // Loading the UI scene shows the preload panel at once.
        app.model.Scenes.LoadUI();
        Assert.True(preload.PanelWidget.isVisible);
        // Progress is sampled once per frame until the panel hides. The cap of 300 samples ends
        // the loop even if it never hides.
        while (preload.PanelWidget.isVisible && bar.Count < 300)
        {
            Play.Frames(1);
            bar.Add(preload.Proggressbar.value);
            loading.Add(app.model.Scenes.LoadingProgress);
        }
        Assert.False(preload.PanelWidget.isVisible);
        // The model's progress must pass through a value strictly between 0 and 1. The bar must
        // end at 1 and must never decrease from one frame to the next.
        Assert.Contains(loading, p => p > 0 && p < 1);
        Assert.Equal(1f, bar.Last());
        Assert.True(bar.Zip(bar.Skip(1), (a, b) => b >= a).All(up => up));
    }

    [Fact]
    public void QuitDialogOpensTheUrlAndEndsTheLoop()
    {
        Play.Start();
        Play.Click("Exit");
        Play.Frames(1);
        Play.Click("Apply");
        // Apply both requests the quit and opens a URL.
        Assert.True(Engine.IsQuitRequested);
        Assert.False(string.IsNullOrEmpty(Application.LastOpenedURL));
        // Run is called after the quit request; the test finishes only if the loop returns.
        Host.GameHost.Run();
    }

    [Fact]
    public void SavedDataComesBackOnTheNextStartAndMissingDataGivesDefaults()
    {
        var app = Play.Start();
        var coins = app.model.Data.Currency.GetCoins();
        app.controller.Data.Currency.AddCoins(25);
        app.controller.Settings.SetLocalization(Localization.Russian);

        // freshPrefs false keeps the PlayerPrefs written above, so the extra 25 coins and the
        // Russian setting come back.
        app = Play.Start(freshPrefs: false);
        Assert.Equal(coins + 25, app.model.Data.Currency.GetCoins());
        Assert.Equal(Localization.Russian, app.model.Settings.CurrentLocalization);

        // An empty saved currency string must load as the default starting balance.
        PlayerPrefs.SetString(DataModel.CURRENCY, "");
        app = Play.Start(freshPrefs: false);
        Assert.Equal(coins, app.model.Data.Currency.GetCoins());
    }

    [Fact]
    public void ResetAndRestoreDialogWipeTheSavedData()
    {
        var app = Play.Start();
        var coins = app.model.Data.Currency.GetCoins();
        app.controller.Data.Currency.AddCoins(40);
        // Reset brings back the starting balance and writes the currency's serialised value to
        // prefs.
        app.model.Data.Reset();
        Assert.Equal(coins, app.model.Data.Currency.GetCoins());
        Assert.Equal(app.model.Data.Currency.GetValue(), PlayerPrefs.GetString(DataModel.CURRENCY));

        app.controller.Data.Currency.AddCoins(40);
        // With ResetWhenRestore set, Apply in the restore dialog deletes the saved currency key
        // and requests a quit.
        app.view.Game.ResetWhenRestore = true;
        Play.Click("Restore");
        Play.Frames(1);
        Play.Click("Apply");
        Assert.False(PlayerPrefs.HasKey(DataModel.CURRENCY));
        Assert.True(Engine.IsQuitRequested);
    }
}
