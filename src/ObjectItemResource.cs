/*
 * A serialized item resource whose views are clones of a prefab ItemView. Each clone is named
 * after the resource id, and the editor keeps that id equal to the object's name.
 */
using UnityEngine;
using thelab.mvc;

public class ObjectItemResource : Model<App>, IResourceModel, IItemResource
{
    #region datamembers
    [SerializeField]
    private string _id;
    [SerializeField]
    private ItemType _itemType;
    [SerializeField]
    protected ItemView _view;
    #endregion

    #region properties
    public ItemType ItemType
    {
        get { return _itemType; }
    }
    #endregion

    #region IItemResource implementation
    public virtual ItemView GetView()
    {
        // The clone is typed as ItemView. GetComponent then takes the first ItemView on it, and if
        // none is found GetView returns null.
        ItemView newObject = Instantiate(_view);

        newObject.name = GetIdentifier();
        ItemView contentView = newObject.GetComponent<ItemView>();
        if (contentView == null)
        {
            return null;
        }

        return contentView;
    }
    #endregion

    #region framework methods
    private void OnValidate()
    {
        _id = gameObject.name;
    }
    #endregion

    #region IResourceModel implementation

    public string GetIdentifier()
    {
        return _id;
    }

    #endregion
}
