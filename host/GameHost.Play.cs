// Playing a level to its end (issue 8): the HUD's pause menu, victory and losing result panels, the
// pointer to the next item; in each location scene the player's pick area and the pointer's spot.
using BeautifulDissolves;
using DoozyUI;
using UnityEngine;
using UnityEngine.UI;
using static Host.Inspector;

namespace Host
{
    public static partial class GameHost
    {
        static partial void BuildHudParts(Canvas canvas, Transform panels)
        {
            // The main HUD is on screen from the HUD scene's start, under the start countdown.
            var hud = panels.GetComponentInChildren<MainHUDPanel>(true);
            hud.gameObject.SetActive(true);
            // The countdown's number runs its coroutine on its own element, so that element stays
            // active when hidden, ready for a restart's countdown.
            panels.GetComponentInChildren<StartTimerPanel>(true).TimerView.GetComponent<UIElement>().disableWhenHidden = false;
            var cell = hud.ItemsPanel.GetComponentInChildren<UIItemCell>(true);
            cell.BurnEffect = Add<UIEffect>(cell, "Burn");

            // The pause menu: the HUD's pause button shows it by its element name, which starts its
            // in-animation and with it the panel's show (Initialize pauses the game).
            var pause = UIScene.Panel<UIPausePanel>(panels, "PauseMenu", TopWidgetElement.Other);
            pause.IsTopPanelShowing = false;
            pause.UIElement.OnInAnimationsStart.AddListener(pause.OnPanelShow);
            pause.Set("_placeholderElement", UIScene.Element(canvas, "PausePlaceholder"));
            var resume = Button(pause, "Resume", pause.OnResumeBtnClick);
            resume.onClick.AddListener(pause.Hide);
            Button(pause, "Settings", pause.OnSettingsBtnClick);
            Confirmations(pause, pause.OnRestartButtonClick, pause.OnRestartApplyBtnClick, pause.OnRestartCancelBtnClick,
                pause.OnExitBtnClick, pause.OnExitApplyBtnClick, pause.OnExitCancelBtnClick);

            var losing = UIScene.Panel<LosingResultPanel>(panels, "Losing", TopWidgetElement.Other);
            losing.IsTopPanelShowing = false;
            Add<Text>(losing, "Title").text = "TIME IS OVER";
            Confirmations(losing, losing.OnRestartButtonClick, losing.OnRestartApplyBtnClick, losing.OnRestartCancelBtnClick,
                losing.OnExitBtnClick, losing.OnExitApplyBtnClick, losing.OnExitCancelBtnClick);

            // The pointer to the next item, at the screen's edge when the item is out of sight.
            var spot = Object("TargetSpot", canvas.transform, true).AddComponent<TargetSpot>();
            spot.SpotTransform = Object("Spot", spot.transform, true).AddComponent<Image>().rectTransform;
            spot.spotOffset = 20;

            // The sight in the middle of the screen: an item kept in it for a second is picked.
            var pick = Object("PickSight", canvas.transform, true).AddComponent<ObjectsPickHandler>();
            pick.PickObjectTime = 1;
            pick.Target = Add<Image>(pick, "Target");
            pick.Bg = Add<Image>(pick, "Bg");
            pick.ScalableWidget = pick.GetComponent<RectTransform>();
            pick.Scale = 1.3f;
            pick.ScaleTime = 0.2f;

            var victory = UIScene.Panel<VictoryResultPanel>(panels, "Victory", TopWidgetElement.Other);
            victory.IsTopPanelShowing = false;
            victory.Set("_victoryPlaceholder", UIScene.Element(canvas, "VictoryPlaceholder"));
            victory.TitleText = Add<Text>(victory, "Title");
            Confirmations(victory, victory.OnRestartButtonClick, victory.OnRestartApplyBtnClick, victory.OnRestartCancelBtnClick,
                victory.OnExitBtnClick, victory.OnExitApplyBtnClick, victory.OnExitCancelBtnClick);
            victory.NextLevelButton = Button(victory, "Next", victory.OnNextBtnClick);
            victory.RedCrystalsText = Add<Text>(victory, "Red");
            victory.BlueCrystalsText = Add<Text>(victory, "Blue");
            victory.GreenCrystalsText = Add<Text>(victory, "Green");
            victory.RewardCell = RewardCell(victory, "Reward");
            victory.CenterImage = Add<Image>(victory, "Center").gameObject.AddComponent<Dissolve>();
            victory.ScalesAnimation = Scales(victory);
            victory.WheelBtnElement = UIScene.Element(victory, "Wheel");
            victory.WheelBtn = Add<UIButton>(victory.WheelBtnElement, "Wheel");
            victory.WheelBtn.OnClick.AddListener(victory.OnRouletteBtnClick);
        }

        /// <summary>The scales that weigh the time left against the best result: a jug pours into each cup.</summary>
        static UIScalesAnimationView Scales(Component parent)
        {
            var scales = Object("Scales", parent.transform, true).AddComponent<UIScalesAnimationView>();
            scales.TimerText = Add<Text>(scales, "Time");
            scales.CoinsCountText = Add<Text>(scales, "Best");
            scales.TrashCountText = Add<Text>(scales, "Poured");
            var coins = scales.TotalCoinsWidget = Add<UICoinsWidget>(scales, "TotalCoins");
            coins.CoinsText = UIScene.Currency(coins, "CoinsText");
            coins.ScalableObject = coins.CoinsText.GetComponent<RectTransform>();
            scales.RewardCell = RewardCell(scales, "Reward");
            scales.CenterImage = Add<Image>(scales, "Center").gameObject.AddComponent<Dissolve>();
            scales.Beam = Object("Beam", scales.transform, true).AddComponent<UIScalesBeamAnimationView>();
            scales.Beam.MaxRotationAngle = 20;
            scales.LeftCup = Cup(scales.Beam, "LeftCup");
            scales.RightCup = Cup(scales.Beam, "RightCup");
            scales.LeftJug = Jug(scales, "LeftJug", scales.LeftCup);
            scales.RightJug = Jug(scales, "RightJug", scales.RightCup);
            scales.Durations.Add(new UIScalesAnimationView.ParticlesDurationInfo { MinParticles = 0, MaxParticles = 30, Duration = 1 });
            scales.Durations.Add(new UIScalesAnimationView.ParticlesDurationInfo { MinParticles = 30, MaxParticles = int.MaxValue, Duration = 2 });
            return scales;
        }

        static UIScalesCupAnimationView Cup(Component parent, string name)
        {
            var cup = Object(name, parent.transform, true).AddComponent<UIScalesCupAnimationView>();
            cup.FillingImage = Add<Image>(cup, "Filling");
            for (int i = 0; i < 3; i++) cup.FillingSprites.Add(new Sprite { name = name + i });
            return cup;
        }

        static UIScalesJugAnimationView Jug(Component parent, string name, UIScalesCupAnimationView cup)
        {
            var jug = Object(name, parent.transform, true);
            var particles = Add<ParticleSystem>(jug.transform, "Particles");
            var view = jug.AddComponent<UIScalesJugAnimationView>();
            view.Particles = particles;
            view.Cup = cup;
            view.MaxRotationAngle = 60;
            return view;
        }

        static UIRewardCell RewardCell(Component parent, string name)
        {
            var cell = Add<UIRewardCell>(parent, name);
            cell.ItemImage = Add<Image>(cell, "Image");
            cell.RewardDissolve = cell.ItemImage.gameObject.AddComponent<Dissolve>();
            cell.LockedAlpha = 0.5f;
            return cell;
        }

        /// <summary>Restart and exit buttons, each with its confirmation (Restart/Apply, Quit/Apply...).</summary>
        static void Confirmations(PanelView panel, UnityEngine.Events.UnityAction restart, UnityEngine.Events.UnityAction restartApply,
            UnityEngine.Events.UnityAction restartCancel, UnityEngine.Events.UnityAction exit, UnityEngine.Events.UnityAction exitApply,
            UnityEngine.Events.UnityAction exitCancel)
        {
            Button(panel, "Restart", restart);
            Button(panel, "Exit", exit);
            var restartElement = UIScene.Element(panel, "Restart");
            Button(restartElement, "Apply", restartApply);
            Button(restartElement, "Cancel", restartCancel);
            var quitElement = UIScene.Element(panel, "Quit");
            Button(quitElement, "Apply", exitApply);
            Button(quitElement, "Cancel", exitCancel);
            panel.Set("_restartUIElement", restartElement).Set("_quitUIElement", quitElement);
        }


        /// <summary>The location's marker of the next item (a HUD indicator over it).</summary>
        static partial void BuildLocationPlayParts(Location location, GameModeModel.Code mode, Locations world)
        {
            var marker = Add<TargetSpotView>(location, "TargetSpot");
            marker.Hud = marker.gameObject.AddComponent<bl_HudManager>();
        }
    }
}
