// The roulette in the HUD (issue "Roulette after a win, and the gallery of won items"): the wheel's
// panel, which a win's victory panel prepares and opens; its wheel lays out copies of a cell.
using DoozyUI;
using UnityEngine;
using UnityEngine.UI;
using static Host.Inspector;

namespace Host
{
    public static partial class GameHost
    {
        static partial void BuildHudRouletteParts(Canvas canvas, Transform panels)
        {
            var roulette = UIScene.Panel<RouletteMenuPanel>(panels, "Roulette", TopWidgetElement.Other);
            roulette.IsTopPanelShowing = false;
            // DoozyUI's show event, wired in the inspector: the panel lays out its wheel when it comes.
            roulette.UIElement.OnInAnimationsStart.AddListener(roulette.OnPanelShow);

            var wheel = roulette.Generator = Object("Wheel", roulette.transform, true).AddComponent<RouletteEngine>();
            // The wheel is 1000 by 300, the area its copies of the cell are laid out in.
            wheel.RectTransformCached.sizeDelta = new Vector2(1000, 300);
            // The cell lives under the wheel and is the prefab the wheel copies.
            var cell = Object("Cell", wheel.transform, true).AddComponent<RoulettePanel>();
            cell.Set("_maxSortingLayer", 20);
            // A RouletteCell must be on the cell after RoulettePanel is added. Otherwise
            // GetComponent returns null here.
            cell.GetComponent<RouletteCell>().Set("_skinImage", Add<Image>(cell, "Skin")).Set("_crystalAndCoinsImage", Add<Image>(cell, "Currency"))
                .Set("_countText", Add<Text>(cell, "Count")).Set("_emptyImage", Sprite(Add<Image>(cell, "Empty"), "Empty"));
            // The prefab is set only after the cell is fully filled in, so every copy carries all
            // its images and text.
            wheel.Set("_panelPrefab", cell);

            var coins = Add<UICoinsWidget>(roulette, "Coins");
            coins.CoinsText = UIScene.Currency(coins, "CoinsText");
            coins.ScalableObject = coins.CoinsText.GetComponent<RectTransform>();
            var crystals = Add<UIMenuCrystalsIndicator>(roulette, "Crystals");
            crystals.RedCrystalsCount = UIScene.Currency(crystals, "Red");
            crystals.BlueCrystalsCount = UIScene.Currency(crystals, "Blue");
            crystals.GreenCrystalsCount = UIScene.Currency(crystals, "Green");
            // Unlike the cave HUD, the crystal roots here are the count texts' own rects.
            crystals.RedCrystallsRoot = crystals.RedCrystalsCount.GetComponent<RectTransform>();
            crystals.BlueCrystallsRoot = crystals.BlueCrystalsCount.GetComponent<RectTransform>();
            crystals.GreenCrystallsRoot = crystals.GreenCrystalsCount.GetComponent<RectTransform>();

            var start = Add<UIElement>(roulette, "StartRoulette");
            start.elementName = "StartRoulette";
            Button(start, "Start", roulette.OnStartBtnHandler);
            var back = Add<UIElement>(roulette, "RouletteBack");
            back.elementName = "RouletteBack";
            Button(back, "Back", roulette.OnBackBtnHandler);

            roulette.Set("_aimImage", Object("Aim", roulette.transform, true).AddComponent<Image>()).Set("_coinsWidget", coins).Set("_crystalsWidget", crystals)
                .Set("_startRouletteElement", start).Set("_backButton", back)
                .Set("_skinUnlockAnimation", Add<ParticleSystem>(roulette, "SkinUnlock"))
                .Set("_crystalsAndCoinsAnimation", Add<ParticleSystem>(roulette, "CurrencyWin"));
            // Exactly one duration per reward type, in seconds: 1 for coins and crystals, 1.5 for
            // a skin unlock.
            roulette.Durations = new[] {
                new RouletteMenuPanel.EffectDuration { Type = RewardResource.RewardType.Coins, Duration = 1 },
                new RouletteMenuPanel.EffectDuration { Type = RewardResource.RewardType.Crystals, Duration = 1 },
                new RouletteMenuPanel.EffectDuration { Type = RewardResource.RewardType.Skin, Duration = 1.5f } };
        }

        static Image Sprite(Image image, string name)
        {
            // A named sprite means the Empty image is never left without one.
            image.sprite = new Sprite { name = name };
            return image;
        }
    }
}
