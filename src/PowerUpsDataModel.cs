/*
 * Persists each power-up's upgrade level under the save key BUFFS_DATA. GetBuffData returns the
 * stored record for an id, creating and storing a new one on first request. UpgradeBuff checks the
 * configured maximum and the price of the next level, spends the currency, increments the level,
 * raises OnBuffUpgraded and logs analytics. Initialize receives the loaded or default BuffsData
 * and announces it.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using thelab.mvc;

public class PowerUpsDataModel : AbstractSavableDataModel<BuffsData>
{
    public event Action<BuffsData> OnInitialized = a => {};
    public event Action<BuffData> OnBuffUpgraded = a => { };

    private BuffsData _data;

    public IEnumerable<BuffData> GetBuffs()
    {
        return _data.buffs.Where(b => b != null);
    }
    public BuffData GetBuffData(PowerUpId id)
    {
        var buffData = GetBuffs().FirstOrDefault(b => b.id == id);
        if (buffData != null)
            return buffData;

        // This lookup has a side effect: a missing record is added and CallOnUpdate is called.
        buffData = new BuffData(id);

        _data.buffs.Add(buffData);
        CallOnUpdate();
        return buffData;
    }

    public void UpgradeBuff(PowerUpId id)
    {
        var buffData = GetBuffData(id);

        int maxLevelUpgradeCount = app.model.Data.Configuration.PowerUps.GetUpgradesCount(id);

        // With a maximum of 3, level 2 can still go to 3, while level 3 throws because 4 > 3.
        if ((buffData.upgrade+1) > maxLevelUpgradeCount)
            throw new ArgumentException("PowerUp is improved to the maximum!");

        // The price is for the level about to be reached.
        var price = app.model.Data.Configuration.PowerUps.GetUpdateCost( id,
                                                                    buffData.upgrade + 1).ToCostParameters;

        // Both checks throw before anything changes, so a failed upgrade leaves level and currency
        // untouched.
        if (!app.model.Data.Currency.CanPay(price))
            throw new ArgumentException("Not enough currency!");
        
        // The level is incremented before spending, so OnBuffUpgraded and the analytics event both
        // see the new level.
        buffData.upgrade++;

        app.model.Data.Currency.SpendCost(price);

        OnBuffUpgraded(GetBuffData(id));

        app.controller.Platform.Analytics.LogEvent(AnalyticsModel.Events.dragon_upgrade.ToString(),
            new Dictionary<string, object>()
            {
                { AnalyticsModel.Parameters.name.ToString(), id.ToString() },
                { AnalyticsModel.Parameters.buff_upgrade.ToString(), buffData.upgrade }
            });
        CallOnUpdate();
    }

    #region implemented abstract members of AbstractSavableDataModel
    public override string Key
    {
        get
        {
            return "BUFFS_DATA";
        }
    }
    public override BuffsData GetData()
    {
        return _data;
    }
    public override BuffsData GetDefaultData()
    {
        return new BuffsData();
    }
    public override void Initialize(BuffsData data)
    {
        _data = data;

        OnInitialized(GetData());
    }
    #endregion
}
[Serializable]
public class BuffsData : Data
{
    public List<BuffData> buffs = new List<BuffData>();
}
