/*
 * A game treasure whose size value is 0.21 instead of 18.
 */
using UnityEngine;

public class CoinItemView : GameTreasureItemView
{
    protected override float _size { get { return 0.21f; } }
}
