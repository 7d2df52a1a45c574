/*
 * Turns the power-up settings of a serialized Configuration into numbers and parameter objects for
 * each PowerUpId. The scalar getters read one base value (duration, cooldown, cost, multiplier) or
 * one upgrade-step value, switching on the id to reach the per-buff upgrade tables for steps 1..5.
 * The generic builders create a params object whose constructor sets ID, fill the shared fields
 * through those getters, and then set the one extra field of the Speed, Treasures or Double
 * subtype. Basic params carry a cost per difficulty, while update params carry the single cost of
 * buying one upgrade step. The serialized config is the only state, and the model only reads it.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// A model in the thelab.mvc framework typed on App that only answers questions about the power-up
/// configuration and changes no game state.
/// </summary>
public class PowerUpsConfigModel : thelab.mvc.Model<App>
{
    /// <summary>
    /// Assigned through the Unity inspector; every getter reads through Config, so if this is left
    /// unassigned each call ends in a NullReferenceException.
    /// </summary>
    [SerializeField] private Configuration _configFile;

    public Configuration Config { get { return _configFile; } }

    /// <summary>
    /// Throws when the id has no settings entry, so a missing config entry fails loudly here.
    /// </summary>
    public float GetDuration(PowerUpId powerUp)
    {
        // Base settings are found through the config's own id lookup, while upgrade values below
        // are reached through a switch naming each buff.
        var buff = Config.Buffs.GetSettingsByPowerUpId(powerUp);
        if (buff == null)
            throw new Exception("Cannot find buff parameters with id " + powerUp);
        return buff.Duration;
    }
    /// <summary>
    /// Update 0 means no upgrade and returns the base duration. Valid upgrade numbers are 1..5; ids
    /// without a case return 0.
    /// </summary>
    public float GetDurationUpdate(PowerUpId powerUp, int update)
    {
        // Step 0 is passed on to the base getter, so callers can use one method for both the
        // unupgraded state and a bought step.
        if (update == 0)
        {
            return GetDuration(powerUp);
        }
        else if (update < 1 || update > 5)
        {
            // The message names GetUpdateParams even though it is thrown from this method.
            throw new ArgumentException("Incorrect update number (in PowerUpsConfigModel, GetUpdateParams<T>)");
        }
        // Stays 0 when the id matches no case below, so an unknown id gives a zero duration rather
        // than an exception.
        float result = 0f;
        switch (powerUp)
        {
            case PowerUpId.Timer:
                // GetByUpgrade receives the step number 1..5 unchanged; the value returned is the
                // bonus for that step, not a running total.
                result = Config.Buffs.Timer.Updates.Values.Duration.GetByUpgrade(update);
                break;
            case PowerUpId.Objects:
                result = Config.Buffs.Objects.Updates.Values.Duration.GetByUpgrade(update);
                break;
            case PowerUpId.Speed:
                result = Config.Buffs.Speed.Updates.Values.Duration.GetByUpgrade(update);
                break;
            case PowerUpId.Treasures:
                result = Config.Buffs.Treasures.Updates.Values.Duration.GetByUpgrade(update);
                break;
            case PowerUpId.Double:
                result = Config.Buffs.Double.Updates.Values.Duration.GetByUpgrade(update);
                break;
            case PowerUpId.Hide:
                result = Config.Buffs.Hide.Updates.Values.Duration.GetByUpgrade(update);
                break;
            default:
                break;
        }
        return result;
    }
    /// <summary>
    /// Same lookup and the same exception as GetDuration, but reading the base cooldown.
    /// </summary>
    public float GetCooldown(PowerUpId powerUp)
    {
        var buff = Config.Buffs.GetSettingsByPowerUpId(powerUp);
        if (buff == null)
            throw new Exception("Cannot find buff parameters with id " + powerUp);
        return buff.Cooldown;
    }
    /// <summary>
    /// The upgrade count is read from how many cooldown values are configured; ids without a case
    /// return 0.
    /// </summary>
    public int GetUpgradesCount(PowerUpId powerUp)
    {
        switch (powerUp)
        {
            case PowerUpId.Timer:
                return Config.Buffs.Timer.Updates.Values.Cooldown.ValuesNumber;
            case PowerUpId.Objects:
                return Config.Buffs.Objects.Updates.Values.Cooldown.ValuesNumber;
            case PowerUpId.Speed:
                return Config.Buffs.Speed.Updates.Values.Cooldown.ValuesNumber;
            case PowerUpId.Treasures:
                return Config.Buffs.Treasures.Updates.Values.Cooldown.ValuesNumber;
            case PowerUpId.Double:
                return Config.Buffs.Double.Updates.Values.Cooldown.ValuesNumber;
            case PowerUpId.Hide:
                return Config.Buffs.Hide.Updates.Values.Cooldown.ValuesNumber;
            default:
                return 0;
        }
    }
    /// <summary>
    /// Same 0 and 1..5 rule as GetDurationUpdate. The value is a reduction that
    /// GetParamsWithUpgrade subtracts from the base cooldown.
    /// </summary>
    public float GetCooldownUpdate(PowerUpId powerUp, int update)
    {
        // As with duration, step 0 returns the base cooldown itself rather than a reduction of 0,
        // which matters to any caller that subtracts the result.
        if (update == 0)
        {
            return GetCooldown(powerUp);
        }
        else if (update < 1 || update > 5)
        {
            throw new ArgumentException("Incorrect update number (in PowerUpsConfigModel, GetUpdateParams<T>)");
        }
        float result = 0f;
        switch (powerUp)
        {
            case PowerUpId.Timer:
                result = Config.Buffs.Timer.Updates.Values.Cooldown.GetByUpgrade(update);
                break;
            case PowerUpId.Objects:
                result = Config.Buffs.Objects.Updates.Values.Cooldown.GetByUpgrade(update);
                break;
            case PowerUpId.Speed:
                result = Config.Buffs.Speed.Updates.Values.Cooldown.GetByUpgrade(update);
                break;
            case PowerUpId.Treasures:
                result = Config.Buffs.Treasures.Updates.Values.Cooldown.GetByUpgrade(update);
                break;
            case PowerUpId.Double:
                result = Config.Buffs.Double.Updates.Values.Cooldown.GetByUpgrade(update);
                break;
            case PowerUpId.Hide:
                result = Config.Buffs.Hide.Updates.Values.Cooldown.GetByUpgrade(update);
                break;
            default:
                break;
        }
        return result;
    }
    /// <summary>
    /// Unlike GetDuration, there is no null check: an id missing from the config throws
    /// NullReferenceException here.
    /// </summary>
    public ObjectCost GetCost(PowerUpId powerUp, int difficulty)
    {
        return Config.Buffs.GetSettingsByPowerUpId(powerUp).Cost.GetCostByDifficulty(difficulty);
    }
    /// <summary>
    /// Upgrade 0 is rejected here, so there is no cost for the base level. Ids without a case get
    /// an empty ObjectCost.
    /// </summary>
    public ObjectCost GetUpdateCost(PowerUpId powerUp, int update)
    {
        // Shares the bounds check of the other upgrade getters but does not let 0 through.
        if (update < 1 || update > 5)
        {
            throw new ArgumentException("Incorrect update number (in PowerUpsConfigModel, GetUpdateParams<T>)");
        }
        switch (powerUp)
        {
            case PowerUpId.Timer:
                return Config.Buffs.Timer.Updates.Cost.GetCostByUpgrade(update);
            case PowerUpId.Objects:
                return Config.Buffs.Objects.Updates.Cost.GetCostByUpgrade(update);
            case PowerUpId.Speed:
                return Config.Buffs.Speed.Updates.Cost.GetCostByUpgrade(update);
            case PowerUpId.Treasures:
                return Config.Buffs.Treasures.Updates.Cost.GetCostByUpgrade(update);
            case PowerUpId.Double:
                return Config.Buffs.Double.Updates.Cost.GetCostByUpgrade(update);
            case PowerUpId.Hide:
                return Config.Buffs.Hide.Updates.Cost.GetCostByUpgrade(update);
            default:
                // A new ObjectCost is returned for unknown ids instead of throwing.
                return new ObjectCost();
        }
    }
    /// <summary>
    /// The base acceleration of the Speed buff with no upgrade applied.
    /// </summary>
    public float GetSpeedMultiplier()
    {
        return Config.Buffs.Speed.Acceleration;
    }
    /// <summary>
    /// The base multiplier of the Double buff; it is an int, while upgrade steps store it as a
    /// float that the builders round.
    /// </summary>
    public int GetDoubleMultiplier()
    {
        return Config.Buffs.Double.Mult;
    }

    /// <summary>
    /// T's constructor sets ID, so every lookup below depends on that constructor.
    /// </summary>
    public T GetBasicParams<T>() where T : PowerUpBasicParams, new()
    {
        // Created first so that its constructor supplies ID, which the getters then use as the
        // key.
        T result = new T();
        result.Duration = GetDuration(result.ID);
        result.Cooldown = GetCooldown(result.ID);
        // One cost entry per configured difficulty, numbered from 1. With 3 difficulties, entries
        // 0..2 carry DiffNumber 1..3.
        result.Cost = new CostByDifficulty[(Config.Buffs.GetSettingsByPowerUpId(result.ID).Cost.
            DifficultiesNumber)];
        // Count() is the LINQ extension over the array and gives its length, so the loop runs once
        // per configured difficulty.
        for (int i = 0; i < result.Cost.Count(); i++)
        {
            result.Cost[i].DiffNumber = i + 1;
            result.Cost[i].Cost = GetCost(result.ID, i + 1).ToCostParameters;
        }

        // The IsAssignableFrom checks pick the subtype for its extra field. Types without an extra
        // field fall through to the plain result.
        if (typeof(T).IsAssignableFrom(typeof(SpeedBasicParams)))
        {
            // The branch is taken only when T is this subtype or one of its bases, so the cast
            // gives the same object and the extra field is written into it.
            SpeedBasicParams temp = result as SpeedBasicParams;
            if (temp != null)
                temp.Acceleration = Config.Buffs.Speed.Acceleration;
            return temp as T;
        }
        else if (typeof(T).IsAssignableFrom(typeof(TreasuresBasicParams)))
        {
            TreasuresBasicParams temp = result as TreasuresBasicParams;
            if (temp != null)
                temp.Radius = Config.Buffs.Treasures.Radius;
            return temp as T;
        }
        else if (typeof(T).IsAssignableFrom(typeof(DoubleBasicParams)))
        {
            DoubleBasicParams temp = result as DoubleBasicParams;
            if (temp != null)
                temp.Mult = Config.Buffs.Double.Mult;
            return temp as T;
        }
        return result;
    }

    /// <summary>
    /// Fills only the values for one upgrade step, with no base values added. Upgrade must be 1..5.
    /// </summary>
    public T GetUpdateParams<T>(int update) where T : PowerUpUpdateParams, new()
    {
        if (update < 1 || update > 5)
        {
            throw new ArgumentException("Incorrect update number (in PowerUpsConfigModel, GetUpdateParams<T>)");
        }
        // The constructor sets ID; Duration and Cooldown then hold the bonus and reduction of one
        // step, not values ready for use.
        T result = new T();
        result.Duration = GetDurationUpdate(result.ID, update);
        result.Cooldown = GetCooldownUpdate(result.ID, update);
        // The step's ObjectCost is turned into CostParameters, the form the params classes store.
        result.UpdateCost = GetUpdateCost(result.ID, update).ToCostParameters;

        if (typeof(T).IsAssignableFrom(typeof(SpeedUpdateParams)))
        {
            SpeedUpdateParams temp = result as SpeedUpdateParams;
            if (temp != null)
                temp.Acceleration = Config.Buffs.Speed.Updates.
                    Values.Acceleration.GetByUpgrade(update);
            return temp as T;
        }
        else if (typeof(T).IsAssignableFrom(typeof(TreasuresUpdateParams)))
        {
            TreasuresUpdateParams temp = result as TreasuresUpdateParams;
            if (temp != null)
                temp.Radius = Config.Buffs.Treasures.Updates.
                    Values.Radius.GetByUpgrade(update);
            return temp as T;
        }
        else if (typeof(T).IsAssignableFrom(typeof(DoubleUpdateParams)))
        {
            DoubleUpdateParams temp = result as DoubleUpdateParams;
            // Mathf.RoundToInt turns the float step value into the int field, so a configured 1.4
            // gives 1 and 1.6 gives 2.
            if (temp != null)
                temp.Mult = Mathf.RoundToInt(Config.Buffs.Double.Updates.
                    Values.Mult.GetByUpgrade(update));
            return temp as T;
        }
        return result;
    }

    /// <summary>
    /// Combines base and upgrade: duration adds, cooldown subtracts. For example base cooldown 30
    /// with upgrade value 5 gives 25. Nothing stops the result from going below 0.
    /// </summary>
    public T GetParamsWithUpdate<T>(int update) where T : PowerUpBasicParams, new()
    {
        // Upgrade 0 returns the base values alone; values outside 1..5 throw from the upgrade
        // getters.
        if (update == 0)
        {
            return GetBasicParams<T>();
        }

        T result = new T();
        // The early return for 0 is needed because both upgrade getters return the base value for
        // step 0, so base plus step would double the duration (10 becomes 20) and base minus step
        // would set the cooldown to 0. For step 2 with base duration 10 and step value 3, the
        // result is 13.
        result.Duration = GetDuration(result.ID) + GetDurationUpdate(result.ID, update);
        result.Cooldown = GetCooldown(result.ID) - GetCooldownUpdate(result.ID, update);
        // The cost array is filled with base per-difficulty costs only, so an upgraded object
        // carries the same costs as the base one and no upgrade cost.
        result.Cost = new CostByDifficulty[(Config.Buffs.GetSettingsByPowerUpId(result.ID).Cost.
            DifficultiesNumber)];
        for (int i = 0; i < result.Cost.Count(); i++)
        {
            result.Cost[i].DiffNumber = i + 1;
            result.Cost[i].Cost = GetCost(result.ID, i + 1).ToCostParameters;
        }

        if (typeof(T).IsAssignableFrom(typeof(SpeedBasicParams)))
        {
            SpeedBasicParams temp = result as SpeedBasicParams;
            // Adds the bonus of only the one given step to the base, so base 1.2 with step value
            // 0.3 gives 1.5, whatever lower steps hold.
            if (temp != null)
                temp.Acceleration = Config.Buffs.Speed.Acceleration +
                            Config.Buffs.Speed.Updates.Values.Acceleration.GetByUpgrade(update);
            return temp as T;
        }
        else if (typeof(T).IsAssignableFrom(typeof(TreasuresBasicParams)))
        {
            TreasuresBasicParams temp = result as TreasuresBasicParams;
            if (temp != null)
                temp.Radius = Config.Buffs.Treasures.Radius +
                            Config.Buffs.Treasures.Updates.Values.Radius.GetByUpgrade(update);
            return temp as T;
        }
        else if (typeof(T).IsAssignableFrom(typeof(DoubleBasicParams)))
        {
            DoubleBasicParams temp = result as DoubleBasicParams;
            // The step's float is rounded before being added to the int base, so base 2 with a
            // step value of 1.5 gives 4.
            if (temp != null)
                temp.Mult = Config.Buffs.Double.Mult + Mathf.RoundToInt(Config.Buffs.Double.Updates.
                                                          Values.Mult.GetByUpgrade(update));
            return temp as T;
        }
        return result;
    }
}

// Powerup parameters classes
public abstract class PowerUpParams
{
    /// <summary>
    /// In basic params this is the cooldown in effect; in update params it is the reduction of one
    /// step.
    /// </summary>
    public float Cooldown;
    public float Duration;
    /// <summary>
    /// Set only by each concrete constructor and used as the key for every config lookup.
    /// </summary>
    public PowerUpId ID;
}

public abstract class PowerUpBasicParams : PowerUpParams
{
    /// <summary>
    /// One entry per difficulty, with DiffNumber counting from 1 in array order.
    /// </summary>
    public CostByDifficulty[] Cost;
}

public abstract class PowerUpUpdateParams : PowerUpParams
{
    /// <summary>
    /// The price of one upgrade step, unlike the per-difficulty array of the basic params.
    /// </summary>
    public CostParameters UpdateCost;
}

// Basic params
public class SpeedBasicParams : PowerUpBasicParams
{
    public float Acceleration;
    /// <summary>
    /// Setting ID here is what links this type to the Speed settings; the builders fill
    /// Acceleration as the one extra field of this type.
    /// </summary>
    public SpeedBasicParams() { ID = PowerUpId.Speed; }
}
public class TreasuresBasicParams : PowerUpBasicParams
{
    public float Radius;
    public TreasuresBasicParams() { ID = PowerUpId.Treasures; }
}
/// <summary>
/// Hide, Timer and Objects add no field, so the builders leave them at the shared values.
/// </summary>
public class HideBasicParams : PowerUpBasicParams
{
    public HideBasicParams() { ID = PowerUpId.Hide; }
}
public class TimerBasicParams : PowerUpBasicParams
{
    public TimerBasicParams() { ID = PowerUpId.Timer; }
}
public class DoubleBasicParams : PowerUpBasicParams
{
    public int Mult;
    public DoubleBasicParams() { ID = PowerUpId.Double; }
}
public class ObjectsBasicParams : PowerUpBasicParams
{
    public ObjectsBasicParams() { ID = PowerUpId.Objects; }
}

// Updates params
public class SpeedUpdateParams : PowerUpUpdateParams
{
    /// <summary>
    /// Holds the acceleration bonus of one step, added to the base only by GetParamsWithUpdate.
    /// </summary>
    public float Acceleration;
    public SpeedUpdateParams() { ID = PowerUpId.Speed; }
}
public class TreasuresUpdateParams : PowerUpUpdateParams
{
    public float Radius;
    public TreasuresUpdateParams() { ID = PowerUpId.Treasures; }
}
public class HideUpdateParams : PowerUpUpdateParams
{
    public HideUpdateParams() { ID = PowerUpId.Hide; }
}
public class TimerUpdateParams : PowerUpUpdateParams
{
    public TimerUpdateParams() { ID = PowerUpId.Timer; }
}
public class DoubleUpdateParams : PowerUpUpdateParams
{
    /// <summary>
    /// An int like its basic counterpart, filled by rounding the float stored for the step.
    /// </summary>
    public int Mult;
    public DoubleUpdateParams() { ID = PowerUpId.Double; }
}
public class ObjectsUpdateParams : PowerUpUpdateParams
{
    /// <summary>
    /// Like the other update types, it only fixes the ID used to pick the Objects tables.
    /// </summary>
    public ObjectsUpdateParams() { ID = PowerUpId.Objects; }
}
