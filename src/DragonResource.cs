/*
 * Inspector-configured description of one dragon: its type, its localized name key, the power-up
 * ids it grants in quest and arcade modes, and its skins. Cost and stats are not stored here; they
 * are looked up from the game configuration by dragon type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using UnityEngine;

public class DragonResource : ResourceModel
{
    public struct DragonStats
    {
        public int Speed;
        public int Vision;
        public int Luck;
    }
    
    [SerializeField]
    private DragonType _type;
    
    [Header("Buffs")]
    [SerializeField]
    private List<PowerUpId> _questBuffs;
    
    [SerializeField]
    private List<PowerUpId> _arcadeBuffs;

    [SerializeField, Header("Name Key")]
    private string _displayedName;

    public string DisplayedName
    {
        // The field holds a localization key, and the shown name is whatever ScriptLocalization
        // returns for that key.
        get{return ScriptLocalization.Get(_displayedName);}
    }

    public DragonType GetDragonType()
    {
        return _type;
    }

    public IEnumerable<PowerUpId> GetQuestBuffs()
    {
        return _questBuffs;
    }
    
    public IEnumerable<PowerUpId> GetArcadeBuffs()
    {
        return _arcadeBuffs;
    }

    public IEnumerable<IPowerUp> GetBuffObjects()
    {
        // Only quest buff ids are matched here, so arcade buffs never appear among these power-up
        // objects.
        return app.model.Game.PowerUps.GetAll().Where(b => GetQuestBuffs().Contains(b.Id));
    }

    public CostParameters GetCost()
    {
        return app.model.Data.Configuration.Dragons.GetUnlockCost(GetDragonType());
    }

    public DragonStats GetStats()
    {
        return app.model.Data.Configuration.Dragons.GetStats(GetDragonType());
    }

    [Header("Skins")]
    [SerializeField]
    private List<DragonSkinResource> _skins;

    public IEnumerable<DragonSkinResource> GetSkins()
    {
        return _skins.Where(s => s != null);
    }

    public DragonSkinResource GetSkin(string id)
    {
        return _skins.FirstOrDefault(s => s.GetIdentifier() == id);
    }

    /// <summary>
    /// Searches the null-filtered list; if two skins share an id, the first listed skin wins.
    /// </summary>
    public DragonSkinResource GetSkinResource(string skinId)
    {
        return GetSkins().FirstOrDefault(s => s.GetIdentifier() == skinId);
    }
}
