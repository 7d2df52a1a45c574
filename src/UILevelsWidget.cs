using System;
using System.Collections.Generic;
using Lean.Touch;
using thelab.mvc;
using UnityEngine;

/// <summary>
/// Two scrolled pages of difficulty cards, arcade then quest; a swipe turns the page and a card
/// click reports its difficulty.
/// </summary>
public class UILevelsWidget : View<App>
{
    public UIElementsScrolling Scrolling;
    public UIDifficultyCard CardPrefab;
    public RectTransform ArcadePage;
    public RectTransform QuestPage;
    public int CardsInLine = 3;

    private List<UIDifficultyCard> _cards = new List<UIDifficultyCard>();

    /// <summary>
    /// Empty default handler lets this be invoked without a null check.
    /// </summary>
    public event Action<DifficultyModel> OnLevelSelected = (a) => { };

    /// <summary>
    /// Rebuilds both pages; the prefab is active only while cloning so the copies start active.
    /// </summary>
    public void InstantiateLevels(IEnumerable<DifficultyModel> arcade, IEnumerable<DifficultyModel> quest)
    {
        foreach (var card in _cards)
        {
            Destroy(card.gameObject);
        }
        _cards.Clear();

        CardPrefab.gameObject.SetActive(true);
        InstantiateCards(arcade, ArcadePage);
        InstantiateCards(quest, QuestPage);
        CardPrefab.gameObject.SetActive(false);
    }

    private void InstantiateCards(IEnumerable<DifficultyModel> models, RectTransform page)
    {
        int index = 0;
        foreach (var model in models)
        {
            UIDifficultyCard card = Instantiate(CardPrefab, page);
            card.name = CardPrefab.name + model.Number;
            card.RectCashed.localScale = Vector3.one;
            card.InitializeCard(model, index / CardsInLine, index % CardsInLine, CardsInLine);
            card.OnCardClicked += OnCardClickedHandler;
            _cards.Add(card);
            index++;
        }
    }

    private void OnCardClickedHandler(UIDifficultyCard card)
    {
        OnLevelSelected(card.Model);
    }

    public void OnFingerDownHandler(LeanFinger obj)
    {
    }

    /// <summary>
    /// A zero or leftward x delta goes to the next page, a rightward delta to the previous one;
    /// nothing happens past either end.
    /// </summary>
    public void OnFingerSwipeHandler(LeanFinger obj)
    {
        if (obj.SwipeDelta.x <= 0)
        {
            if (Scrolling.CurrentIndex < Scrolling.ScrollingElements.Length - 1)
                Scrolling.SetNextElement(() => { });
        }
        else
        {
            if (Scrolling.CurrentIndex > 0)
                Scrolling.SetPrevElement(() => { });
        }
    }
}
