/*
 * Runs the sign quest as an ordered sequence. Active items must be checked in list order, and a
 * touch on any item other than the next unchecked one clears all progress. Each correct touch is
 * recorded through the cave data controller. Checking the last active item finishes the quest,
 * raises OnQuestFinished, plays a sound and hides the items a second later. If the quest is
 * already finished, Awake turns the whole view off.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using thelab.mvc;
using UnityEngine;
using UnityEngine.Events;

public class CaveQuestView : View<App>
{
    public UnityEvent OnQuestFinished;
    public GameObject ItemsRoot;

    List<CaveQuestItem> _questItems = new List<CaveQuestItem>();

    public bool IsFinished
    {
        get { return app.model.Data.Cave.IsQuestFinished; }
    }

    public override void Awake()
    {
        base.Awake();
        if (IsFinished)
        {
            gameObject.SetActive(false);
            return;
        }

        // The required order is the order of the children in the hierarchy.
        _questItems = GetComponentsInChildren<CaveQuestItem>().ToList();
        foreach (var questItem in _questItems)
        {
            questItem.OnChecked += OnItemChecked;
        }
    }

    public IEnumerable<CaveQuestItem> GetActiveItems()
    {
        return _questItems.Where(i => i.Active);
    }

    private void OnItemChecked(CaveQuestItem caveQuestItem)
    {
        CaveQuestItem nextItem = GetNextItem();
        // Example: with active signs A, B and C, touching A and then C resets, because after A the
        // next item is B.
        if (caveQuestItem != nextItem)
        {
            // Only the items' Checked flags are cleared here.
            ResetItems();
            return;
        }

        app.controller.Data.Cave.CheckSign();
        caveQuestItem.Checked = true;

        if (GetNextItem() == null)
        {
            FinishQuest();
        }
    }

    CaveQuestItem GetNextItem()
    {
        return GetActiveItems().FirstOrDefault(i => !i.Checked);
    }

    private void ResetItems()
    {
        foreach (var questItem in _questItems)
        {
            questItem.Checked = false;
        }
    }

    private void FinishQuest()
    {
        // Once the data model reports the quest finished, a second call does nothing.
        if (IsFinished)
        {
            return;
        }

        app.controller.Data.Cave.FinishQuest();
        OnQuestFinished.Invoke();
        
        app.controller.Sounds.PlaySoundAndForget("Cave", "CA-Stone");
        
        // Invoke calls HideItems by name after one second.
        Invoke("HideItems", 1f);
    }

    private void HideItems()
    {
        ItemsRoot.SetActive(false);
    }
}
