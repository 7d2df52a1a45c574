/*
 * Turns the dragon section of the Configuration asset into gameplay values: per-type stats, unlock
 * and skin costs, progress caps, and stat-driven speed, view angle and view distance. The
 * stat-based getters share one mapping. A stat clamped to 1–10 becomes a fraction from 0.1 to 1.0,
 * which interpolates between the matching Min and Max properties.
 */
using UnityEngine;

public class DragonsConfigModel : thelab.mvc.Model<App>
{
    [SerializeField] private Configuration _configFile;

    public Configuration Config { get { return _configFile; } }

    public DragonResource.DragonStats GetStats(DragonType type)
    {
        return Config.Dragons.Stats.GetByType(type).ToResourceStats();
    }
    public CostParameters GetUnlockCost(DragonType type)
    {
        return Config.Dragons.Cost.GetCostByType(type).ToCostParameters;
    }
    public CostParameters GetSkinCost(DragonType type, int number)
    {
        return Config.Dragons.Skins.GetSettingsByType(type).
            GetSkinByNumber(number).ToCostParameters;
    }
    /// <summary>
    /// A dragon's progress cap is the sum of the cooldown step counts of its two buffs; dragon
    /// types without a case get 0.
    /// </summary>
    public int GetMaxProgressPoints(DragonType type)
    {
        switch (type)
        {
            case DragonType.Mouse:
                return Config.Buffs.Timer.Updates.Values.Cooldown.ValuesNumber
                     + Config.Buffs.Speed.Updates.Values.Cooldown.ValuesNumber;
            case DragonType.Water:
                return Config.Buffs.Objects.Updates.Values.Cooldown.ValuesNumber
                     + Config.Buffs.Double.Updates.Values.Cooldown.ValuesNumber;
            case DragonType.Tiger:
                return Config.Buffs.Hide.Updates.Values.Cooldown.ValuesNumber
                     + Config.Buffs.Treasures.Updates.Values.Cooldown.ValuesNumber;
            default:
                return 0;
        }
    }

    public float GetDragonSpeed(int stats)
    {
        // Stat 1 gives t = 0.1, so the result never equals MinSpeed exactly. Stat 5 with speeds 2
        // and 12 gives Lerp(2, 12, 0.5) = 7.
        float t = (Mathf.Clamp(stats, 1, 10) * 1f) / 10f;
        return Mathf.Lerp(MinSpeed, MaxSpeed, t);
    }

    public float GetVisibleAngle(int stats, GameModeModel.Code gameMode)
    {
        float t = (Mathf.Clamp(stats, 1, 10) * 1f) / 10f;
        // Modes other than Quest get half the interpolated angle.
        return (gameMode == GameModeModel.Code.Quest) ? Mathf.Lerp(MinAngle, MaxAngle, t) :
                                                       Mathf.Lerp(MinAngle, MaxAngle, t) / 2f;
    }

    public float GetVisibleDistance(int stats)
    {
        float t = (Mathf.Clamp(stats, 1, 10) * 1f) / 10f;
        return Mathf.Lerp(MinVision, MaxVision, t);
    }

    public float GetAnimationSpeed(int upgrade)
    {
        return Config.Dragons.AnimSpeed.GetSpeedBySize(upgrade);
    }

    public float MinSpeed { get { return Config.Dragons.MinSpeed; } }
    public float MaxSpeed { get { return Config.Dragons.MaxSpeed; } }
    public float MinVision { get { return Config.Dragons.MinVision; } }
    public float MaxVision { get { return Config.Dragons.MaxVision; } }
    /// <summary>
    /// The angle bounds come from the MinLuck and MaxLuck settings.
    /// </summary>
    public float MinAngle { get { return Config.Dragons.MinLuck; } }
    public float MaxAngle { get { return Config.Dragons.MaxLuck; } }
}
