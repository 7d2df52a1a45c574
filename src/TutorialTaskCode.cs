/// <summary>
/// Five tutorial task codes; their underlying values run from zero to four.
/// </summary>
public enum TutorialTaskCode
{
    CloseTooltip,
    CloseTooltipQuestBuff,
    LocationChange,
    ShopEntry,
    ShopChangeCrystals
}
