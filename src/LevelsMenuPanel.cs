/*
 * Lists the arcade and quest difficulties through LevelsWidget and starts game loading when an
 * unlocked level is chosen. Initialize removes each handler before adding it, so repeated calls
 * keep a single subscription. Game start opens the start timer panel, and touch input goes to the
 * widget only while the panel is enabled.
 */
using DoozyUI;
using Lean.Touch;
using thelab.mvc;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(UIElement))]
public class LevelsMenuPanel : PanelView
{
	#region Serialized Fields

	public UILevelsWidget LevelsWidget;

    #endregion

    #region Handlers

    public void OnBackBtnHandler()
    {
        GameMenuPanel panel = app.view.Panels.GetPanel<GameMenuPanel>();

        panel.SetMoveAnimation(PanelsView.PanelsAnimation.Show, PanelsView.PanelsOrder.Previous);
        SetMoveAnimation(PanelsView.PanelsAnimation.Hide, PanelsView.PanelsOrder.Previous);

        // Resets the scroll to the first element without animation before leaving.
        LevelsWidget.Scrolling.SetElementWithoutAnimation(0);

        app.controller.Panels.MoveOnToPanel(panel);
    }
    #endregion

    #region Public Methods

    public override void Initialize()
    {
        // Removing the handler first stops repeated Initialize calls from adding it twice.
        app.model.Game.OnGameStartEvent -= OnGameStartHandler;
        app.model.Game.OnGameStartEvent += OnGameStartHandler;


		LevelsWidget.OnLevelSelected -= OnCardClickedHandler;
		LevelsWidget.OnLevelSelected += OnCardClickedHandler;
		LevelsWidget.InstantiateLevels (app.model.Game.Scene.Locations.GetDiffModelsByMode (GameModeModel.Code.Arcade), app.model.Game.Scene.Locations.GetDiffModelsByMode (GameModeModel.Code.Quest));
    }

	private void OnGameStartHandler (GameModel.GameStatus status)
	{
		app.controller.Panels.OpenPanel<StartTimerPanel> ();
	}

	#endregion

	void OnCardClickedHandler(DifficultyModel model)
    {
		TimeDebuger.StartDebug ("GAME LOADING");
        // Locked levels are ignored.
        if (!model.IsUnlocked)
        {
            return;
        }

		// The game mode and the difficulty are both set from the model before loading starts.
		app.model.Game.CurrentGameModeFromCode = model.GameMode;
		app.model.Game.CurrentDifficulty = model;
		app.controller.Game.StartGameLoading();
    }

    public void OnEnable()
    {
        LeanTouch.OnFingerSwipe += LevelsWidget.OnFingerSwipeHandler;
        LeanTouch.OnFingerDown += LevelsWidget.OnFingerDownHandler;
    }

    public void OnDisable()
    {
        LeanTouch.OnFingerSwipe -= LevelsWidget.OnFingerSwipeHandler;
        LeanTouch.OnFingerDown -= LevelsWidget.OnFingerDownHandler;
    }
}
