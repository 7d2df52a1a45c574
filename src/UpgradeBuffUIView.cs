/*
 * Extends a buff view with upgrade-level dots and an upgrade button, both refreshed on each
 * Reinitialize after the base refresh. The button shows only when the dragon chosen in the panel
 * is bought, is also the selected dragon, and the buff's data allows an upgrade.
 */
using System.Linq;
using DoozyUI;
using ObreMex;
using UnityEngine;

public class UpgradeBuffUIView : BuffUIView
{
    [System.Serializable]
    public struct DotByUpdate
    {
        [Range(1,5)]
        public int UpdateNumber;
        public UnityEngine.UI.Image Icon;
    }
    
    public DotByUpdate[] Dots;
    public UIButton UpgradeButton;

    public DragonsMenuPanel DragonsPanel;

    


    public void InitializeUpgradeDots()
    {
        // Checks dot numbers 1 to Dots.Length and shows dots numbered up to UpdateNumber, so level
        // 2 of 5 shows dots 1 and 2. Each number in that range needs a dot, or FirstOrDefault
        // yields a null Icon.
        for (int i = 1; i <= Dots.Length; i++)
        {
            if (i <= UpdateNumber)
                Dots.FirstOrDefault(d=>d.UpdateNumber == i).Icon.gameObject.SetActive(true);
            else
                Dots.FirstOrDefault(d=>d.UpdateNumber == i).Icon.gameObject.SetActive(false);
        }
    }

    public override void Reinitialize()
    {
        base.Reinitialize();
        InitializeUpgradeDots();
      
        UpgradeButton.gameObject.SetActive(IsUpgradeBtnVisible);
    }
    
    public bool IsUpgradeBtnVisible => app.model.Game.Dragons.IsBought(DragonsPanel.ChoosedDragon.GetDragonType()) && app.model.Data.Buffs.GetBuffData(BuffCode).CanBeUpgraded && DragonsPanel.ChoosedDragon == app.model.Game.Dragons.SelectedDragon.Resource;
}
