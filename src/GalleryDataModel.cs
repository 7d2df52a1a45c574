/*
 * Tracks which gallery items are unlocked as a list of type-and-name pairs, answers per-item and
 * per-type queries, and saves through GalleryData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GalleryDataModel : AbstractSavableDataModel<GalleryData> {
    [SerializeField]
    private List<GalleryItemInfo> _unlockedItems;

    public IEnumerable<GalleryItemInfo> GetUnlockedItems() {
        // Null entries are skipped in every query built on this.
        return _unlockedItems.Where(i => i != null);
    }

    public bool IsObjectsFullUnlocked(ItemType type) {
        // Counts entries rather than distinct names and compares them with the game model's item
        // count for the type, so it assumes each item was unlocked only once.
        return GetUnlockedItems().Where(i => i.Type == type).Count() >= app.model.Game.ItemsModelByType(type).GetItems().Count();
    }

    public bool IsItemUnlocked(IItemResource item) {
        // An item matches only when both its identifier and its type agree.
        return GetUnlockedItems().Any(i => item.GetIdentifier() == i.Name && item.ItemType == i.Type);
    }

    public void UnlockItem(IItemResource item) {
        // Appends without calling IsItemUnlocked first.
        _unlockedItems.Add(new GalleryItemInfo(item.ItemType, item.GetIdentifier()));
        CallOnUpdate();
    }


    public override string Key {
        get { return DataModel.GALLERY; }
    }

    public override GalleryData GetData() {
        // Wraps the live list, so the saved data and this model share the same list.
        return new GalleryData(_unlockedItems);
    }

    public override GalleryData GetDefaultData() {
        return new GalleryData();
    }

    public override void Initialize(GalleryData data) {
        _unlockedItems = data.UnlockedItems;
    }
}

[Serializable]
public class GalleryData : Data {
    public List<GalleryItemInfo> UnlockedItems;

    public GalleryData() {
        UnlockedItems = new List<GalleryItemInfo>();
    }

    public GalleryData(List<GalleryItemInfo> unlockedItems) {
        UnlockedItems = unlockedItems;
    }
}

[Serializable]
public class GalleryItemInfo {
    public ItemType Type;

    public string Name;

    public GalleryItemInfo(ItemType type, string name) {
        Type = type;
        Name = name;
    }
}
