/*
 * Adds treasure helpers to the object resource: one builds a view converted for cave use, and one
 * reads the prefab's crystal type.
 */
using System;
using UnityEngine;

public class TreasureItemResource : ObjectItemResource
{
    public TreasureItemView GetCaveTreasureView()
    {
        GameTreasureItemView treasureView = GetView() as GameTreasureItemView;
        // Copies the game view's fields into a new TreasureItemView on the same object, then
        // destroys the game view, its collider's object and any collider on the root.
        TreasureItemView newTreasureView = treasureView.gameObject.AddComponent<TreasureItemView>();
        newTreasureView.Name = treasureView.Name;
        newTreasureView.Type = treasureView.Type;
        newTreasureView.ObjectToHide = treasureView.ObjectToHide;
        newTreasureView.Effect = treasureView.Effect;
        Destroy(treasureView.cachedCollider.gameObject);
        Destroy(treasureView);

        var treasureCollider = treasureView.gameObject.GetComponent<Collider>();
        if (treasureCollider)
        {
            Destroy(treasureCollider);
        }
        return newTreasureView;
    }

    public CrystalTypes GetTreasureType()
    {
        CrystalItemView view = _view as CrystalItemView;
        if (view == null)
        {
            // Any prefab that is not a crystal view counts as a coin.
            return CrystalTypes.Coin;
        }
        return view.Type;
    }
}
