/*
 * Fills the speed, vision and luck indicator rows from the resource's stats; each stat value is
 * the number of indicators lit.
 */
using UnityEngine;

public class UIDragonStatsWidget : MonoBehaviour
{
    [Header("UI-Elements:")]
    public UISkillProcessWidget SpeedWidget;
    public UISkillProcessWidget VisionWidget;
    public UISkillProcessWidget LuckWidget;

    public void Initialize(DragonResource resource)
    {
        SpeedWidget.Initialize(resource.GetStats().Speed);
        VisionWidget.Initialize(resource.GetStats().Vision);
        LuckWidget.Initialize(resource.GetStats().Luck);
    }
}
