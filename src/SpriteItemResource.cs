/*
 * A plain C# item resource built from a sprite. GetView clones the given prefab and fills its
 * ItemSpriteView with the sprite, the item type and a name taken from the sprite.
 */
using UnityEngine;
using thelab.mvc;

public class SpriteItemResource : IResourceModel, IItemResource
{
    private ItemType _itemType;
    private ItemView _view;

    public SpriteItemResource(ItemType itemType, Sprite sprite, ItemView view)
    {
        _itemType = itemType;
        Sprite = sprite;
        _view = view;
    }

    #region IItemResource implementation

    public ItemType ItemType { get { return _itemType; } }

    public Sprite Sprite { get; private set; }

    public virtual ItemView GetView()
    {
        ItemView newObject = Object.Instantiate(_view);

        newObject.name = GetIdentifier();
        ItemSpriteView contentView = newObject.GetComponent<ItemSpriteView>();
        // A prefab with no ItemSpriteView produces a null view.
        if (contentView == null)
        {
            return null;
        }
        contentView.Name = GetIdentifier();
        contentView.ObjectType = _itemType;
        contentView.ObjectTexture = Sprite;

        return contentView;
    }
    #endregion
    #region IResourceModel implementation

    public string GetIdentifier()
    {
        // The sprite's name is the identifier, so two resources whose sprites share a name also
        // share an identifier.
        return Sprite.name;
    }
    #endregion
}
