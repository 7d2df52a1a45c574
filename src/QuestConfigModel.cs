/*
 * Exposes quest-mode search and pickup distances from the Configuration asset.
 */
using UnityEngine;

public class QuestConfigModel : thelab.mvc.Model<App>
{
    [SerializeField] private Configuration _configFile;

    public Configuration Config { get { return _configFile; } }

    public int ObjectPickDistance { get { return Config.Quest.ObjectsPickDist; } }
    public float GetBlinkSec(Limit limit)
    {
        return 1f;
    }
    public int GetBlinkDist(Limit limit)
    {
        // Limit.Max selects SearchMaxDist; any other value selects SearchMinDist.
        return (limit == Limit.Max) ? Config.Quest.SearchMaxDist :
            Config.Quest.SearchMinDist;
    }
}
