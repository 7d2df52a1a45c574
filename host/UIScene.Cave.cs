// The cave's UI: the top bar's cave button in the UI scene, and the cave-UI scene (the cave HUD with its quit dialog,
// the altar menu and the cave elements panel, and a top bar of its own whose cave button closes the altar menu).
using BeautifulDissolves;
using DoozyUI;
using UnityEngine;
using UnityEngine.UI;
using static Host.Inspector;

namespace Host
{
    public static partial class UIScene
    {
        static partial void BuildCaveEntry(Canvas canvas, Transform panels)
        {
            // The true argument lets the search take a top bar whose object is inactive; the first
            // match under the canvas is used, and if there is none, top is null and the next line
            // throws.
            var top = canvas.GetComponentInChildren<UITopWidget>(true);
            Button(top.MainUITopElements, "Cave", top.OnCaveBtnHandler);
        }

        /// <summary>The cave-UI scene: the cave HUD shows from the start (a DoozyUI element that starts visible).</summary>
        public static void BuildCaveUI()
        {
            // The cave UI's root has no parent; the camera, the panels, the gallery and the top
            // bar all hang below this canvas.
            var canvas = Object("Cave UI Canvas", null, true).AddComponent<Canvas>();
            Add<Camera>(canvas, "UICamera");
            var panels = Object("Panels", canvas.transform, true).transform;

            // The HUD is switched on at once instead of waiting for a panel move, and it records
            // that the top bar stays hidden while it shows.
            var hud = Panel<CaveHudPanel>(panels, "CaveHud", TopWidgetElement.Main);
            hud.IsTopPanelShowing = false;
            hud.gameObject.SetActive(true);
            hud.Coins = Object("Coins", hud.transform, true).AddComponent<UICoinsWidget>();
            hud.Coins.CoinsText = Currency(hud.Coins, "CoinsText");
            hud.Coins.ScalableObject = hud.Coins.GetComponent<RectTransform>();
            hud.Coins.MoveDuration = 0.5f;
            hud.Coins.BlinkTime = 0.3f;
            // Flying coins head for the counter's text, and the scaling acts on the whole widget's
            // RectTransform.
            hud.Coins.IncomePosition = hud.Coins.CoinsText.transform;
            hud.Coins.RandomEases = Eases();
            // As in the level HUD, a pick-up's flight raises the counters, so they don't follow the purse on their own too.
            hud.Coins.AutoUpdate = false;
            var crystals = hud.Crystals = Add<UIMenuCrystalsIndicator>(hud, "Crystals");
            crystals.MoveDuration = 0.5f;
            crystals.BlinkTime = 0.3f;
            crystals.RedCrystalsCount = Currency(crystals, "Red");
            crystals.BlueCrystalsCount = Currency(crystals, "Blue");
            crystals.GreenCrystalsCount = Currency(crystals, "Green");
            // Each colour's Root is made as a child of that colour's count text, so red, blue and
            // green each get their own root under their own counter.
            crystals.RedCrystallsRoot = Object("Root", crystals.RedCrystalsCount.transform, true).GetComponent<RectTransform>();
            crystals.BlueCrystallsRoot = Object("Root", crystals.BlueCrystalsCount.transform, true).GetComponent<RectTransform>();
            crystals.GreenCrystallsRoot = Object("Root", crystals.GreenCrystalsCount.transform, true).GetComponent<RectTransform>();
            crystals.RandomEases = Eases();
            hud.ControlModeButton = Add<UIControlModeButton>(hud, "ControlMode");
            // One settings entry and one icon per ControlMode value, each icon named after its
            // value, so a new mode in the enum gets an icon here with no other change.
            foreach (ControlMode mode in System.Enum.GetValues(typeof(ControlMode)))
                hud.ControlModeButton.ButtonSettings.Add(new ControlModeButtonSettings { Mode = mode, Icon = Add<Image>(hud.ControlModeButton, mode.ToString()) });
            Button(hud, "Exit", hud.OnExitBtnClick);
            Button(hud, "Gyro", hud.OnGyroClickHandler);
            GameHost.Controls(hud);
            var quit = Element(hud, "CaveQuit");
            Button(quit, "Apply", hud.OnExitApplyBtnClick);
            Button(quit, "Cancel", hud.OnExitCancelBtnClick);
            // The quit dialog goes into the HUD's _quitUIElement field by name, so this string
            // must match that field in CaveHudPanel.
            hud.Set("_quitUIElement", quit);

            // DragonsUI.Panels builds the content category, dragons menu and skins panels but
            // returns only the content category panel, which gets the Elements button.
            var menu = DragonsUI.Panels(panels);
            Button(menu, "Elements", menu.OnCaveElementsBtnHandler);

            var elements = Panel<CaveElementsPanel>(panels, "CaveElements", TopWidgetElement.Other);
            Button(elements, "Back", elements.OnBackBtnHandler);
            var widget = elements.ElementsWidget = Add<UICaveElementsWidget>(elements, "ElementsWidget");
            widget.gameObject.AddComponent<UIElement>().elementName = "ElementsWidget";
            widget.ElementsText = Add<Text>(widget, "Name");
            widget.Scrolling = Add<UIElementsScrolling>(widget, "Scrolling");
            widget.Scrolling.MoveDuration = 0.3f;
            Button(widget, "Next", widget.OnNextBtnHandler);
            Button(widget, "Previous", widget.OnPrevBtnHandler);
            // This order is the cards' order: widget.Elements and the scrolling's
            // ScrollingElements are both converted from it, so index n means the same card in
            // both.
            var codes = new[] { CaveElement.Food, CaveElement.Lair, CaveElement.Circle, CaveElement.Pool };
            widget.Elements = System.Array.ConvertAll(codes, code => CaveSelectElement(widget.Scrolling, code));
            widget.Scrolling.ScrollingElements = System.Array.ConvertAll(widget.Elements, e => e.GetComponent<RectTransform>());

            BuildCaveGallery(canvas);
            var bar = Add<UITopWidget>(canvas, "TopBar");
            BuildTopWidget(bar);
            // The cave HUD hides the top bar, and nothing fills its counters until a panel shows it: they start from the purse.
            bar.CoinsText.CurrentValue = UnityEngine.Object.FindObjectOfType<App>().model.Data.Currency.GetCoins();
            bar.CrystalsWidget.UpdateAllCrystalsWithoutAnimation();
            // Runs only once the TopBar exists under this canvas; together with the next line,
            // both of the bar's element sets get a cave button.
            BuildCaveEntry(canvas, panels);
            Button(bar.OtherUITopElements, "Cave", bar.OnCaveBtnHandler);
            BuildCaveTutorial(canvas, panels);
        }

        /// <summary>One element's card: lock, price, requirement, description and the unlock button.</summary>
        static UICaveSelectElement CaveSelectElement(UIElementsScrolling scrolling, CaveElement code)
        {
            var element = Add<UICaveSelectElement>(scrolling, code.ToString());
            // Cards are spread 300 apart by their enum value, so a code whose value is 2 sits at x
            // = 600 and value 0 at the origin.
            element.gameObject.AddComponent<RectTransform>().anchoredPosition = new Vector2(300 * (int)code, 0);
            element.ElementCode = code;
            element.IsInteractable = true;
            element.EffectDelayPercent = 0.5f;
            element.Locker = Add<Dissolve>(element, "Lock");
            element.UnlockEffect = Add<ParticleSystem>(element, "UnlockEffect");
            element.UnlockEffect.duration = 2f;
            element.UnlockEffect.gameObject.SetActive(false);
            element.RequiresWidget = Object("Requires", element.transform, true).GetComponent<RectTransform>();
            element.RequiresAreaName = Add<Text>(element.RequiresWidget, "Text");
            element.Description = Add<Text>(element, "Description");
            element.InteractiveWidget = Object("Interactive", element.transform, true).GetComponent<RectTransform>();
            element.ButtonsAndCost = Add<UIElement>(element, "ButtonsAndCost");
            // The element name carries the code, giving each card's button group a distinct name,
            // such as FoodButtons for the food card.
            element.ButtonsAndCost.elementName = code + "Buttons";
            var unlock = Button(element.ButtonsAndCost, "Unlock", element.OnUnlockElement);
            // The overrider's fields are set by name: its text element is the OverlayTexture under
            // the unlock button, and _interactableThenEnabled is switched on.
            element.UnlockButton = unlock.gameObject.AddComponent<UIButtonTextureOverrider>()
                .Set("_textElement", Add<OverlayTexture>(unlock, "Text")).Set("_interactableThenEnabled", true);
            element.PriceWidget = Price(element.ButtonsAndCost);
            return element;
        }

        /// <summary>
        /// A new list on each call, so the coins and crystals indicators never share one; the
        /// second curve reaches 0.8 at the halfway time, then eases to 1.
        /// </summary>
        internal static System.Collections.Generic.List<AnimationCurve> Eases() => new System.Collections.Generic.List<AnimationCurve>
        {
            AnimationCurve.Linear(0, 0, 1, 1), new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 0.8f), new Keyframe(1, 1)),
        };
    }
}
