// The gallery of won items (issue "Roulette after a win, and the gallery of won items"): the menu's
// gallery panel, reached from the main menu, and the cave's gallery in the cave UI, each a row of
// item set pages (UIRewardPlace) whose cards (UIRewardCell) the panels lay out.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host.Inspector;

namespace Host
{
    public static partial class UIScene
    {
        const float GalleryPageWidth = 800;

        static partial void BuildRouletteAndGallery(Canvas canvas, Transform panels)
        {
            var gallery = Panel<GalleryMenuPanel>(panels, "Gallery", TopWidgetElement.Other);
            gallery.ElementsHeader = Add<Text>(gallery, "Header");
            Button(gallery, "Back", gallery.OnBackBtnHandler);
            Button(gallery, "Next", gallery.OnNextPanel);
            Button(gallery, "Previous", gallery.OnPrevPanel);
            var places = GalleryPlaces(gallery, false, out gallery.ElementsScrolling);
            gallery.Alphabet = places[0];
            gallery.DigitsAndMaths = places[1];
            gallery.FruitsAndVegs = places[2];
            gallery.Candies = places[3];
            gallery.Flowers = places[4];
            gallery.Cars = places[5];

            // Nothing in the scripts opens the gallery: the main menu's button moves on to it through
            // PanelsController, as the inspector wires it.
            var main = panels.GetComponentInChildren<MainMenuPanel>(true);
            Button(main, "Gallery", () => main.app.controller.Panels.MoveOnToPanel(gallery));
        }

        /// <summary>The cave's gallery: pages of the item sets and a gift that shows once a set is whole.</summary>
        static void BuildCaveGallery(Canvas canvas)
        {
            var gallery = Object("CaveGallery", canvas.transform, true).AddComponent<CaveGalleryPanel>();
            gallery.ClickInterval = 0.5f;
            var places = GalleryPlaces(gallery, true, out gallery.ElementsScrolling);
            gallery.Alphabet = places[0];
            gallery.DigitsAndMaths = places[1];
            gallery.FruitsAndVegs = places[2];
            gallery.Candies = places[3];
            gallery.Flowers = places[4];
            gallery.Cars = places[5];
            Button(gallery, "NextSet", gallery.OnNextPanel);
            Button(gallery, "PreviousSet", gallery.OnPrevPanel);

            var gifts = gallery.Gifts = Add<GalleryGiftsController>(gallery, "Gifts");
            gifts.QuestionGift = GiftImage(gifts, "QuestionGift");
            gifts.Gifts = places.Select(p => new GalleryGiftsController.GiftByObjectType
            {
                Type = SetType(p.name),
                Gift = GiftImage(gifts, p.name + "Gift")
            }).ToArray();
        }

        static readonly string[] GallerySets = { "Alphabet", "DigitsAndMaths", "FruitsAndVegs", "Candies", "Flowers", "Cars" };

        static ItemType SetType(string place) => new[] { ItemType.Alphabet, ItemType.Animals, ItemType.Fruits,
            ItemType.Sweets, ItemType.Flowers, ItemType.Cars }[System.Array.IndexOf(GallerySets, place)];

        static Transform GiftImage(Component parent, string name)
        {
            var image = Add<Image>(parent, name);
            image.sprite = new Sprite { name = name };
            image.gameObject.SetActive(false);
            return image.transform;
        }

        /// <summary>The pages side by side in a laid-out row; each has a header (with the set's name when
        /// headers, as the cave's gallery shows them in place of the panel's header) and a card prefab.</summary>
        static UIRewardPlace[] GalleryPlaces(Component parent, bool headers, out UIElementsScrolling scrolling)
        {
            var row = Object("Sets", parent.transform, true);
            row.AddComponent<HorizontalLayoutGroup>();
            row.AddComponent<ContentSizeFitter>();
            scrolling = row.AddComponent<UIGalleryElementsScrolling>();
            scrolling.MoveDuration = 0.3f;
            var grayscale = new Material { name = "Grayscale" };
            var places = GallerySets.Select((name, i) =>
            {
                var place = Object(name, row.transform, true).AddComponent<UIRewardPlace>();
                place.RectCashed.sizeDelta = new Vector2(GalleryPageWidth, 600);
                place.RectCashed.anchoredPosition = new Vector2(i * GalleryPageWidth, 0);
                place.ShowableText = Add<CanvasGroup>(place, "Header");
                if (headers) Add<Text>(place.ShowableText, "Text").text = name.ToUpper();
                place.CardPlaceRect = Object("Cards", place.transform, true).GetComponent<RectTransform>();
                var card = place.CardPrebaf = Add<UIRewardCell>(place, "Card");
                card.RectCashed.sizeDelta = new Vector2(150, 150);
                card.ItemImage = Add<Image>(card, "Image");
                card.LockedAlpha = 0.5f;
                place.MarginX = place.MarginY = 10;
                place.MaxCardsInLine = 4;
                place.Grayscale = grayscale;
                place.LockedAmount = 1;
                place.UnlockedAmount = 0;
                return place;
            }).ToArray();
            scrolling.ScrollingElements = places.Select(p => p.RectCashed).ToArray();
            return places;
        }
    }
}
