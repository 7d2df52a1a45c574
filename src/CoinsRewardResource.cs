/*
 * A reward that, when applied, adds its inspector-set coin count to the player's currency.
 */
using System;
using System.Linq;
using thelab.mvc;
using UnityEngine;

public class CoinsRewardResource : RewardResource
{
    public int Count
    {
        get { return _count; }
    }

    [SerializeField]
    private int _count;

    public override void Apply()
    {
        app.controller.Data.Currency.AddCoins(this.Count);
    }
}
