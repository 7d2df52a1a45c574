/// <summary>
/// src names no task; each value is named after the tutorial entity class that runs it.
/// </summary>
public enum TutorialTaskCode
{
    CloseTooltip,
    CloseTooltipQuestBuff,
    LocationChange,
    ShopEntry,
    ShopChangeCrystals
}
