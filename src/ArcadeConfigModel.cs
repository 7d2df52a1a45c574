/*
 * Exposes arcade-mode settings from a serialized Configuration asset: the spawn distance bounds
 * for each difficulty and the look sensitivity.
 */
using UnityEngine;

public class ArcadeConfigModel : thelab.mvc.Model<App>
{
    [SerializeField] private Configuration _configFile;

    public Configuration Config { get { return _configFile; } }

    public int GetSpawnDistance(int diffNumber, Limit limit)
    {
        // Limit.Max selects the Max bound; any other Limit value selects Min.
        return (limit == Limit.Max) ? Config.Arcade.Difficulties.Distance.
                   GetDistanceByDifficulty(diffNumber).Max :
                   Config.Arcade.Difficulties.Distance.
                   GetDistanceByDifficulty(diffNumber).Min;
    }

    public Vector2 LookSensitivity
    {
        get { return new Vector2(Config.Arcade.XSens, Config.Arcade.YSens); }
    }
}
