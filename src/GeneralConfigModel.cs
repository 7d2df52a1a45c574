/*
 * Reads global settings from the General section of the Configuration asset: frame-rate targets,
 * feature toggles, starting resources, fog, swipe tuning and shop coin amounts. Where needed,
 * getters convert config entries to runtime types through ToCostParameters and ToLocationFog.
 */
using UnityEngine;

public class GeneralConfigModel : thelab.mvc.Model<App>
{
    [SerializeField] private Configuration _configFile;

    public Configuration Config { get { return _configFile; } }

    public int GetFrameRate(TargetFPS target)
    {
        switch (target)
        {
            case TargetFPS.UI:
                return Config.General.FpsUI;
            case TargetFPS.Game:
                return Config.General.FPSGame;
            default:
                // A TargetFPS value without a case yields 0 rather than a configured rate.
                return 0;
        }
    }

    public bool IsFpsHUDActive { get { return Config.General.FPSPlayer; } }
    public bool IsAllDiffUnlocked { get { return Config.General.AllDiffUnlocked; } }
    public bool IsTutorialActive { get { return Config.General.IsTutorialActive; } }
    public bool IsCoversEnabled { get { return Config.General.Covers; } }

    public bool GetCollectBySpot(bool isGyroEnabled)
    {
        // Picks the collect-by-spot flag that matches whether the gyroscope is in use.
        return (isGyroEnabled) ? Config.General.CollectBySpotGyroOn :
                                 Config.General.CollectBySpotGyroOff;
    }
    public CostParameters GetDefaultResources()
    {
        return Config.General.StartResources.ToCostParameters;
    }
    public LocationFogSettings GetFogSettings()
    {
        return Config.General.Fog.ToLocationFog;
    }
    public int GetDifficultiesCount()
    {
        return Config.General.TotalDifficulties;
    }
    public Configuration.GeneralSettings.SwipesSettings GetSwipesSettings()
    {
        return Config.General.Swipes;
    }
    /// <summary>
    /// Fixed at 100 in code rather than read from the Configuration asset, unlike the swipe
    /// settings above.
    /// </summary>
    public int MinSwipeMagnitude { get { return 100; } }

    /// <summary>
    /// Values 0 to 2 map to the settings CoinsSell1 to CoinsSell3; an int cast to any other value
    /// reaches the default and yields 0 coins.
    /// </summary>
    public enum ShopCell
    {
        Cell1 = 0,
        Cell2 = 1,
        Cell3 = 2
    }
    public int CoinsInShopCell(ShopCell cell)
    {
        switch (cell)
        {
            case ShopCell.Cell1:
                return Config.General.Shop.CoinsSell1;
            case ShopCell.Cell2:
                return Config.General.Shop.CoinsSell2;
            case ShopCell.Cell3:
                return Config.General.Shop.CoinsSell3;
            default:
                return 0;
        }
    }
}
