/*
 * Owns the saved dragon state and holds every change to it: buying, selecting, unlocking skins and
 * selecting skins. Each change mutates the DragonsData, calls CallOnUpdate and then raises an
 * event, and DragonsModel listens to those events to keep its runtime models in step. Initialize
 * must run before the other methods, since they all dereference the data it stores. When the
 * skins-unlocked flag is set, skins are unlocked at Start and after each purchase.
 */
using System;
using System.Linq;
using UnityEngine;


public class DragonsDataModel : AbstractSavableDataModel<DragonsData>
{
    /// <summary>
    /// Each event starts with an empty delegate, so it can be raised without a null check.
    /// </summary>
    public event Action<DragonsData> OnInitialized = delegate { };
    public event Action<DragonData> OnDragonBought = delegate { };
    public event Action<DragonData> OnDragonSelected = delegate { };
    public event Action<DragonData, string> OnSkinBought = delegate { };
    public event Action<DragonData, string> OnSkinSelected = delegate { };

    [SerializeField]
    private bool _skinsUnlocked;

    /// <summary>
    /// Returned as the default data, so these inspector values become the state of a fresh save.
    /// </summary>
    [SerializeField]
    private DragonsData _testData;

    private void Start()
    {
        if (_skinsUnlocked)
        {
            UnlockAllSkins();
        }
    }

    private DragonsData _data;

    /// <summary>
    /// The checks run in this order: not already owned, resource exists, currency suffices. Only
    /// after all three pass is the data added and the cost spent, so a failed check leaves state
    /// and currency untouched.
    /// </summary>
    public void BuyDragon(string dragonId)
    {
        if (GetDragon(dragonId) != null)
        {
            throw new Exception(string.Format("Dragon with id {0} is already bought",dragonId));
        }

        var dragonResource = app.model.Game.Dragons.GetById(dragonId);
        if (dragonResource == null)
        {
            throw new Exception(string.Format("Cannot find resource with id {0}",dragonId));
        }

        if (!app.model.Data.Currency.CanPay(dragonResource.GetCost()))
        {
            throw new Exception(string.Format("Cannot buy resource with id {0}",dragonId));
        }

        // The new dragon owns and selects its first non-null skin; if it has no skins, the id
        // falls back to an empty string.
        var firstSkin = dragonResource.GetSkins().FirstOrDefault();
        var skinId = firstSkin != null ? firstSkin.GetIdentifier() : string.Empty;
        
        var dragonData = new DragonData(dragonId, new []{skinId}, skinId);
        _data.dragons.Add(dragonData);
        
        app.model.Data.Currency.SpendCost(dragonResource.GetCost());
        
        CallOnUpdate();
        
        // Raised after the save, so listeners such as DragonsModel.AddDragon find the dragon
        // already in the data.
        OnDragonBought(dragonData);

        if (_skinsUnlocked)
        {
            UnlockAllSkins();
        }
    }

    public void SelectDragon(string dragonId)
    {
        DragonData data = GetDragon(dragonId);
        if (data == null)
        {
            throw new Exception(string.Format("Cannot select dragon {0}. Dragon isn't bought",dragonId));
        }
        
        _data.selectedDragonId = dragonId;
        CallOnUpdate();
        OnDragonSelected(data);
    }

    private DragonData GetDragon(string dragonId)
    {
        return _data.dragons.FirstOrDefault(d => d.resourceId == dragonId);
    }

    public void UnlockDragonSkin(string dragonId, string skinId)
    {
        DragonData data = GetDragon(dragonId);
        if (data == null)
        {
            throw new Exception(string.Format("Cannot unlock skin for dragon {0}. Dragon isn't bought",dragonId));
        }
        
        // There is no duplicate check here; IsSkinBought uses Contains, so a repeated id doesn't
        // change its answer.
        data.skins.Add(skinId);
        CallOnUpdate();
        OnSkinBought(data,skinId);
    }

    private void UnlockAllSkins()
    {
        // Visits only the dragons already in the runtime list and passes each skin id to the data
        // controller's UnlockSkin.
        var dragons = app.model.Game.Dragons.GetDragons();
        foreach (var dragon in dragons)
        {
            var skins = dragon.Resource.GetSkins();
            foreach (var skin in skins)
            {
                app.controller.Data.Dragons.UnlockSkin(dragon.Resource.GetIdentifier(), skin.GetIdentifier());
            }
        }
    }

    public void SelectSkin(string dragonId, string skinId)
    {
        DragonData data = GetDragon(dragonId);
        if (data == null)
        {
            throw new Exception(string.Format("Cannot unlock skin for dragon {0}. Dragon isn't bought",dragonId));
        }

        if (!data.skins.Contains(skinId))
        {
            throw new Exception(string.Format("Cannot select {0} skin for dragon {1}. Skin isn't bought",skinId, dragonId));
        }
        
        data.selectedSkin = skinId;
        CallOnUpdate();
        OnSkinSelected(data,skinId);

    }

    public bool IsSkinBought(string dragonId, string skinId)
    {
        var data = GetDragon(dragonId);
        if (data == null)
        {
            return false;
        }
        if (!data.skins.Contains(skinId))
        {
            return false;
        }
        return true;
    }

    public override string Key
    {
        get { return "DRAGONS_DATA"; }
    }

    public override DragonsData GetData()
    {
        return _data;
    }

    public override DragonsData GetDefaultData()
    {
        return _testData;
    }

    public override void Initialize(DragonsData data)
    {
        _data = data;

        OnInitialized(_data);
    }
}
