/*
 * Builds views for alphabet items. It reuses the sprite resource's cloning and, when the clone is
 * an alphabet view, hands it the localization given at construction.
 */
using UnityEngine;
using thelab.mvc;

public class AlphabetItemResource : SpriteItemResource
{
    public AlphabetItemResource(ItemType itemType, Sprite sprite, ItemView view, Localization itemLocalization) : base(itemType, sprite, view)
    {
        ItemLocalization = itemLocalization;
    }

    public Localization ItemLocalization { get; private set; }

    public override ItemView GetView()
    {
        ItemView view = base.GetView();
        AlphabetItemView contentView = view as AlphabetItemView;
        if (contentView == null)
        {
            // A view that is not an alphabet view is returned as it is.
            return view;
        }
        // This runs after base.GetView has filled in the name, type and sprite, so the
        // localization is the last field set before the view is returned.
        contentView.AlphabetLocal = ItemLocalization;
        return contentView;
    }
}
