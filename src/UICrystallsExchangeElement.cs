/*
 * Counter for one crystal type on the exchange screen. Increase and Decrease step it, and the
 * setter clamps it at zero, updates the label and raises OnCrystalsCountChanged only when the
 * value really changes.
 */
using System;
using thelab.mvc;
using UnityEngine;
using UnityEngine.UI;

public class UICrystallsExchangeElement : View<App> 
{
	public CrystalTypes CrystalType;

    public event Action OnCrystalsCountChanged = () => { };

	public Text CrystalsCountLabel;
	public Text CoinsExchangeCountLabel;

	/// <summary>
	/// Starts at -1 so the Reset in Start counts as a change, which writes the label and raises the
	/// event.
	/// </summary>
	private int _crystalsCount = -1;
    public int CrystalsCount
    {
	    get { return _crystalsCount; }
	    private set
	    {
		    // Decreasing at zero stays at zero and raises no event.
		    value = Mathf.Max(0, value);
		    if (_crystalsCount == value)
		    {
			    return;
		    }

		    _crystalsCount = value;
		    CrystalsCountLabel.text = _crystalsCount.ToString();
            OnCrystalsCountChanged();
	    }
    }

	[Header("Hiddable widgets")]
	public GameObject Effect;

	void Start()
	{
		Reset();
	}

	public void IncreaseCrystals()
	{
		CrystalsCount++;
	}

	public void DecreaseCrystals()
	{
		CrystalsCount--;
	}

	public void Reset()
	{
		CrystalsCount = 0;
	}

	public void SetVisible(bool visible)
	{
		Effect.SetActive(visible);
	}
}
