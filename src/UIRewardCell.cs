/*
 * Shows one reward item's sprite and dims it when locked by setting the alpha of the image
 * material's color. Initialize stores the lock state, prize flag and item first, then stops early
 * if the item is null or if the cell sits in a different panel; in that second case only the
 * sprite is also set.
 */
using BeautifulDissolves;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class UIRewardCell : MonoBehaviour
{
    public Dissolve RewardDissolve;
    private RectTransform _rectCashed;
    
    [Header("UIElements:")]
    public Image ItemImage;
    
    [Header("Gallery Lock")]
    public float LockedAlpha;
    public bool IsInDiffPanel;

    public bool IsPrize { get; private set; }

    public RectTransform RectCashed
    {
        get
        {
            if (_rectCashed == null)
                _rectCashed = GetComponent<RectTransform>();

            return _rectCashed;
        }
    }
    
    public SpriteItemResource View { get; private set; }

    public bool IsLocked { get; private set; }

    public void Initialize(SpriteItemResource view, bool isUnlocked = true, Material grayscale = null, bool isPrize = false)
    {
        IsLocked = !isUnlocked;
        View = view;
        IsPrize = isPrize;

        if (View == null)
            return;

        ItemImage.sprite = View.Sprite;

        if (IsInDiffPanel)
            return;
        
        // The optional grayscale material replaces the image's material before alpha is applied;
        // without it, the alpha goes onto the current material.
        if(grayscale != null)
            ItemImage.material = grayscale;

        ApplyAlpha();
    }

    private void ApplyAlpha()
    {
        // Keeps the RGB values and sets alpha to LockedAlpha when locked, otherwise to 1.
        ItemImage.material.color = new Color(ItemImage.material.color.r, ItemImage.material.color.g, ItemImage.material.color.b, IsLocked ? LockedAlpha : 1f);
    }
}
