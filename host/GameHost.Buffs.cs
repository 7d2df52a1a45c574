// The level HUD's buffs (issue "Power-ups: use a buff in a level, upgrade a buff"): a button per buff
// in the main HUD's BuffsUIView, with its cool-down fill and active effect, and the
// not-enough-crystals widget's text.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host.Inspector;

namespace Host
{
    public static partial class GameHost
    {
        static partial void BuildHudBuffParts(Canvas canvas, Transform panels)
        {
            var hud = panels.GetComponentInChildren<MainHUDPanel>(true);
            hud.BuffsView.Buttons = Enum.GetValues<PowerUpId>().Select(id =>
            {
                var button = UIScene.BuffView<BuffButton>(hud.BuffsView, id);
                button.ButtonImage = button.gameObject.AddComponent<Image>();
                button.gameObject.AddComponent<Button>().onClick.AddListener(button.Call);
                button.BuffFilledImage = Add<Image>(button, "Fill");
                button.ActveEffects = new System.Collections.Generic.List<GameObject> { Object("ActiveEffect", button.transform, true) };
                button.SoundGroup = "Buffs";
                button.SoundName = id.ToString();
                return (BuffUIView)button;
            }).ToList();
            // The HUD lowers its counters by a buff's cost itself (as it raises them on a pick-up), so
            // its coins don't follow the purse on their own, like its crystals, which blink as they change.
            hud.CoinsWidget.AutoUpdate = false;
            var crystals = hud.CrystalsPanelAll;
            crystals.RedCrystallsRoot = crystals.RedCrystalsCount.GetComponent<RectTransform>();
            crystals.BlueCrystallsRoot = crystals.BlueCrystalsCount.GetComponent<RectTransform>();
            crystals.GreenCrystallsRoot = crystals.GreenCrystalsCount.GetComponent<RectTransform>();
            Add<Text>(hud.NotEnoughCrystalsWidget, "Text").text = "NOT ENOUGH CRYSTALS";
        }
    }
}
