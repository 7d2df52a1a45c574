/*
 * Shows only the buff widgets whose id is among the resource's quest buffs and hides the rest,
 * initializing each shown widget with the buff object of the same id, or null if none matches.
 */
using System.Linq;
using UnityEngine;

public class UIDragonSkillsWidget : MonoBehaviour
{
    public UIDragonBuffWidget[] BuffWidgets;
    
    public void Initialize(DragonResource resource)
    {
        var powerUps = resource.GetQuestBuffs();
        BuffWidgets.Where(b => powerUps.Contains(b.GetId())).ToList().ForEach(b =>
        {
            b.gameObject.SetActive(true);
            b.Initialize(resource.GetBuffObjects().FirstOrDefault(o => o.Id == b.GetId()));
        });
        
        BuffWidgets.Where(b => !powerUps.Contains(b.GetId())).ToList().ForEach(b =>
        {
            b.gameObject.SetActive(false);
        });
    }
}
