/*
 * Chooses which gift the gallery displays. A question-mark placeholder shows until everything is
 * unlocked, then only the gift registered for the current item type.
 */
using UnityEngine;
using System.Linq;
using DG.Tweening;
using static System.Linq.Enumerable;
using System;


public class GalleryGiftsController : MonoBehaviour
{
    [System.Serializable]
    public struct GiftByObjectType
    {
        public ItemType Type;
        public Transform Gift;
    }
    public GiftByObjectType[] Gifts;
    public Transform QuestionGift;

    public void OnItemTypeChanged(ItemType type, bool isAllUnlocked)
    {
        if(!isAllUnlocked)
        {
            EnableQuestion();
            return;
        }
        EnableGift(type);
    }

    void EnableGift(ItemType type)
    {
        QuestionGift.gameObject.SetActive(false);
        // Entries with a different type are disabled. If no entry matches, no gift is shown.
        Gifts.ToList().ForEach(g => 
        {           
            g.Gift.gameObject.SetActive(g.Type == type);
        });
    }

    void EnableQuestion()
    {
        DisableAllGifts();
        QuestionGift.gameObject.SetActive(true);
    }

    void DisableAllGifts()
    {
        // Used with the placeholder so that no gift shows alongside it.
        Gifts.ToList().ForEach(g => g.Gift.gameObject.SetActive(false));
    }
}
