/*
 * Shows the current challenge item in a highlighted cell, the image of the next item, and how many
 * items remain from the current one onward in the challenge list. The cell's burning effect
 * follows the Objects power-up. It starts when an item is set while the power-up is active, and it
 * is toggled by activate and stop events while the panel is enabled.
 */
using DG.Tweening;
using System.Collections.Generic;
using thelab.mvc;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class UIFoundItemsPanel : View<App>
{
    #region Serialized Fields
    [Header("UI Elements")]
    [Tooltip("Префаб карточки награды;")]
    public UIItemCell CardPrebaf;

    [Tooltip("Rect размещения карточек;")]
    public RectTransform CardPlaceRect;

    public Image NextItemImage;

    public Text FoundText;

    #endregion

    #region Fields

    private IItemResource _currentItem;

    [SerializeField]
    private UIItemCell _itemCell;

    #endregion

    #region Properties

    private ItemType _code
    {
        get { return _currentItem.ItemType; }
    }

    public bool coinsAnimationPlaying { get; private set; }

    public List<IItemResource> ChallengeCards
    {
        get { return app.model.Game.Status.ChallengeItems; }
    }

    private ItemView _currentQuestObject
    {
        get { return app.view.Game.Scene.InstantiatedByModel(_currentItem); }
    }

    #endregion


    #region Unity actions

    public override void Awake()
    {
        base.Awake();
    }
    #endregion

    private void OnEnable()
    {
        app.model.Game.PowerUps.OnPowerUpActivate += OnPowerUpActivated;
        app.model.Game.PowerUps.OnPowerUpStopped += OnPowerUpStopped;
    }

    private void OnDisable()
    {
        app.model.Game.PowerUps.OnPowerUpActivate -= OnPowerUpActivated;
        app.model.Game.PowerUps.OnPowerUpStopped -= OnPowerUpStopped;
    }

    public void SetCurrentItem(IItemResource item)
    {
        // The previous cell is stopped and hidden before switching items. A null item leaves it
        // hidden.
        if (_currentItem != null)
        {
            _itemCell.StopHighlight();
            _itemCell.StopBurning();
            _itemCell.gameObject.SetActive(false);
        }

        _currentItem = item;

        if (_currentItem == null)
        {
            return;
        }

        // The item is cast to SpriteItemResource, so an item of another type arrives as null.
        _itemCell.Initialize(_currentItem as SpriteItemResource);
        _itemCell.gameObject.SetActive(true);
        _itemCell.StartHighlight();

        SetNextItemSprite(NextItemSprite);

        FoundText.text = NextItemsCount.ToString();

        if (app.model.Game.PowerUps.GetById(PowerUpId.Objects).IsActive)
        {
            _itemCell.StartBurning();
        }
    }

    /// <summary>
    /// The next item is the one after the current item, clamped to the last. With 4 items, current
    /// index 1 gives index 2, and current index 3 gives itself. An item missing from the list gives
    /// index 0.
    /// </summary>
    private SpriteItemResource NextItemSprite => ChallengeCards[Mathf.Clamp(ChallengeCards.IndexOf(_currentItem) + 1, 0, ChallengeCards.Count - 1)] as SpriteItemResource;

    /// <summary>
    /// Counts the current item and everything after it. With 4 items and the current item at index
    /// 1, this gives 3. It gives 0 if the item is not in the list.
    /// </summary>
    private int NextItemsCount => ChallengeCards.SkipWhile(e => e != _currentItem).Count();

    public void SetNextItemSprite(SpriteItemResource sprite)
    {
        // A count of 1 or less means the current item is the last one or is not in the list, so
        // the next image is hidden.
        if (NextItemsCount <= 1)
        {
            NextItemImage.gameObject.SetActive(false);
        }
        else
        {
            NextItemImage.gameObject.SetActive(true);
            NextItemImage.sprite = sprite.Sprite;
        }
    }

    public void Dispose()
    {
    }

    private void OnPowerUpStopped(IPowerUp powerUp)
    {
        // Other power-ups are ignored, and so is any event that arrives when no item is set.
        if (powerUp.Id != PowerUpId.Objects
            || _currentItem == null)
        {
            return;
        }

        _itemCell.StopBurning();
    }

    private void OnPowerUpActivated(IPowerUp powerUp)
    {
        if (powerUp.Id != PowerUpId.Objects
            || _currentItem == null)
        {
            return;
        }

        _itemCell.StartBurning();
    }

    public void ForceStopAnimation()
    {
        _itemCell.StopHighlight();
    }

    public void ForceStartAnimation()
    {
        _itemCell.StartHighlight();
    }
}
