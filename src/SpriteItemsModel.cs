/*
 * Builds item resources from every Sprite under ResourcesPath, wrapping each with this model's
 * code and view prefab, and indexes them by identifier.
 */
using System.Linq;
using UnityEngine;

public class SpriteItemsModel : ItemsModel
{
    public ItemSpriteView ViewPrefab;

    public override void LoadAllResources()
    {
        var sprites = UnityEngine.Resources.LoadAll<Sprite>(ResourcesPath);

        var items = sprites.Select(s => new SpriteItemResource(code, s, ViewPrefab)).Cast<IItemResource>();

        Debug.Log("loaded " + items.Count() + " resources of type " + ResourceType);

        // Duplicate identifiers make ToDictionary throw.
        Resources = items.ToDictionary(l => l.GetIdentifier(), l => l);
    }
}
