/*
 * Chooses the area's start point by the arena dragon's upgrade level, using the list entry whose
 * index equals that level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CaveFoodElementView : CaveElementView
{
    [SerializeField]private List<Transform> _dragonPointsByUpgrade = new List<Transform>();

    public override Transform AreaStartPoint
    {
        get
        {
            // Any failure, such as a missing dragon or an upgrade past the end of the list
            // (upgrade 3 with three entries), falls back to the serialized start point.
            try
            {
                CaveDragonView caveDragon = app.view.Cave.Arena.Dragon;
                int upgrade = caveDragon.GetUpgrade();
                return _dragonPointsByUpgrade.ElementAt(upgrade);
            }
            catch (Exception)
            {
                return _areaStartPoint;
            }
        }
    }
}
