/*
 * A reward that unlocks one skin of one dragon type by passing the dragon's string id and the
 * inspector-set skin id to the data controller.
 */
using thelab.mvc;
using UnityEngine;

public class SkinRewardResource : RewardResource
{
    public DragonType DragonType
    {
        get {return _dragonType;}
    }

    public int SkinNumber
    {
        get { return _skinNumber; }
    }

    public string SkinId
    {
        get { return _skinId; }
    }

    [SerializeField]
    private DragonType _dragonType;

    private int _skinNumber;

    [SerializeField]
    private string _skinId;

    public override void Apply()
    {
        app.controller.Data.Dragons.UnlockSkin(DragonIdByType(this.DragonType), _skinId);
    }

    /// <summary>
    /// Maps each of the three known dragon types to its string id; any other type gives an empty
    /// string.
    /// </summary>
    private string DragonIdByType(DragonType type)
    {
        switch(type)
        {
            case DragonType.Mouse:
                return "mouse_dragon";

            case DragonType.Tiger:
                return "tiger_dragon";

            case DragonType.Water:
                return "water_dragon";  

            default:
                return string.Empty;
        }
    }
}
