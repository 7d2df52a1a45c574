/*
 * Serializable price of coins plus red, blue and green amounts, kept in range by OnValidate and
 * turned into CostParameters.
 */
using System;
using UnityEngine;
/// <summary>
/// Модель данных описывающая цену на объекте.
/// </summary>
[System.Serializable]
public class ObjectCost
{
	public int Coins;
	public int Red;
	public int Blue;
    public int Green;

    public ObjectCost()
    {
    }

    public void OnValidate()
    {
        // Negatives become 0; coins cap at 100000, colours at 1000.
        Coins = Mathf.Clamp(Coins, 0, 100000);
        Red = Mathf.Clamp(Red, 0, 1000);
        Blue = Mathf.Clamp(Blue, 0, 1000);
        Green = Mathf.Clamp(Green, 0, 1000);
    }
    public CostParameters ToCostParameters
    {
        get 
        {
            // Coins go last here.
            return new CostParameters(Red, Blue, Green, Coins);
        }
    }

    
}
