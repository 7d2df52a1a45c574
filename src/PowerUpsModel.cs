/*
 * Owns the power-ups found among this object's children and connects them with the currency and
 * the saved buff data. ExecutePowerUp finds a power-up by id, checks that it can run, charges its
 * difficulty-dependent cost in red, blue and green crystals and coins, and then executes it. While
 * a game status exists, each execution is counted against the selected dragon's quest buffs and
 * logged to analytics, and it is then re-raised as an event. Saved upgrade levels are pushed into
 * the power-ups when the data model initialises or upgrades a buff. BuffData pairs one power-up id
 * with its upgrade level.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using thelab.mvc;
using UnityEngine;

[Serializable]
public class BuffData
{
    public PowerUpId id;
    public int upgrade;

    public BuffData(PowerUpId id)
    {
        this.id = id;
        this.upgrade = 0;
    }

    public BuffData(PowerUpId id, int upgrade)
    {
        this.id = id;
        this.upgrade = upgrade;
    }

    /// <summary>
    /// Upgrade levels top out at 5: level 3 gives 4, and level 5 stays 5.
    /// </summary>
    public int NextUpgrade
    {
        get { return upgrade < 5 ? upgrade + 1 : upgrade; }
    }

    public bool CanBeUpgraded
    {
        get { return upgrade < 5; }
    }
}


public class PowerUpsModel : Model<App>
{
    private PowerUpsDataModel _dataModel
    {
        get { return app.model.Data.Buffs; }
    }

    private List<IPowerUp> _powerUps = new List<IPowerUp>();
    public event PowerUpDelegate OnPowerUpActivate = (a => { });
    public event PowerUpDelegate OnPowerUpCantBePaid = (a => { });
    public event PowerUpDelegate OnPowerUpStopped = (a => { });
    public event PowerUpDelegate OnPowerUpBecomeAvailable = (a => { });

    public override void Awake()
    {
        base.Awake();
        _powerUps = gameObject.GetInterfacesInChildren<IPowerUp>();

        foreach (var powerUp in GetAll())
        {
            powerUp.OnExecute += PowerUpExecuted;
            powerUp.OnStopped += PowerUpStopped;
            powerUp.OnBecameAvailable += PowerUpBecameAvailable;
        }

        _dataModel.OnInitialized += Initialize;
        _dataModel.OnBuffUpgraded += InitializeBuff;
    }

    private void PowerUpBecameAvailable(IPowerUp powerUp)
    {
        OnPowerUpBecomeAvailable.Invoke(powerUp);
    }

    private void PowerUpExecuted(IPowerUp powerUp)
    {
        var status = app.model.Game.Status;
        if (status != null)
        {
            // The quest buffs are read as a pair: the first id counts toward FirstBuffUsageCount
            // and the last id toward SecondBuffUsageCount.
            var quest = app.model.Game.Dragons.SelectedDragon.Resource.GetQuestBuffs();
            var first = GetById(quest.FirstOrDefault());
            var second = GetById(quest.LastOrDefault());
            // If both quest ids lead to the same power-up, only the first counter increases.
            if (powerUp == first)
            {
                status.CurrentResult.FirstBuffUsageCount++;
            }
            else if (powerUp == second)
            {
                status.CurrentResult.SecondBuffUsageCount++;
            }
            app.controller.Platform.Analytics.LogEvent(AnalyticsModel.Events.buff_activated.ToString(), new Dictionary<string, object>
            {
                { AnalyticsModel.Parameters.buff_name.ToString(), powerUp.Id.ToString() },
                { AnalyticsModel.Parameters.location_name.ToString(), status.Location.Location.ToString() },
                { AnalyticsModel.Parameters.objects_type.ToString(), status.Items.code.ToString() },
                { AnalyticsModel.Parameters.difficulty.ToString(), status.Difficulty.Number },
            });
        }
        
        // Listeners are notified even when there is no game status; only the statistics and
        // analytics are skipped.
        OnPowerUpActivate.Invoke(powerUp);
    }

    private void PowerUpStopped(IPowerUp powerUp)
    {
        OnPowerUpStopped.Invoke(powerUp);
    }

    public IEnumerable<IPowerUp> GetAll()
    {
        return _powerUps.Where(p => p != null);
    }

    /// <summary>
    /// Returns null when no power-up has the id, and the first match when ids repeat.
    /// </summary>
    public IPowerUp GetById(PowerUpId id)
    {
        return GetAll().FirstOrDefault(p => p.Id == id);
    }

    public T GetPowerUp<T>() where T : class, IPowerUp
    {
        return GetAll().OfType<T>().FirstOrDefault();
    }

    /// <summary>
    /// The cost depends on the current difficulty, and every currency has to cover its share, so a
    /// shortfall in a single crystal colour fails the whole check.
    /// </summary>
    public bool CanPay(PowerUpId id)
    {
        var cost = GetPowerUpCost(id, app.model.Game.CurrentDifficulty);
        var currencyModel = app.model.Data.Currency;
        return
            currencyModel.CanPay(CrystalTypes.Red, cost.Red)
            && currencyModel.CanPay(CrystalTypes.Blue, cost.Blue)
            && currencyModel.CanPay(CrystalTypes.Green, cost.Green)
            && currencyModel.CanPay(cost.Coins);
    }

    public bool CanExecutePowerUp(PowerUpId id)
    {
        // ExecutePowerUp confirms that the id exists before calling this.
        return GetById(id).CanExecute();
    }

    public IEnumerable<IPowerUp> GetByDragonType(DragonType type)
    {
        return app.model.Game.Dragons.GetByType(type).Resource.GetBuffObjects();
    }

    public ObjectCost GetPowerUpCost(PowerUpId id, DifficultyModel difficulty)
    {
        return app.model.Data.Configuration.PowerUps.GetCost(id, difficulty.Number);
    }

    /// <summary>
    /// The order is existence, then readiness, then affordability, then payment, so nothing is
    /// charged for a power-up that can't run or can't be afforded.
    /// </summary>
    public void ExecutePowerUp(PowerUpId id)
    {
        var powerupModel = GetById(id);
        if (powerupModel == null)
        {
            throw new Exception("Cannot find power up with id " + id);
        }

        if (!CanExecutePowerUp(id))
        {
            return;
        }

        if (!CanPay(id))
        {
            // Listeners hear about a failed purchase, but a power-up that simply can't run raises
            // nothing.
            OnPowerUpCantBePaid.Invoke(GetById(id));
            return;
        }

        // The cost is read at the same difficulty that CanPay used, so the charge matches the
        // amount that was checked.
        var cost = GetPowerUpCost(id, app.model.Game.CurrentDifficulty);
        app.controller.Data.Currency.SpendCrystals(CrystalTypes.Red, cost.Red);
        app.controller.Data.Currency.SpendCrystals(CrystalTypes.Blue, cost.Blue);
        app.controller.Data.Currency.SpendCrystals(CrystalTypes.Green, cost.Green);
        app.controller.Data.Currency.SpendCoins(cost.Coins);
        powerupModel.Execute();
    }

    public void InterruptPowerUp(PowerUpId id)
    {
        var powerupModel = GetById(id);
        if (powerupModel == null)
        {
            throw new Exception("Cannot find power up with id " + id);
        }
        powerupModel.Intterupt();
    }

    public void CooldownAll()
    {
        foreach (var powerUp in GetAll())
        {
            powerUp.Cooldawn();
        }
    }

    public void Reset()
    {
        foreach (var powerUp in GetAll())
        {
            powerUp.Reset();
        }
    }

    /// <summary>
    /// Called by the data model when one buff is upgraded, and by Initialize for each power-up; an
    /// unknown id throws.
    /// </summary>
    private void InitializeBuff(BuffData buffData)
    {
        var powerUp = GetById(buffData.id);
        if (powerUp == null)
        {
            throw new Exception("Cannot find power up with id " + buffData.id);
        }
        powerUp.Initialize(buffData);
    }

    /// <summary>
    /// Every power-up is initialised, with its saved data when present and otherwise a fresh
    /// BuffData, so unsaved buffs start at upgrade 0.
    /// </summary>
    private void Initialize(BuffsData buffsData)
    {
        foreach (var powerUp in GetAll())
        {
            var buffData = buffsData.buffs.FirstOrDefault(b => b.id == powerUp.Id);
            if (buffData != null)
            {
                InitializeBuff(buffData);
                continue;
            }
            buffData = new BuffData(powerUp.Id);
            InitializeBuff(buffData);
        }


    }
}
