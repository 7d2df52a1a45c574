/*
 * One card in a grid of difficulty lines. InitializeCard stores the model, picks the sprite and
 * number color by line (0 green, 1 yellow, 2 red), sets a grayscale amount that depends on the
 * card's position, and shows the coin prize and an optional item prize. Clicking raises
 * OnCardClicked with this card.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using thelab.mvc;

[RequireComponent(typeof(Image))]
public class UIDifficultyCard : View<App>
{
	public event Action<UIDifficultyCard> OnCardClicked = a => { };
	private Image _imageCashed;
	
	[Header("UIElements:")]
	public Image LockSprite;
	public Text DifficultyNumber;
	public UIRewardCell PrizeItem;
	public Text CoinsText;
	
	[Header("Sprites")]
	public Sprite GreenSprite;
	public Sprite YellowSprite;
	public Sprite RedSprite;
	
	[Header("Line text Colors")]
	public Color GreenLineColor;
	public Color YellowLineColor;
	public Color RedLineColor;

	[Header("Grayscale Amount")] 
	public float MinAmount;
	public float MaxAmount;
	
	public Image ImageCashed
	{
		get
		{
			if (_imageCashed == null)
			{
				_imageCashed = GetComponent<Image>();
			}
			return _imageCashed;
		}
	}

	private RectTransform _rectCashed;

	public RectTransform RectCashed
	{
		get
		{
			if (_rectCashed == null) _rectCashed = GetComponent<RectTransform>();
			return _rectCashed;
		}
	}

	public DifficultyModel Model { get; private set; }

	public void InitializeCard(DifficultyModel model, int cardLine, int cardIndex, int cardsInLine)
	{
		Model = model;
		InitDifficultyImage(cardLine, cardIndex, cardsInLine);
		InitUIElements(Model, cardLine);
	}

	private void InitDifficultyImage(int cardLine, int cardIndex, int cardsInLine)
	{
		ImageCashed.sprite = SpriteByLineNumber(cardLine);
		// Copies the material so the grayscale set below affects only this card and not others
		// sharing the original material.
		ImageCashed.material = new Material(ImageCashed.material);
		ImageCashed.material.SetFloat("_GrayscaleAmount", AmountByCardIndex(cardIndex, cardsInLine));
	}

	private void InitUIElements(DifficultyModel model, int cardLine)
	{
		DifficultyNumber.text = model.Number.ToString();
		DifficultyNumber.color = NumberColorByLineNumber(cardLine);
		InitializePrize(model);
	}

	private void InitializePrize(DifficultyModel model)
	{
		// Both are hidden first, so every early return below leaves them hidden.
		PrizeItem.gameObject.SetActive(false);
		CoinsText.gameObject.SetActive(false);
		var prize = app.model.Data.GameProgress.GetPrize(model.GameMode, model.Location.Location, model.Number);
		// With no prize or zero coins nothing is shown, even if the prize carries an item id.
		if(prize == null || prize.coins == 0)
		{
			return;
		}
		CoinsText.text = prize.coins.ToString();
		CoinsText.gameObject.SetActive(true);

		// Coins are shown alone when the prize has no item id.
		if (string.IsNullOrEmpty(prize.id))
		{
			return;
		}
		// The item is looked up in the current items model. Anything that is not a
		// SpriteItemResource is skipped.
		var resource = app.model.Game.ItemsModelByType(app.model.Game.CurrentItemsModel.code).GetById(prize.id) as SpriteItemResource;
		if (resource == null)
		{
			return;
		}
		PrizeItem.Initialize(resource, isPrize: true);
		PrizeItem.gameObject.SetActive(true);
	}

	private Sprite SpriteByLineNumber(int lineNumber)
	{
		switch (lineNumber)
		{
			case 0:
				return GreenSprite;
			case 1:
				return YellowSprite;
			case 2:
				return RedSprite;
			default:
				// Any line other than 0 to 2 gets no sprite, and white for the number color.
				return null;
		}
	}

	private Color NumberColorByLineNumber(int lineNumber)
	{
		switch (lineNumber)
		{
			case 0:
				return GreenLineColor;
			case 1:
				return YellowLineColor;
			case 2:
				return RedLineColor;
			default:
				return Color.white;
		}
	}

	private float AmountByCardIndex(int index, int cardsInLine)
	{
		// A single card gets MaxAmount, which also avoids dividing by zero below.
		if (cardsInLine <= 1)
		{
			return MaxAmount;
		}
		// Interpolates linearly from MaxAmount at the first card to MinAmount at the last. With 5
		// cards, Min 0 and Max 1, index 2 gives 2/4 = 0.5, so the amount is 0.5.
		float amountByHalfWayPoint = (float) index / (cardsInLine - 1);
		return MaxAmount - (amountByHalfWayPoint * (MaxAmount - MinAmount));
	}

	public void OnClickHandler()
	{
		OnCardClicked(this);
	}
}
