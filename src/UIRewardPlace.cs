/*
 * Lays out reward cards in rows of MaxCardsInLine inside CardPlaceRect, one card per sprite model,
 * with locked cards grayed. InstantiateCardPrefabs destroys earlier cards and builds two grayscale
 * material copies. It then places each card at NextCardPosition, which reads Cards.Count before
 * the card is added. The container grows after each add. Unlocked cards are then moved ahead of
 * locked ones among the siblings, and the template is active only while cloning.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using thelab.mvc;

[RequireComponent(typeof(RectTransform))]
public class UIRewardPlace : View<App>
{
    private RectTransform _rectCashed;
    [Tooltip("Префаб карточки награды;")]
    [Header("UI Elements")]
    public UIRewardCell CardPrebaf;
    [Tooltip("Rect размещения карточек;")]
    public RectTransform CardPlaceRect;

    [Header("Instantiate Params:")]
    public int MarginX;
    public int MarginY;
    /// <summary>
    /// Must be above zero, since both layout calculations divide by it and take remainders by it.
    /// </summary>
    public int MaxCardsInLine;

    [Header("Header Text:")]
    public CanvasGroup ShowableText;

    [Header("Grayscale params")]
    public float LockedAmount;
    public float UnlockedAmount;
    public Material Grayscale;

    /// <summary>
    /// Copies of Grayscale with different _GrayscaleAmount values; every locked card shares one and
    /// every unlocked card shares the other.
    /// </summary>
    private Material _grayscaleLocked;
    private Material _grayscaleUnlocked;
    public RectTransform RectCashed
    {
        get
        {
            if (_rectCashed == null)
            {
                _rectCashed = GetComponent<RectTransform>();
            }
            return _rectCashed;
        }
    }

    public ItemType ItemType { get; set; }

    public List<UIRewardCell> Cards { get; private set; }

    /// <summary>
    /// Keeps every model passed in, sprite or not; only its first entry is read, to choose the
    /// layout rule.
    /// </summary>
    private List<IItemResource> allModels = new List<IItemResource>();

    public override void Awake()
    {
        Cards = new List<UIRewardCell>();
    }

    public void InstantiateCardPrefabs(IEnumerable<IItemResource> models)
    {
        allModels = models.ToList();
        _grayscaleLocked = new Material(Grayscale);
        _grayscaleUnlocked = new Material(Grayscale);
        _grayscaleLocked.SetFloat("_GrayscaleAmount", LockedAmount);
        _grayscaleUnlocked.SetFloat("_GrayscaleAmount", UnlockedAmount);
        // The template is activated so clones start active, then deactivated at the end. Earlier
        // cards go through Destroy, which removes them at frame end, but the list is emptied at
        // once.
        CardPrebaf.gameObject.SetActive(true);
        foreach (var item in Cards)
        {
            Destroy(item.gameObject);
        }
        Cards.Clear();
        foreach (var model in models)
        {
            // Models that are not SpriteItemResource get no card, yet they still count in
            // allModels.
            var spriteItem = model as SpriteItemResource;
            if (spriteItem == null)
            {
                continue;
            }
            var unlocked = app.model.Data.Gallery.IsItemUnlocked(model);
            InstantiateLocationCard(NextCardPosition).Initialize(spriteItem, unlocked, unlocked ? _grayscaleUnlocked : _grayscaleLocked, false);
        }
        ResortCardsByGrayscale();
        CardPrebaf.gameObject.SetActive(false);
    }

    private UIRewardCell InstantiateLocationCard(Vector2 position)
    {
        // Both the spawn position and the anchored position use NextCardPosition, which gives the
        // same value here because the card joins Cards only afterward.
        UIRewardCell card = Instantiate(CardPrebaf.gameObject, position, Quaternion.identity, CardPlaceRect).GetComponent<UIRewardCell>();
        card.RectCashed.anchoredPosition3D = new Vector3(NextCardPosition.x, NextCardPosition.y, 0);
        card.RectCashed.localScale = Vector3.one;
        card.RectCashed.localRotation = Quaternion.identity;
        Cards.Add(card);
        ResizeCardPlace();
        return card;
    }

    /// <summary>
    /// Сортировка карточек. Заблокированны всегда в конце
    /// </summary>
    private void ResortCardsByGrayscale()
    {
        // OrderBy is stable and false sorts before true, so unlocked cards keep their order and
        // come first; each card is then moved to its rank among its siblings.
        var sorted = Cards.OrderBy(o => o.IsLocked).ToList();
        foreach (var card in Cards)
        {
            card.gameObject.transform.SetSiblingIndex(sorted.IndexOf(card));
        }
    }

    private void ResizeCardPlace()
    {
        // Width covers min(count, MaxCardsInLine) columns with gaps between them, and height
        // covers the rows. E.g. 7 cards, 3 per line, 100×150 cards, margins 10 and 20: width is
        // 3×100+2×10=320; 7%3 is 1, so there are 2+1 rows and height is 3×150+2×20=490. With 6
        // cards the exact-multiple branch gives 2×150+1×20=320.
        CardPlaceRect.sizeDelta = new Vector2(Mathf.Clamp(Cards.Count, 1, MaxCardsInLine) * CardPrebaf.RectCashed.sizeDelta.x + MarginX * (Mathf.Clamp(Cards.Count, 1, MaxCardsInLine) - 1), Cards.Count % MaxCardsInLine == 0 ? (Cards.Count / MaxCardsInLine) * CardPrebaf.RectCashed.sizeDelta.y + ((Cards.Count / MaxCardsInLine) - 1) * MarginY : ((Cards.Count / MaxCardsInLine) + 1) * CardPrebaf.RectCashed.sizeDelta.y + (Cards.Count / MaxCardsInLine) * MarginY);
    }

    private Vector2 NextCardPosition
    {
        get
        {
            // Position of the card about to be added: the column is count mod MaxCardsInLine and
            // the row is count div it, with rows going downward. E.g. count 4, 3 per line, 100×150
            // cards, margins 10 and 20 give column 1, row 1 and position (110, -170).
            var inLineIndex = Cards.Count % MaxCardsInLine;
            var lineIndex = Cards.Count / MaxCardsInLine;

            var firstItem = (allModels.FirstOrDefault()) as AlphabetItemResource;
            if (firstItem != null)
            {

            
            // For an English alphabet set, rows from the fourth on are shifted right by
            // (MaxCardsInLine-2)/2 whole columns using integer division, e.g. 1 column for 4 or 5
            // cards per line.
            if (firstItem.ItemType == ItemType.Alphabet && firstItem.ItemLocalization == Localization.English && lineIndex > 2)
            {
                return new Vector2((inLineIndex + (MaxCardsInLine - 2) / 2) * CardPrebaf.RectCashed.sizeDelta.x + MarginX * (inLineIndex + (MaxCardsInLine - 2) / 2), -lineIndex * CardPrebaf.RectCashed.sizeDelta.y - MarginY * lineIndex);
            }
            return new Vector2(inLineIndex * CardPrebaf.RectCashed.sizeDelta.x + MarginX * inLineIndex, -lineIndex * CardPrebaf.RectCashed.sizeDelta.y - MarginY * lineIndex);
            }
            return new Vector2(inLineIndex * CardPrebaf.RectCashed.sizeDelta.x + MarginX * inLineIndex, -lineIndex * CardPrebaf.RectCashed.sizeDelta.y - MarginY * lineIndex);
        }
    }

    public void ShowHeader()
    {
        // Shows or hides the header instantly through alpha only; the CanvasGroup's interaction
        // flags are left untouched.
        ShowableText.alpha = 1;
    }

    public void HideHeader()
    {
        ShowableText.alpha = 0;
    }
}
