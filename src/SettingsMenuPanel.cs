/*
 * Shows and changes the language, sound and music settings. Awake subscribes to the game start and
 * end events and to the settings model events, and OnDestroy removes every one of them. Start
 * fills the selectors with the current values. Language switching is blocked while a game runs.
 * Back returns to the previous panel: with a fade when that panel is the pause panel, and with a
 * slide otherwise.
 */
using DoozyUI;
using thelab.mvc;
using UnityEngine;

public class SettingsMenuPanel : PanelView
{

    #region Serialized Fields
    [Header("UIElements:")]
    public UILanguageSelector LanguageSelector;

    public UISoundSelector SoundSelector;

    public UIMusicSelector MusicSelector;

    #endregion

    #region Unity actions
    public override void Awake()
    {
        base.Awake();
        app.model.Game.OnGameStartEvent += OnGameStarted;
        app.model.Game.OnGameEndEvent += OnGameEndEvent;

        app.model.Settings.OnSettingInitialized += OnSettingInitializeHandler;
        app.model.Settings.OnSettingsChanged += OnSettingChangedHandler;
    }

    void Start()
    {
        // Fills the selectors from the current settings on first start, without waiting for an
        // initialization event.
        OnSettingInitializeHandler();
    }

    void OnSettingInitializeHandler()
    {
        Initialize(app.model.Settings.LocalizationToString,
            app.model.Settings.SoundLevel,
            app.model.Settings.MusicLevel);
    }

    void OnSettingChangedHandler()
    {
        // Only the language selector is refreshed when settings change.
        OnSettingsChanged(app.model.Settings.LocalizationToString);
    }

    private void OnGameEndEvent(GameModel.GameStatus gameStatus)
    {
        LanguageSelector.SetBlocked(false);
    }

    private void OnGameStarted(GameModel.GameStatus gameStatus)
    {
        LanguageSelector.SetBlocked(true);
    }
    #endregion

    #region Handlers

    public void OnBackBtnHandler()
    {
        PanelView panel = app.model.Panels.GetPreviousPanel(this);

        // Coming from the pause panel, both panels fade and the move goes through MoveOnFromTo.
        if (panel as UIPausePanel != null)
        {
            panel.SetFadeAnimation(PanelsView.PanelsAnimation.Show);
            this.SetFadeAnimation(PanelsView.PanelsAnimation.Hide);
            app.controller.Panels.MoveOnFromTo<SettingsMenuPanel, UIPausePanel>();
        }
        else
        {
            panel.SetMoveAnimation(PanelsView.PanelsAnimation.Show, PanelsView.PanelsOrder.Previous);
            SetMoveAnimation(PanelsView.PanelsAnimation.Hide, PanelsView.PanelsOrder.Previous);
            app.controller.Panels.MoveOnToPanel(panel);
        }
    }

    #endregion

    #region Property methods

    public void Initialize (string language, float soundLevel, float musicLevel)
	{
		LanguageSelector.SetValue (language);
		SoundSelector.SetValue (soundLevel);
		MusicSelector.SetValue (musicLevel);
	}

	public void OnSettingsChanged (string language)
	{
		LanguageSelector.SetValue(language);
	}
	
	public void SwitchLocalization(Order order)
    {
        // Order values other than Next and Previous do nothing.
        switch (order)
        {
            case Order.Next:
                app.controller.Settings.SetLocalization(app.model.Settings.NextLocalization);
                break;
            case Order.Previous:
			app.controller.Settings.SetLocalization(app.model.Settings.PrevLocalization);
			break;
        }
	}

	public void SetMusicLevel (float level)
	{
		app.controller.Settings.SetMusicLevel(level);
	}

	public void SetSoundLevel (float level)
	{
		app.controller.Settings.SetSoundLevel(level);
	}
    #endregion

    private void OnDestroy()
    {
        app.model.Game.OnGameStartEvent -= OnGameStarted;
        app.model.Game.OnGameEndEvent -= OnGameEndEvent;

        app.model.Settings.OnSettingInitialized -= OnSettingInitializeHandler;
        app.model.Settings.OnSettingsChanged -= OnSettingChangedHandler;
    }

    public override void Initialize ()
	{
	}
}
