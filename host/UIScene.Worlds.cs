// The UI scene's part for choosing a level: the worlds (locations), the item sets, the levels
// (difficulty cards of both game modes), the older difficulty and mode menus, and the unlock dialog.
using System.Linq;
using BeautifulDissolves;
using DoozyUI;
using UnityEngine;
using UnityEngine.UI;
using static Host.Inspector;

namespace Host
{
    public static partial class UIScene
    {
        /// <summary>
        /// Builds six panels, all with the Other top bar: worlds, item sets, levels, difficulty,
        /// mode and the unlock confirmation. BuildTutorial later looks up the UILocationsWidget
        /// made here and its Next and Previous buttons by name, so this part has to run before it.
        /// </summary>
        static partial void BuildWorlds(Canvas canvas, Transform panels)
        {
            var worlds = Panel<WorldsMenuPanel>(panels, "Worlds", TopWidgetElement.Other);
            Button(worlds, "Back", worlds.OnBackBtnHandler);
            var locations = worlds.LocationsWidget = Add<UILocationsWidget>(worlds, "Locations");
            locations.ClickInterval = 0.3f;
            locations.LocationText = Add<Text>(locations, "Name");
            locations.Scrolling = Scrolling(locations);
            // Makes one card per entry of GameHost.Worlds, in that order. Index i sets the card's
            // x position to 300 * i, so the third world sits at x = 600.
            var elements = GameHost.Worlds.Select((world, i) =>
            {
                var element = CardElement<UILocationSelectElement>(Card(locations.Scrolling, world.ToString(), i));
                element.ElementCode = world;
                element.LocationsWidget = locations;
                element.EffectDelayPercent = 0.5f;
                element.PreviewImage = Add<Image>(element, "Preview");
                element.LockerPlaceholder = Object("Lock", element.transform, true);
                // The locker and the unlock effect both start inactive.
                element.Locker = Locker(element);
                element.UnlockEffect = Effect(element);
                element.ButtonsAndCost = Buttons(element, world + "Buttons");
                // Play is a Unity Button, while Unlock is a DoozyUI UIButton made by the UIButton
                // helper below. The two are wired through different click events.
                element.ApplyButton = Button(element.ButtonsAndCost, "Play", element.OnSelectedElement);
                element.UnlockButton = UIButton(element.ButtonsAndCost, "Unlock", element.OnUnlockElement);
                element.PriceWidget = Price(element.ButtonsAndCost);
                return element;
            }).ToList();
            // The widget and its scrolling get the same list in the same order, so scroll position
            // i shows element i. Each scrolling element is the card's RectCached.
            locations.Set("_elements", elements);
            locations.Scrolling.ScrollingElements = elements.Select(e => e.RectCached).ToArray();
            Button(locations, "Next", locations.OnNextBtnHandler);
            Button(locations, "Previous", locations.OnPrevBtnHandler);

            var game = Panel<GameMenuPanel>(panels, "Items", TopWidgetElement.Other);
            Button(game, "Back", game.OnBackBtnHandler);
            var objects = game.ObjectsWidget = Add<UIObjectsWidget>(game, "Objects");
            objects.GetComponent<UIElement>().elementName = "Objects";
            objects.ClickInterval = 0.3f;
            objects.ObjectsText = Add<Text>(objects, "Name");
            objects.Scrolling = Scrolling(objects);
            // In the order of UIObjectsWidget's titles.
            var sets = new[] { ItemType.Alphabet, ItemType.Fruits, ItemType.Flowers, ItemType.Cars, ItemType.Sweets, ItemType.Animals };
            // Built the same way as the world cards, but without a preview image or lock
            // placeholder. The array is stored on the widget directly.
            objects.Elements = sets.Select((set, i) =>
            {
                var element = CardElement<UIObjectSelectElement>(Card(objects.Scrolling, set.ToString(), i));
                element.ElementCode = set;
                element.ObjectWidget = objects;
                element.EffectDelayPercent = 0.5f;
                element.Locker = Locker(element);
                element.UnlockEffect = Effect(element);
                element.ButtonsAndCost = Buttons(element, set + "Buttons");
                element.ApplyButton = Button(element.ButtonsAndCost, "Play", element.OnSelectedElement);
                element.UnlockButton = UIButton(element.ButtonsAndCost, "Unlock", element.OnUnlockElement);
                element.PriceWidget = Price(element.ButtonsAndCost);
                return element;
            }).ToArray();
            // The RectTransforms are fetched with GetComponent here, where the world cards use
            // RectCached. They follow the same order as Elements.
            objects.Scrolling.ScrollingElements = objects.Elements.Select(e => e.GetComponent<RectTransform>()).ToArray();
            Button(objects, "Next", objects.OnNextBtnHandler);
            Button(objects, "Previous", objects.OnPrevBtnHandler);
            // The unlock dialog starts hidden, and its UIElement is named after it.
            var confirm = game.ConfirmWidget = Add<UIObjectConfirmWidget>(game, "UnlockItems");
            confirm.gameObject.SetActive(false);
            confirm.GetComponent<UIElement>().elementName = "UnlockItems";
            confirm.Set("_headerText", Add<Text>(confirm, "Header"));
            // Each field name also names a child object. For "_blueCrystalsText", Trim drops the
            // underscores and Replace drops "Text", which gives a child "blueCrystals" that holds
            // a Text named "Count".
            foreach (var row in new[] { "_coinsText", "_blueCrystalsText", "_redCrystalsText", "_greenCrystalsText" })
                confirm.Set(row, Add<Text>(Object(row.Trim('_').Replace("Text", ""), confirm.transform, true).transform, "Count"));
            Button(confirm, "Apply", confirm.OnApplyHandler);
            Button(confirm, "Cancel", confirm.OnCancelHandler);

            var levels = Panel<LevelsMenuPanel>(panels, "Levels", TopWidgetElement.Other);
            Button(levels, "Back", levels.OnBackBtnHandler);
            var widget = levels.LevelsWidget = Add<UILevelsWidget>(levels, "LevelsWidget");
            widget.Scrolling = Scrolling(widget);
            // Two pages, arcade at x = 0 and quest at x = 300, given to the scrolling in that
            // order.
            widget.ArcadePage = Card(widget.Scrolling, "ArcadePage", 0).GetComponent<RectTransform>();
            widget.QuestPage = Card(widget.Scrolling, "QuestPage", 1).GetComponent<RectTransform>();
            widget.Scrolling.ScrollingElements = new[] { widget.ArcadePage, widget.QuestPage };
            // The card prefab comes from DifficultyCard, so it starts inactive.
            widget.CardPrefab = DifficultyCard(widget);

            var difficulty = Panel<DifficultyMenuPanel>(panels, "Difficulty", TopWidgetElement.Other);
            Button(difficulty, "Back", difficulty.OnBackBtnHandler);
            difficulty.CardPlaceRect = Object("Cards", difficulty.transform, true).GetComponent<RectTransform>();
            difficulty.CardPrebaf = DifficultyCard(difficulty);
            // A chained assignment sets all three margins to 10.
            difficulty.MarginX = difficulty.CriticallyMarginX = difficulty.MarginY = 10;

            var mode = Panel<ModeMenuPanel>(panels, "Mode", TopWidgetElement.Other);
            Button(mode, "Quest", mode.OnQuestButtonClick);
            Button(mode, "Arcade", mode.OnArcadeButtonClick);
            Button(mode, "Back", mode.OnBackBtnHandler);

            // The unlock dialog is a full panel named "Confirm", with Apply, Cancel and Back wired
            // to its handlers.
            var unlock = Panel<ConfirmMenuPanel>(panels, "Confirm", TopWidgetElement.Other);
            unlock.ObjectName = Add<Text>(unlock, "Name");
            unlock.PreviewImage = Add<Image>(unlock, "Preview");
            unlock.PriceWidget = Price(unlock);
            Button(unlock, "Apply", unlock.OnApplyBtnHandler);
            Button(unlock, "Cancel", unlock.OnCancelBtnHandler);
            Button(unlock, "Back", unlock.OnBackBtnHandler);
        }

        /// <summary>A scrolled row of cards 300 wide; the moving element carries them.</summary>
        static UIElementsScrolling Scrolling(Component parent)
        {
            // A move between cards takes 0.3 seconds.
            var scrolling = Add<UIElementsScrolling>(parent, "Scrolling");
            scrolling.MoveDuration = 0.3f;
            return scrolling;
        }

        /// <summary>
        /// Each card is 300 by 300 and is placed at x = 300 * index, so neighbouring cards touch
        /// with no gap. For example, index 1 spans 300 to 600 if the pivot is on the left edge.
        /// </summary>
        static GameObject Card(Component scrolling, string name, int index)
        {
            var card = Object(name, scrolling.transform, true);
            var rect = card.GetComponent<RectTransform>();
            rect.sizeDelta = new Vector2(300, 300);
            rect.anchoredPosition = new Vector2(300 * index, 0);
            return card;
        }

        /// <summary>A card's click animation: a DoozyUI button the card only reads the duration of.</summary>
        static T CardElement<T>(GameObject card) where T : Component
        {
            // The disabled button is added before the element component.
            card.AddComponent<UIButton>().enabled = false;
            return card.AddComponent<T>();
        }

        /// <summary>
        /// The locker starts inactive.
        /// </summary>
        static Dissolve Locker(Component element)
        {
            var locker = Add<Dissolve>(element, "Locker");
            locker.gameObject.SetActive(false);
            return locker;
        }

        static ParticleSystem Effect(Component element)
        {
            // The effect lasts one second and stays inactive until it is used.
            var effect = Add<ParticleSystem>(element, "UnlockEffect");
            effect.duration = 1f;
            effect.gameObject.SetActive(false);
            return effect;
        }

        static UIElement Buttons(Component element, string name)
        {
            // The child object is always called "Buttons", but its element name is the given one.
            // For example, ItemType.Fruits gives "FruitsButtons", so each card's buttons carry a
            // distinct element name.
            var buttons = Object("Buttons", element.transform, true).AddComponent<UIElement>();
            buttons.elementName = name;
            return buttons;
        }

        /// <summary>
        /// Unlike Button, this helper adds its listener to the DoozyUI button's OnClick.
        /// </summary>
        static UIButton UIButton(Component parent, string name, UnityEngine.Events.UnityAction onClick)
        {
            var button = Add<UIButton>(parent, name);
            button.OnClick.AddListener(onClick);
            return button;
        }

        static UIPriceWidget Price(Component parent)
        {
            // Four currency slots, in the order red, blue, green and coins. Each slot is a child
            // object holding a Text named "Count".
            var price = Add<UIPriceWidget>(parent, "Price");
            price.RedCrystallsWidget = PriceSlot(price, "Red");
            price.BlueCrystallsWidget = PriceSlot(price, "Blue");
            price.GreenCrystallsWidget = PriceSlot(price, "Green");
            price.CoinsWidget = PriceSlot(price, "Coins");
            return price;
        }

        /// <summary>
        /// Returns the slot's RectTransform, not its Text. The count label is reached as its child.
        /// </summary>
        static RectTransform PriceSlot(Component price, string name)
        {
            var slot = Object(name, price.transform, true);
            Add<Text>(slot.transform, "Count");
            return slot.GetComponent<RectTransform>();
        }

        /// <summary>The difficulty card prefab: its number, prize and coins; a click on it selects it.</summary>
        static UIDifficultyCard DifficultyCard(Component parent)
        {
            // The card is 200 by 200, set through its RectCashed.
            var card = Object("Card", parent.transform, true).AddComponent<UIDifficultyCard>();
            card.RectCashed.sizeDelta = new Vector2(200, 200);
            card.LockSprite = Add<Image>(card, "Lock");
            card.DifficultyNumber = Add<Text>(card, "Number");
            card.CoinsText = Add<Text>(card, "Coins");
            card.PrizeItem = Add<UIRewardCell>(card, "Prize");
            card.PrizeItem.ItemImage = Add<Image>(card.PrizeItem, "Image");
            card.MinAmount = 0;
            card.MaxAmount = 0.5f;
            // A Unity Button on the card's own object sends clicks to OnClickHandler.
            card.gameObject.AddComponent<Button>().onClick.AddListener(card.OnClickHandler);
            // The prefab is left inactive.
            card.gameObject.SetActive(false);
            return card;
        }
    }
}
