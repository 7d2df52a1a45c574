/*
 * Loads reward resources from a configured path and selects among them by type. Random selection
 * draws without replacement from the matching rewards, optionally after removing an excluded set,
 * and throws if fewer remain than were requested. It also works out which skin rewards can't be
 * won: all skins of dragons the player hasn't bought, and skins the player already owns.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using thelab.mvc;
using UnityEngine;

public class RewardsModel : ResourcesModel<RewardResource>
{
    [SerializeField]
    private string _path;

    public override ResourceModel.ResourceType ResourceType
    {
        get { return ResourceModel.ResourceType.Reward; }
    }

    public override string ResourcesPath
    {
        get { return _path; }
    }

    public IEnumerable<T> GetResourcesByType<T>() where T : RewardResource
    {
        return GetAllResources().OfType<T>();
    }

    public IEnumerable<RewardResource> GetResourcesByType(RewardResource.RewardType type)
    {
        return GetAllResources().Where(r => r.Type == type);
    }


    public IEnumerable<RewardResource> GetRandomByType(RewardResource.RewardType type, int count)
    {
        // A count of zero or below returns an empty list instead of drawing.
        if (count < 1)
        {
            return new List<RewardResource>();
        }

        var typed = GetAllResources().Where(r => r.Type == type).ToList();

        // Checked up front so that the draw loop always has something left to pick.
        if (typed.Count < count)
        {
           throw new ArithmeticException("Попытка отобрать ресурсов наград больше, чем есть подобного типа;");
        }

        var result = new List<RewardResource>();

        // Each pick is removed from the pool, so no reward repeats: a pool of 5 and a count of 3
        // leave 2 rewards unpicked.
        do
        {
            // The int overload of Random.Range excludes its upper bound, so the index stays inside
            // the shrinking list.
            var rnd = UnityEngine.Random.Range(0, typed.Count); // не роскошно, но нет желания усложнять
            result.Add(typed[rnd]);
            typed.Remove(typed[rnd]);
            
        } while (result.Count < count);

        return result;
    }

    public IEnumerable<RewardResource> GetRandomByType(RewardResource.RewardType type, int count, IEnumerable<RewardResource> excluding) 
    {
        if (count < 1)
        {
            return new List<RewardResource>();
        }

        var typed = GetAllResources().Where(r => r.Type == type).ToList();

        // Each excluded reward removes one occurrence from the pool, and rewards that aren't in
        // the pool are ignored.
        foreach (var ex in excluding)
        {
            typed.Remove(ex);
        }

        if (typed.Count < count)
        {
           throw new ArithmeticException("Попытка отобрать ресурсов наград больше, чем есть подобного типа;");
        }

        var result = new List<RewardResource>();

        do
        {
            var rnd = UnityEngine.Random.Range(0, typed.Count); // не роскошно, но нет желания усложнять
            result.Add(typed[rnd]);
            typed.Remove(typed[rnd]);
            
        } while (result.Count < count);

        return result;
    }

    /// <summary>
    /// Gives the size of the pool that the excluding draw would use, so callers can request no more
    /// than this and avoid the exception.
    /// </summary>
    public int ExcludingCountByType(RewardResource.RewardType type, IEnumerable<RewardResource> excluding)
    {
        var typed = GetAllResources().Where(r => r.Type == type).ToList();

        foreach (var ex in excluding)
        {
            typed.Remove(ex);
        }

        return typed.Count;
    }




    public IEnumerable<SkinRewardResource> GetSkinsByDragonType(DragonType type)
    {
        return this.GetResourcesByType<SkinRewardResource>().Where(s => s.DragonType == type);
    }

    public IEnumerable<DragonType> LockedDragons
    {
        get 
        {
            return app.model.Game.Dragons.GetAllResources().Where(r => !app.model.Game.Dragons.IsBought(r.GetDragonType())).Select(r => r.GetDragonType()); 
        }
    }

    /// <summary>
    /// A skin is inaccessible when its dragon isn't bought or the skin is already owned; only the
    /// three listed dragon types are checked, each under its string id.
    /// </summary>
    public IEnumerable<RewardResource> GetInaccessibleSkins()
    {
        var resultList = new List<RewardResource>();


        foreach (var skin in GetSkinsByDragonType(DragonType.Mouse))
        {
            if (!app.model.Game.Dragons.IsBought(DragonType.Mouse) || app.model.Data.Dragons.IsSkinBought("mouse_dragon", skin.SkinId))
            {
                resultList.Add(skin);
            }
        }

        foreach (var skin in GetSkinsByDragonType(DragonType.Tiger))
        {
            if (!app.model.Game.Dragons.IsBought(DragonType.Tiger) || app.model.Data.Dragons.IsSkinBought("tiger_dragon", skin.SkinId))
            {
                resultList.Add(skin);
            }
        }

        foreach (var skin in GetSkinsByDragonType(DragonType.Water))
        {
            if (!app.model.Game.Dragons.IsBought(DragonType.Water) || app.model.Data.Dragons.IsSkinBought("water_dragon", skin.SkinId))
            {
                resultList.Add(skin);
            }
        }
        return resultList;
    }
}
