/*
 * Builds a grid of difficulty cards from the current location's difficulty models and starts game
 * loading when a card is clicked. Initialize passes the models to InstantiateCardPrefabs, which
 * destroys the previous cards and sets MaxCardsInLine to a third of the model count, rounded up.
 * It then clones the prefab into each next grid slot and resizes the container after every card.
 * The Cards list is the shared state: the slot position is read from its count before a card is
 * added, and the row and column are read after. Initialize also subscribes to game start so that
 * the start timer panel opens.
 */
using System.Collections.Generic;
using thelab.mvc;
using UnityEngine;
using System.Linq;
using DoozyUI;

[RequireComponent(typeof(UIElement))]
public class DifficultyMenuPanel : PanelView
{
    #region Serialized Fields

    [Header("UI Elements")]
    [Tooltip("Префаб карточки сложности;")]
    public UIDifficultyCard CardPrebaf;

    [Tooltip("Rect размещения карточек;")]
    public RectTransform CardPlaceRect;

    [Header("Instantiate Params:")]
    public int MarginX;

    public int CriticallyMarginX;

    public int MarginY;

    public int MaxCardsInLine;

    #endregion

    private int _oldXMargin = -1;

    public int ResultMarginX
    {
        // The number of cards per line is ceil(count / 3), so CriticallyMarginX takes over from 19
        // models upward (ceil(19 / 3) = 7).
        get { return MaxCardsInLine >= 7 ? CriticallyMarginX : MarginX; }
    }
    #region Public Properties

    public List<UIDifficultyCard> Cards { get; private set; }

    #endregion


    #region Unity actions

    private void Awake()
    {
        base.Awake();
        // The list must exist before InstantiateCardPrefabs runs, because that method destroys and
        // clears its entries first.
        Cards = new List<UIDifficultyCard>();
    }

    #endregion

    void OnCardClickHandler(UIDifficultyCard card)
    {
        // The clicked card's model becomes the current difficulty before loading starts.
        app.model.Game.CurrentDifficulty = card.Model;
        app.controller.Game.StartGameLoading();
    }


    public void OnBackBtnHandler()
    {
        GameMenuPanel panel = app.view.Panels.GetPanel<GameMenuPanel>();

        // Both panels animate in the Previous direction, so the game menu slides back in as this
        // panel leaves.
        panel.SetMoveAnimation(PanelsView.PanelsAnimation.Show, PanelsView.PanelsOrder.Previous);
        SetMoveAnimation(PanelsView.PanelsAnimation.Hide, PanelsView.PanelsOrder.Previous);

        app.controller.Panels.MoveOnToPanel(panel);
    }

    private void OnGameStartHandler(GameModel.GameStatus status)
    {
        app.controller.Panels.OpenPanel<StartTimerPanel>();
    }

    #region API

    public void InstantiateCardPrefabs(IEnumerable<DifficultyModel> models)
    {
        // Clones copy the prefab's active state, so the template is switched on while cloning and
        // switched off again at the end.
        CardPrebaf.gameObject.SetActive(true);
        foreach (var e in Cards)
        {
            Destroy(e.gameObject);
        }
        Cards.Clear();

        // For example, 5 models give ceil(5 / 3) = 2 cards per line, which makes 3 rows. The
        // models are enumerated twice, here and in the loop.
        MaxCardsInLine = Mathf.CeilToInt(models.Count() / 3f);

        foreach (var model in models)
        {
            // The position uses Cards.Count before the add, and the X and Y indexes use Count - 1
            // after it, so both refer to the same slot. For the third card with 2 per line, the
            // slot index is 2, the column is (3 - 1) % 2 = 0 and the row is 1.
            UIDifficultyCard uiCard = InstantiateLocationCard(NextCardPosition);
            uiCard.InitializeCard(model, NextCardYPos, NextCardXPos, MaxCardsInLine);
            uiCard.OnCardClicked += OnCardClickHandler;
        }
        CardPrebaf.gameObject.SetActive(false);
    }

    #endregion

    #region Private Methods


    private UIDifficultyCard InstantiateLocationCard(Vector2 position)
    {
        var cardObj = Instantiate(CardPrebaf.gameObject, position, Quaternion.identity, CardPlaceRect).GetComponent<UIDifficultyCard>();
        // The position passed to Instantiate is a world position, so the slot is set again as an
        // anchored position inside CardPlaceRect. The card has not been added yet, so this is the
        // same slot.
        cardObj.RectCashed.anchoredPosition = NextCardPosition;
        cardObj.RectCashed.localScale = Vector3.one;

        Cards.Add(cardObj);

        ResizeCardPlace();

        return cardObj;
    }

    /// <summary>
    /// Example: 5 cards, 2 per line, cards 100x150, margin X 10, margin Y 20. The width is 2 * 100
    /// + 10 * 1 = 210 and the height is 3 * 150 + 2 * 20 = 490. The clamp keeps the width to at
    /// least one card.
    /// </summary>
    private void ResizeCardPlace()
    {
        // Width covers up to one row of cards plus gaps between them; height covers the rows,
        // a partial one too, plus the gaps between them.
        CardPlaceRect.sizeDelta = new Vector2(
            Mathf.Clamp(Cards.Count, 1, MaxCardsInLine) * CardPrebaf.RectCashed.sizeDelta.x + ResultMarginX * (Mathf.Clamp(Cards.Count, 1, MaxCardsInLine) - 1),
            Mathf.CeilToInt((float)Cards.Count / MaxCardsInLine) * CardPrebaf.RectCashed.sizeDelta.y + (Mathf.CeilToInt((float)Cards.Count / MaxCardsInLine) - 1) * MarginY);
    }

    private int NextCardXPos => ((Cards.Count - 1) % MaxCardsInLine);
    private int NextCardYPos => ((Cards.Count - 1) / MaxCardsInLine);

    private Vector2 NextCardPosition
    {
        get
        {
            var x = Cards.Count % MaxCardsInLine;
            var y = Cards.Count / MaxCardsInLine;
            // Gives the centre of a slot, growing right and downward: x * (width + margin) + width
            // / 2. Slot 3 with 2 per line is column 1, row 1, which is (1.5 * width + margin, -1.5
            // * height - MarginY).
            return new Vector2(x * CardPrebaf.RectCashed.sizeDelta.x + CardPrebaf.RectCashed.sizeDelta.x / 2 + ResultMarginX * x,
                -y * CardPrebaf.RectCashed.sizeDelta.y - CardPrebaf.RectCashed.sizeDelta.y / 2 - MarginY * y);
        }
    }

    #endregion


    public override void Initialize()
    {
        InstantiateCardPrefabs(app.model.Game.Scene.Locations.CurrentLocation.DifficultiesModels);
        // When the game starts, the start timer panel opens.
        app.model.Game.OnGameStartEvent += OnGameStartHandler;
    }
}
