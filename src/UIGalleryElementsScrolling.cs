/*
 * Scrolls a gallery of reward places in which only active children can be reached.
 * SortByUnlockData shows unlocked items, hides locked ones, and orders the unlocked ones by their
 * position in the unlocked list; navigation then indexes the active elements in sibling order.
 * Moves target the reward place's anchored position directly and stop at either end instead of
 * wrapping.
 */
using System;
using System.Linq;
using DG.Tweening;
using DoozyUI;
using ObreMex;
using UnityEngine;
using UnityEngine.UI;

public class UIGalleryElementsScrolling : UIElementsScrolling
{

    public override void SwitchToElement(int index, Action callback, bool isSoundPlaying = true)
    {
        if (index < 0 || index > ActiveScrollingElements.Length - 1)
        {
            callback.Invoke();
            return;
        }

        // Here CurrentIndex refers to ActiveScrollingElements, which GetItemType also reads.
        var currentUIRewardPlace = ActiveScrollingElements[index].GetComponent<UIRewardPlace>();
        
        // Without a UIRewardPlace, nothing moves and the callback is never called.
        if (currentUIRewardPlace == null)
            return;
        
        CurrentIndex = index;
        MoverCashed.MoveTo(new Vector2(-currentUIRewardPlace.RectCashed.anchoredPosition.x, currentUIRewardPlace.RectCashed.anchoredPosition.y), MoveDuration, callback.Invoke, 0f);
        
        if (isSoundPlaying)
            UIAnimator.PlaySound(ScrollSoundName, UIManager.isSoundOn);
    }

    /// <summary>
    /// Сортировка элементов по локации разблокировки
    /// </summary>
    public void SortByUnlockData()
    {
        foreach (var element in ScrollingElements)
        {
            var cell = element.GetComponent<UIRewardPlace>();
            if (app.model.Data.GameProgress.IsObjectUnlock(cell.ItemType))
            {
                element.gameObject.SetActive(true);
                element.transform.SetSiblingIndex(GetUnlockedSortingIndex(cell.ItemType));
            }
            else
                element.gameObject.SetActive(false);
        }
    }

    public void DisableLayout()
    {
        GetComponent<HorizontalLayoutGroup>().enabled = false;
        GetComponent<ContentSizeFitter>().enabled = false;
    }
    
    int GetUnlockedSortingIndex(ItemType type)
    {
        var unlockedTypes = app.model.Data.GameProgress.GetUnlockedObjects().ToList();
        // An item reported unlocked but missing from the list goes first; otherwise the item gets
        // its list position, so the third unlocked item gets sibling index 2.
        if (app.model.Data.GameProgress.IsObjectUnlock(type) && !unlockedTypes.Contains(type))
            return 0;
        
        return unlockedTypes.IndexOf(type);
    }
    
    public ItemType GetItemType()
    {
        return ActiveScrollingElements[CurrentIndex].GetComponent<UIRewardPlace>().ItemType;
    }
    
}
