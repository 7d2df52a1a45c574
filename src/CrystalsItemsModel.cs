/*
 * Picks crystals at random, either one loaded resource of a requested crystal type or one of three
 * crystal types.
 */
using System.Linq;
using thelab.mvc;

public class CrystalsItemsModel : ObjectsItemsModel
{
    public IItemResource GetCrystalOfType(CrystalTypes crystalType)
    {
        // Cast requires every resource here to be a TreasureItemResource, otherwise it throws.
        return GetAllResources().Cast<TreasureItemResource>().Where(r => r.GetTreasureType() == crystalType).GetRandomElement();
    }

    public static CrystalTypes GetRandomCrystalType()
    {
        var list = new System.Collections.Generic.List<CrystalTypes>() { CrystalTypes.Blue, CrystalTypes.Red, CrystalTypes.Green };
        return list.GetRandomElement();
    }
}
