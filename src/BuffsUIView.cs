/*
 * Shows only the buff buttons whose BuffCode is in the given id list, and passes each shown
 * button's upgrade click on through its own OnBuffUpgraded event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using thelab.mvc;
using UnityEngine;

public class BuffsUIView : View<App>
{
    /// <summary>
    /// Starts with an empty handler, so it can be invoked without a null check.
    /// </summary>
    public event Action<PowerUpId> OnBuffUpgraded = (a) =>
    {
    };

    public List<BuffUIView> Buttons = new List<BuffUIView>();
    public RectTransform LeftContainer;
    public RectTransform RightContainer;

    public void Initialize(IEnumerable<PowerUpId> buffs)
    {
        // Every button is hidden and unsubscribed first, so repeated Initialize calls don't stack
        // handlers or leave an earlier round's buffs visible.
        foreach (var btn in Buttons)
        {
            btn.gameObject.SetActive(false);
            btn.OnUpgradeBtnClicked -= OnBuffUpgradedInvoke;
        }

        var buffsCount = buffs.Count();
        for (int i = 0; i < buffsCount; i++)
        {
            // An id with no matching button is skipped. If two buttons share an id, only the first
            // is used.
            var button = GetButtonByBuffId(buffs.ElementAtOrDefault(i));
            if (button == null)
            {
                continue;
            }

            button.gameObject.SetActive(true);
            button.Reinitialize();

            button.OnUpgradeBtnClicked += OnBuffUpgradedInvoke;

            button.Reinitialize();
        }
    }

    BuffUIView GetButtonByBuffId(PowerUpId id)
    {
        return Buttons.FirstOrDefault(b => b.BuffCode == id);
    }

    void OnBuffUpgradedInvoke(PowerUpId id)
    {
        OnBuffUpgraded(id);
    }
}
