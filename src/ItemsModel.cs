/*
 * Base for one category of collectible items, loaded as IItemResource and identified by code. It
 * reads unlock state and unlock cost for the category from game progress and configuration.
 * GetItems filters its resources, and prize and random picks are all built on that filter.
 * ResourceType and ResourcesPath come from serialized fields set per instance.
 */
using System.Collections.Generic;
using UnityEngine;
using thelab.mvc;
using System.Linq;

public abstract class ItemsModel : AbstractResourcesModel<IItemResource>
{
    public ItemType code;

    [SerializeField]
    private ResourceModel.ResourceType _resourceType;
    [SerializeField]
    private string _resourcesPath;
    [SerializeField]
    private string _localizeKey;

	public bool IsUnlocked
    {
        get
        {
            return app.model.Data.GameProgress.IsObjectUnlock(code);
        }
    }
	public string DisplayedName 
    {
        get
        {
            return I2.Loc.ScriptLocalization.Get(_localizeKey).ToUpper();
		}
	}

    public CostParameters UnlockCost
    {
        get
        {
            return app.model.Data.Configuration.Objects.GetItemsUnlockCost(code);
        }
    }

    public virtual IEnumerable<IItemResource> GetItems()
    {
        // For the alphabet, resources that are not AlphabetItemResource always pass. Alphabet
        // letters pass only when their localization matches the preset one (when UsePresetLanguage
        // is on) or otherwise the current settings localization.
        if(code == ItemType.Alphabet)
        {
            var alphabet = app.model.Game.ItemsModelByType(ItemType.Alphabet) as AlphabetItemsModel;
            if (alphabet.UsePresetLanguage) {
                return GetAllResources().
                        Where(i => {
                            var alphaItem = i as AlphabetItemResource;
                            if(alphaItem == null)
                                return true;
                            return alphaItem.ItemLocalization == alphabet.PresetLocalzation;});
            }
            return GetAllResources().
                        Where(i => {
                            var alphaItem = i as AlphabetItemResource;
                            if(alphaItem == null)
                                return true;
                            return alphaItem.ItemLocalization == app.model.Settings.CurrentLocalization;});
        }

        // Every other category keeps only resources whose ItemType equals code.
        return GetAllResources()
                    .Where(i => i.ItemType == code);
    }

    public IItemResource GetPrizeItem(GameModeModel.Code gameMode, Locations location, int difficulty)
    {
        var diffData = app.model.Data.GameProgress.GetDifficultyData(gameMode, location, difficulty);
        // A difficulty that already has its prize yields no new prize, so this returns null.
        if (diffData.HasPrize)
            return null;

        // Returns the first item, in shuffled order, that the gallery has not unlocked yet.
        // Returns null once all are unlocked.
        foreach (var item in GetItems().Shuffle())
        {
            if (app.model.Data.Gallery.IsItemUnlocked(item))
                continue;
            else
                return item;
        }
        return null;
    }
    public IEnumerable<IItemResource> GetRandomItems(int count, IItemResource exceptItem = null)
    {
        // When count covers every filtered item other than the excluded one, those items are all
        // returned unpicked.
        if (count >= GetItems().Count(i => !i.Equals(exceptItem)))
            return GetItems().Where(i => !i.Equals(exceptItem));

        // The loop keeps drawing random indices and rejects picks already taken or equal to
        // exceptItem, until count distinct items are collected. With 5 items, one excluded and
        // count 2, the shortcut is skipped because 2 < 4, and two different non-excluded items are
        // drawn. The loop ends because count is below the number of eligible items. A count of
        // zero or less returns an empty list.
        List<IItemResource> result = new List<IItemResource>();

        var items = GetItems().ToList();

        for (int i = result.Count; i < count; i++)
        {
            int randIndex;
            do
            {
                randIndex = Random.Range(0, items.Count);
            }
            while (result.Any(x => x.Equals(items[randIndex])) || items[randIndex].Equals(exceptItem));

            result.Add(items[randIndex]);
        }
        // Shuffled again, so the order of the result does not follow the order of the draws.
        result.Shuffle();
        return result;
    }
    /// <summary>
    /// Draws with replacement, so the result always has count entries and can repeat items.
    /// </summary>
    public IEnumerable<IItemResource> GetRandomItemsCount(int count)
    {
        List<IItemResource> result = new List<IItemResource>();

        var items = GetItems().ToList();

        for (int i = result.Count; i < count; i++)
        {
            var randIndex = Random.Range(0, items.Count);
            result.Add(items[randIndex]);
        }

        return result;
    }
    public IItemResource GetRandomItem()
    {
        // One random item from the filtered set.
        return GetItems().GetRandomElement();
    }

    #region implemented abstract members of ResourcesModel

    public override ResourceModel.ResourceType ResourceType
    {
        get { return _resourceType; }
    }

    public override string ResourcesPath
    {
        get { return _resourcesPath; }
    }

    #endregion
}
