/*
 * Runtime view of the owned dragons, built from the dragon save data and kept in step with it
 * through the data model's events, which Awake subscribes to. Initialize rebuilds the list and
 * restores the selection without raising OnDragonSelected. Later purchases, selections and skin
 * choices arrive as events and are mirrored here, and selection and skin changes are raised again
 * for other listeners. Stat queries turn a dragon type into configuration values and return 0 for
 * a dragon that isn't owned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DragonsModel : ResourcesModel<DragonResource>
{
    public event Action<DragonModel> OnDragonSelected = delegate { };
    public event Action<DragonModel, DragonSkinResource> OnDragonSkinSelected = delegate { };
    public event Action<DragonModel, int> OnDragonUpgraded = delegate { };

    /// <summary>
    /// Holds only owned dragons, so a lookup by type or id that returns null means the dragon isn't
    /// bought.
    /// </summary>
    private List<DragonModel> _dragons = new List<DragonModel>();

    [SerializeField]
    private string _path;

    private DragonsDataModel _dataModel
    {
        get { return app.model.Data.Dragons; }
    }

    public DragonModel SelectedDragon { get; private set; }

    /// <summary>
    /// Because the handlers are attached here, the data model's Initialize has to come after this
    /// Awake, or the initial state is missed.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        
        _dataModel.OnInitialized += Initialize;
        _dataModel.OnDragonSelected += SelectDragon;
        _dataModel.OnDragonBought += AddDragon;
        _dataModel.OnSkinSelected += OnSkinSelected;

        app.model.Data.Buffs.OnBuffUpgraded += OnBuffUpgraded;
    }

    private void OnBuffUpgraded(BuffData buffData)
    {
        // Notifies only the dragons whose quest buffs include the upgraded id, each with its
        // recomputed total upgrade factor.
        var dragons = GetDragons().Where(d => d.Resource.GetQuestBuffs().Contains(buffData.id));
        foreach (var dragon in dragons)
        {
            OnDragonUpgraded(dragon, GetUpgradeFactor(dragon.Resource.GetDragonType()));

        }
    }

    public void Initialize(DragonsData data)
    {
        _dragons = new List<DragonModel>();
        foreach (var dragon in data.dragons)
        {
            AddDragon(dragon);
        }

        // An empty saved id returns before the assignment and leaves any previous SelectedDragon
        // unchanged; an unknown id sets it to null.
        if (string.IsNullOrEmpty(data.selectedDragonId))
        {
            return;
        }
        SelectedDragon = GetByResourceId(data.selectedDragonId);
    }

    public IEnumerable<DragonModel> GetDragons()
    {
        return _dragons.Where(d => d != null);
    }

    public DragonModel GetByType(DragonType type)
    {
        return GetDragons().FirstOrDefault(d => d.Resource.GetDragonType() == type);
    }

    public DragonModel GetByResourceId(string id)
    {
        return GetDragons().FirstOrDefault(d => d.Resource.GetIdentifier() == id);
    }

    public DragonModel GetByPowerUp(PowerUpId id)
    {
        return GetDragons().FirstOrDefault(d => d.Resource.GetBuffObjects().Any(b => b.Id == id));
    }

    private void AddDragon(DragonData dragonData)
    {
        // GetById logs and returns null rather than throwing, so a missing resource is turned into
        // an exception here.
        var resource = GetById(dragonData.resourceId);
        if (resource == null)
        {
            throw new Exception("Canot find resource with id " + dragonData.resourceId);
        }
        _dragons.Add(new DragonModel(resource, dragonData));
    }
    
    private void SelectDragon(DragonData dragonData)
    {
        var model = GetByResourceId(dragonData.resourceId);
        if (model == null)
        {
            return;
        }
        SelectedDragon = model;
        OnDragonSelected(SelectedDragon);
    }

    public bool IsBought(DragonType type)
    {
        return GetByType(type) != null;
    }

    public override ResourceModel.ResourceType ResourceType
    {
        get { return ResourceModel.ResourceType.Dragon; }
    }
    
    public override string ResourcesPath
    {
        get { return _path; }
    }

    private void OnSkinSelected(DragonData dragonData, string skinId)
    {
        var model = GetByResourceId(dragonData.resourceId);
        if (model == null)
        {
            return;
        }

        // SetSkin throws for an unknown skin id, and in that case the event below is not raised.
        model.SetSkin(skinId);
        
        OnDragonSkinSelected(model, model.SkinResource);
    }
    
    public bool IsBuffAvailable(PowerUpId buffId)
    {
        if (app.model.Game.Status == null)
        {
            return false;
        }

        var gameMode = app.model.Game.Status.GameMode.code;
        // Arcade checks the arcade buff list and Quest checks the quest list; any other mode
        // yields false.
        return (gameMode == GameModeModel.Code.Arcade && SelectedDragon.Resource.GetArcadeBuffs().Contains(buffId))
               || (gameMode == GameModeModel.Code.Quest && SelectedDragon.Resource.GetQuestBuffs().Contains(buffId));
    }

    public int GetUpgradeFactor(DragonType type)
    {
        // Sums the saved upgrade level of each quest buff the dragon grants; for example, buffs at
        // levels 1 and 2 give 3.
        return GetByType(type).Resource.GetBuffObjects().Sum(p => app.model.Data.Buffs.GetBuffData(p.Id).upgrade);

    }

    public float GetDragonSpeed(DragonType type)
    {
        var dragon = GetByType(type);
        if (dragon == null)
        {
            return 0f;
        }
        
        return app.model.Data.Configuration.Dragons.GetDragonSpeed(dragon.Resource.GetStats().Speed);
    }

    public float GetCurrentSpeed()
    {
        if (SelectedDragon == null)
        {
            return 0f;
        }
        return GetDragonSpeed(SelectedDragon.Resource.GetDragonType());
    }
    
    public float GetDragonVisibleAngle(DragonType type, GameModeModel.Code gameMode)
    {
        var dragon = GetByType(type);
        if (dragon == null)
        {
            return 0f;
        }
        
        // The Luck stat, not Vision, feeds the visible angle, and the angle also depends on the
        // game mode.
        return app.model.Data.Configuration.Dragons.GetVisibleAngle(dragon.Resource.GetStats().Luck, gameMode);
    }
    
    public float GetCurrentVisibleAngle(GameModeModel.Code gameMode)
    {
        if (SelectedDragon == null)
        {
            return 0f;
        }
        return GetDragonVisibleAngle(SelectedDragon.Resource.GetDragonType(),gameMode);
    }

    public float GetDragonVisibleDistance(DragonType type)
    {
        var dragon = GetByType(type);
        if (dragon == null)
        {
            return 0f;
        }
        
        // Vision feeds the visible distance. The Current variants apply these lookups to the
        // selected dragon and return 0 when no dragon is selected.
        return app.model.Data.Configuration.Dragons.GetVisibleDistance(dragon.Resource.GetStats().Vision);
    }
    
    public float GetCurrentVisibleDistance()
    {
        if (SelectedDragon == null)
        {
            return 0f;
        }
        return GetDragonVisibleDistance(SelectedDragon.Resource.GetDragonType());
    }
}
