// The UI scene: the menu panels and the top bar. Panels and dialogs start hidden (inactive), as
// DoozyUI elements do; each has a named UIElement.
using DoozyUI;
using UnityEngine;
using UnityEngine.UI;
using static Host.Inspector;

namespace Host
{
    public static partial class UIScene
    {
        /// <summary>
        /// The constant is public and holds "UI".
        /// </summary>
        public const string Name = "UI";

        /// <summary>
        /// Creates the canvas, its camera and a "Panels" parent for every panel, then builds the
        /// main menu and settings here. The other parts come from their own files.
        /// </summary>
        public static void Build()
        {
            var canvas = Object("UI Canvas", null, true).AddComponent<Canvas>();
            Add<Camera>(canvas, "UICamera");
            var panels = Object("Panels", canvas.transform, true).transform;

            // The main menu is the only panel here that uses the Main set of top elements.
            var main = Panel<MainMenuPanel>(panels, "MainMenu", TopWidgetElement.Main);
            main.GameButton = Button(main, "Game", main.OnGameBtnClick);
            main.SettingsButton = Button(main, "Settings", main.OnSettingsBtnClick);

            var settings = Panel<SettingsMenuPanel>(panels, "Settings", TopWidgetElement.Other);
            Button(settings, "Back", settings.OnBackBtnHandler);
            settings.LanguageSelector = Add<UILanguageSelector>(settings);
            // The language selector gets its label, the settings panel and a CanvasGroup added to
            // its own object.
            settings.LanguageSelector.Set("LanguageText", Add<Text>(settings.LanguageSelector, "Language"))
                .Set("SettingsPanel", settings).Set("Widget", settings.LanguageSelector.gameObject.AddComponent<CanvasGroup>());
            Button(settings.LanguageSelector, "Next", settings.LanguageSelector.OnNextBtnHandler);
            Button(settings.LanguageSelector, "Previous", settings.LanguageSelector.OnPrevBtnHandler);
            settings.SoundSelector = Add<UISoundSelector>(settings);
            // Sound and music each get a slider whose changes go to their own OnValueChanged.
            settings.SoundSelector.Set("SoundSlider", Slider(settings.SoundSelector, settings.SoundSelector.OnValueChanged)).Set("SettingsPanel", settings);
            settings.MusicSelector = Add<UIMusicSelector>(settings);
            settings.MusicSelector.Set("MusicSlider", Slider(settings.MusicSelector, settings.MusicSelector.OnValueChanged)).Set("SettingsPanel", settings);

            // The top bar is built before the part builders. BuildSupport finds its "Support"
            // child and adds buttons to its element sets, and BuildTutorial finds its "Shop"
            // buttons. Both would fail to find them if this came later.
            BuildTopWidget(Add<UITopWidget>(canvas, "TopBar"));
            BuildWorlds(canvas, panels);
            BuildShop(canvas, panels);
            BuildSupport(canvas, panels);
            BuildDragons(canvas, panels);
            BuildRouletteAndGallery(canvas, panels);
            BuildSettingsParts(canvas, panels);
            BuildEffects(canvas, panels);
            BuildTutorial(canvas, panels);
            BuildCaveEntry(canvas, panels);
        }

        // Each issue's panels and widgets, in a file of its own (UIScene.<Part>.cs).
        static partial void BuildWorlds(Canvas canvas, Transform panels);
        static partial void BuildShop(Canvas canvas, Transform panels);
        static partial void BuildSupport(Canvas canvas, Transform panels);
        static partial void BuildDragons(Canvas canvas, Transform panels);
        static partial void BuildRouletteAndGallery(Canvas canvas, Transform panels);
        static partial void BuildSettingsParts(Canvas canvas, Transform panels);
        static partial void BuildEffects(Canvas canvas, Transform panels);
        static partial void BuildTutorial(Canvas canvas, Transform panels);
        static partial void BuildCaveEntry(Canvas canvas, Transform panels);

        /// <summary>
        /// Each panel starts inactive. It keeps the UIElement it already has, or gets a new one,
        /// named after the panel so it can be told apart by that name.
        /// </summary>
        internal static T Panel<T>(Transform parent, string name, TopWidgetElement topBar) where T : PanelView
        {
            var panel = Add<T>(parent, name);
            panel.gameObject.SetActive(false);
            (panel.GetComponent<UIElement>() ?? panel.gameObject.AddComponent<UIElement>()).elementName = name;
            // Every panel made here shows the top bar, and the given argument picks which of its
            // two element sets is used.
            panel.IsTopPanelShowing = true;
            panel.TopBarElement = topBar;
            return panel;
        }

        /// <summary>A new UI (RectTransform) child holding a T.</summary>
        internal static T Rect<T>(Component parent, string name) where T : Component
        {
            // A T that is already on the new object is reused rather than added twice.
            var go = Object(name, parent.transform, true);
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }

        internal static UIElement Element(Component parent, string name)
        {
            // The element starts hidden, and its element name is the child's name.
            var element = Add<UIElement>(parent, name);
            element.gameObject.SetActive(false);
            element.elementName = name;
            return element;
        }

        static Slider Slider(Component parent, UnityEngine.Events.UnityAction<float> onValueChanged)
        {
            var slider = Add<Slider>(parent, "Slider");
            // The range tops out at 100, and the slider starts at that maximum.
            slider.maxValue = 100;
            slider.value = 100;
            slider.onValueChanged.AddListener(onValueChanged);
            return slider;
        }

        internal static UICurrencyPopUpWidget Currency(Component parent, string name)
        {
            // The pop-up starts fully transparent and the count starts at "0". The three parts are
            // handed to the widget's fields.
            var widget = Object(name, parent.transform, true).AddComponent<UICurrencyPopUpWidget>();
            var popUp = Add<UIWidget>(widget, "PopUp");
            popUp.GetComponent<CanvasGroup>().alpha = 0;
            var count = Add<Text>(widget, "Count");
            count.text = "0";
            return widget.Set("_currencyText", count).Set("_popUpText", Add<Text>(popUp, "Text"))
                .Set("_popUpWidget", popUp);
        }

        /// <summary>
        /// Makes the Main and Other element sets, plus hidden quit, restore, support, Google and
        /// help dialogs, then the currency, dragon progress and rewarded ads parts.
        /// </summary>
        static void BuildTopWidget(UITopWidget top)
        {
            top.MainUITopElements = Element(top, "TopMain");
            top.OtherUITopElements = Element(top, "TopOther");
            var quit = Element(top, "Quit");
            var restore = Element(top, "Restore");
            var support = Element(top, "Support");
            top.Set("_googleUIElement", Element(top, "Google")).Set("_restoreUIElement", restore)
                .Set("_quitUIElement", quit).Set("_supportUIElement", support).Set("_helpUIElement", Element(top, "Help"));
            // Both sets get Exit and Restore buttons, so they are there whichever set a panel
            // shows.
            foreach (var set in new Component[] { top.MainUITopElements, top.OtherUITopElements })
            {
                Button(set, "Exit", top.OnExitBtnClick);
                Button(set, "Restore", top.OnRestoreBtnClick);
            }
            // Apply and Cancel of the quit and restore dialogs go to the top widget's handlers.
            Button(quit, "Apply", top.OnQuitApplyBtnClick);
            Button(quit, "Cancel", top.OnQuitCancelBtnClick);
            Button(restore, "Apply", top.OnRestoreApplyBtnClick);
            Button(restore, "Cancel", top.OnRestoreCancelBtnClick);
            top.RestoreText = Add<Text>(restore, "Text");
            top.CoinsRoot = Object("Coins", top.transform, true).GetComponent<RectTransform>();
            top.CoinsText = Currency(top.CoinsRoot, "CoinsText");

            var crystals = top.CrystalsWidget = Add<UIMenuCrystalsIndicator>(top, "Crystals");
            crystals.RedCrystalsCount = Currency(crystals, "Red");
            crystals.BlueCrystalsCount = Currency(crystals, "Blue");
            crystals.GreenCrystalsCount = Currency(crystals, "Green");
            // The crystal roots are the currency widgets' own RectTransforms.
            crystals.RedCrystallsRoot = crystals.RedCrystalsCount.GetComponent<RectTransform>();
            crystals.BlueCrystallsRoot = crystals.BlueCrystalsCount.GetComponent<RectTransform>();
            crystals.GreenCrystallsRoot = crystals.GreenCrystalsCount.GetComponent<RectTransform>();

            // The upgrade effect starts inactive and goes to the progress widget, which is given a
            // 1-second upgrade animation.
            var upgradeEffect = Object("UpgradeEffect", top.transform, true);
            upgradeEffect.SetActive(false);
            top.DragonProgress = Add<UIDragonProgressWidget>(top, "DragonProgress")
                .Set("_progressFilling", Add<Image>(top, "Filling")).Set("_dragonIcon", Add<Image>(top, "DragonIcon"))
                .Set("_dragonUpgradeEffect", upgradeEffect).Set("_upgradeAnimDuration", 1f);
            // The rewarded ads button holds a Text named "Text" for its reward.
            top.RewardedAdsButton = Add<UIRewardedAdsButton>(top, "RewardedAds");
            top.RewardedAdsButton.RewardText = Add<Text>(top.RewardedAdsButton, "Text");
        }
    }
}
