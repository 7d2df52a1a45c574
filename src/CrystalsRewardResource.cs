/*
 * A reward that, when applied, adds an inspector-set number of crystals of one inspector-chosen
 * colour to the player's currency through the data controller.
 */
using System;
using System.Linq;
using thelab.mvc;
using UnityEngine;

public class CrystalsRewardResource : RewardResource
{
    
	public CrystalTypes CrystalType
    {
        get {return _crystalType;}
    }

    public int Count
    {
        get { return _count; }
    }

    [SerializeField]
    private CrystalTypes _crystalType;

    [SerializeField]
    private int _count; 

    public override void Apply()
    {
        app.controller.Data.Currency.AddCrystals(this.CrystalType ,this.Count);
    }
}
