/*
 * Shows the crystal graphics that match one buff's current upgrade level and reports presses of
 * that buff's upgrade button. The level is read from the buff data model on each access, so
 * InitializeCrystals reflects the model at the moment it is called.
 */
using UnityEngine;
using System.Linq;
using System;
using thelab.mvc;
using UnityEngine.Events;

public class BuffUIView : View<App> {
    public PowerUpId BuffCode;

    [Serializable]
    public struct CrystalsByUpdate
    {
        [Range(1, 5)]
        public int UpdateNumber;
        public RectTransform CrystalsView;
    }

    public CrystalsByUpdate[] Crystals;

    /// <summary>
    /// Starts as an empty lambda, so the button handler can invoke it when nothing has subscribed.
    /// </summary>
    public System.Action<PowerUpId> OnUpgradeBtnClicked = (a) => { };

    public int UpdateNumber
    {
        get
        {
            return app.model.Data.Buffs.GetBuffData(BuffCode).upgrade;
        }
    }

    public void OnUpgradeBtnHandler()
    {
        OnUpgradeBtnClicked(BuffCode);
    }

    public virtual void Reinitialize()
    {
        InitializeCrystals();
    }

    public void InitializeCrystals()
    {
        // Every entry whose number equals the level is shown and all others are hidden; if none
        // match, every entry ends up hidden.
        foreach (var crystals in Crystals.Where(c => c.UpdateNumber == UpdateNumber))
        {
            crystals.CrystalsView.gameObject.SetActive(true);
        }
        foreach (var crystals in Crystals.Where(c => c.UpdateNumber != UpdateNumber))
        {
            crystals.CrystalsView.gameObject.SetActive(false);
        }
    }
}
