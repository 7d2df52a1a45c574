/*
 * Fills in and drives the end-of-level victory screen. Initialize writes a localized level title
 * and the round's crystal counts and picks a reward to show. It hides Next on the location's last
 * difficulty and runs the scales animation, whose completion reveals the wheel button. It also
 * prepares the roulette panel and sends device info to analytics. The button handlers open restart
 * or quit confirmations, or leave the screen to restart, exit, start the next level or open the
 * roulette. IsAnyAdditionalPanelShowed blocks some of these actions while a confirmation is open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BeautifulDissolves;
using DoozyUI;
using UnityEngine;
using UnityEngine.UI;

public class VictoryResultPanel : PanelView
{
    #region Inspector
    [SerializeField] private UIElement _restartUIElement;
    [SerializeField] private UIElement _quitUIElement;
    [SerializeField] private UIElement _victoryPlaceholder;
    public Text TitleText;
    public Button NextLevelButton;

    [Header("Crystals")] public Text RedCrystalsText;
    public Text BlueCrystalsText;
    public Text GreenCrystalsText;

    [Header("Reward")] public UIRewardCell RewardCell;
    public Dissolve CenterImage;

    [Header("Animated widget")] public UIScalesAnimationView ScalesAnimation;

    [Header("Wheel header")] public UIButton WheelBtn;
    public UIElement WheelBtnElement;
    #endregion

    public void Initialize(GameModel.GameStatus status)
    {
        
        _victoryPlaceholder.Show();
        
        ScalesAnimation.SetParticlesActive(true);
        // The wheel starts hidden with clicks off and only appears when the scales animation calls
        // ShowRouletteButton.
        HideRouletteButton();

        // Shows the uppercased level number in Russian or English depending on settings; any
        // localization other than Russian gets the English text.
        TitleText.text = app.model.Settings.CurrentLocalization == Localization.Russian
            ? string.Format("Уровень {0}", status.Difficulty.Number).ToUpper()
            : string.Format("Level {0}", status.Difficulty.Number).ToUpper();

        RedCrystalsText.text = status.CurrentResult.RedCristals.ToString();
        BlueCrystalsText.text = status.CurrentResult.BlueCristals.ToString();
        GreenCrystalsText.text = status.CurrentResult.GreenCristals.ToString();

        // When the round has no sprite prize, the prize set for this mode, location and difficulty
        // is looked up instead, and hasResult passes false to the reward cell. A missing entry or
        // empty id leaves prize null, which shows the center image.
        var prize = status.CurrentResult.Prize as SpriteItemResource;
        var hasResult = true;
        if (prize == null)
        {
            hasResult = false;
            var prizeData =
                app.model.Data.GameProgress.GetPrize(status.GameMode.code, status.Location.Location,
                    status.Difficulty.Number);
            if (prizeData != null && string.IsNullOrEmpty(prizeData.id) == false)
            {
                prize = app.model.Game.ItemsModelByType(prizeData.itemType).GetById(prizeData.id) as SpriteItemResource;
            }
        }

        InitializeReward(prize, hasResult);

        var lastDifficultyModel = app.model.Game.Scene.Locations.CurrentLocation.DifficultiesModels.LastOrDefault();

        // For example, with difficulties numbered 1 to 5, finishing number 5 hides Next. An empty
        // difficulty list never counts as the last level.
        var isLastLevel = lastDifficultyModel != null && status.Difficulty.Number == lastDifficultyModel.Number;

        NextLevelButton.gameObject.SetActive(!isLastLevel);

        var lastBestResult = status.CurrentResult.LastBestResult;

        ScalesAnimation.Reset();
        // Time is rounded up to whole seconds: 41.2 becomes 42.
        ScalesAnimation.Initialize(Mathf.CeilToInt(status.CurrentResult.TimeResult), lastBestResult);
        

        ScalesAnimation.Animate(ShowRouletteButton);

        WheelBtn.gameObject.SetActive(true);

        var rouletteMenu = app.view.Panels.GetPanel<RouletteMenuPanel>();
        rouletteMenu.InnerInitialize();
        

        app.controller.Platform.Analytics.LogEvent(AnalyticsModel.Events.victory_device_info.ToString(),
            new Dictionary<string, object>
            {
                {AnalyticsModel.Parameters.device_model.ToString(), SystemInfo.deviceModel},
                {AnalyticsModel.Parameters.operating_system.ToString(), SystemInfo.operatingSystem}
            });
    }

    private void ShowRouletteButton()
    {
        WheelBtnElement.Show();
        WheelBtn.EnableButtonClicks();
    }

    private void HideRouletteButton()
    {
        WheelBtnElement.Hide();
        WheelBtn.DisableButtonClicks();
    }

    /// <summary>
    /// Exactly one of the reward cell and the dissolve image ends up active. The cell is
    /// initialized even when the reward is null, before it is hidden.
    /// </summary>
    public void InitializeReward(SpriteItemResource reward, bool isPrize)
    {
        RewardCell.Initialize(reward, true, isPrize: isPrize);
        if (reward != null)
        {
            RewardCell.gameObject.SetActive(true);
            CenterImage.gameObject.SetActive(false);
        }
        else
        {
            RewardCell.gameObject.SetActive(false);
            CenterImage.gameObject.SetActive(true);
        }
    }

    public void OnRestartButtonClick()
    {
        // Does nothing while a restart or quit confirmation is open, so the two can't be open at
        // once.
        if (IsAnyAdditionalPanelShowed == false)
        {
            _restartUIElement.Show();
        }
    }

    public void OnRestartApplyBtnClick()
    {
        _restartUIElement.Hide();
        _victoryPlaceholder.Hide();
        Hide();

        // The panel is switched off before RestartGame runs.
        gameObject.SetActive(false);
        app.controller.Game.RestartGame();
    }

    public void OnRestartCancelBtnClick()
    {
        _restartUIElement.Hide();
    }

    public void OnExitBtnClick()
    {
        if (IsAnyAdditionalPanelShowed == false)
        {
            _quitUIElement.Show();
        }
    }

    public void OnExitApplyBtnClick()
    {
        // Requests an interstitial ad before the exit is carried out.
        app.controller.Platform.Ads.ShowInterstitial();
        _quitUIElement.Hide();
        _victoryPlaceholder.Hide();
        Hide();

        app.controller.Game.ExitGame();
    }

    public void OnExitCancelBtnClick()
    {
        _quitUIElement.Hide();
    }

    public void OnNextBtnClick()
    {
        _victoryPlaceholder.Hide();
        app.controller.Game.StartNextGame();
        // Moves to the HUD after the next game has started; this object is deactivated last.
        app.controller.Panels.MoveOnToPanel<MainHUDPanel>();

        gameObject.SetActive(false);
    }

    public void OnRouletteBtnClick()
    {
        if (IsAnyAdditionalPanelShowed)
        {
            return;
        }

        app.view.Panels.GetPanel<RouletteMenuPanel>().Show();
        // Particles are turned off while the roulette is shown; the next Initialize turns them
        // back on.
        ScalesAnimation.SetParticlesActive(false);
        
        Hide();
    }

    bool IsAnyAdditionalPanelShowed
    {
        // True while either confirmation is visible. It blocks the restart, exit and roulette
        // actions.
        get { return _quitUIElement.isVisible || _restartUIElement.isVisible; }
    }

    public override void Initialize()
    {
    }

    public void HideWheelBtn()
    {
        WheelBtn.gameObject.SetActive(false);
    }
    
    public void UpdateCoinsCount()
    {
        ScalesAnimation.TotalCoinsWidget.UpdateCoins();
    }

    public void ForceStopCoinsAnimation()
    {
        ScalesAnimation.CompleteTotalCoinsTween();
    }
}
