using UnityEngine;
using thelab.mvc;

/// <summary>
/// Sprite resource whose view also receives a localization entry when it is an AlphabetItemView.
/// </summary>
public class AlphabetItemResource : SpriteItemResource
{
    public AlphabetItemResource(ItemType itemType, Sprite sprite, ItemView view, Localization itemLocalization) : base(itemType, sprite, view)
    {
        ItemLocalization = itemLocalization;
    }

    public Localization ItemLocalization { get; private set; }

    public override ItemView GetView()
    {
        AlphabetItemView contentView = base.GetView() as AlphabetItemView;
        if (contentView == null)
        {
            // Calling base.GetView again creates a second instance; the first one is left in the
            // scene.
            return base.GetView();
        }
        contentView.AlphabetLocal = ItemLocalization;
        return contentView;
    }
}
