/*
 * Loads ObjectItemResource assets from ResourcesPath and indexes them by identifier. ToDictionary
 * throws if two share an identifier.
 */
using UnityEngine;
using thelab.mvc;
using System.Linq;

public class ObjectsItemsModel : ItemsModel
{
    public override void LoadAllResources()
    {
        var items = UnityEngine.Resources.LoadAll<ObjectItemResource>(ResourcesPath).Cast<IItemResource>();
        Debug.Log("loaded " + items.Count() + " resources of type " + ResourceType);
        Resources = items.ToDictionary(l => l.GetIdentifier(), l => l);
    }
}
