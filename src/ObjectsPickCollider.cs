/*
 * Tracks the items inside a trigger volume and keeps them sorted nearest to the camera first, so
 * GetFirstItem gives the closest one. An item is added only if the scene allows it to be picked,
 * and it is never listed twice.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using thelab.mvc;

public class ObjectsPickCollider : View<App>
{
    #region datamembers

    private Transform _cameraTransform;
    List<ItemView> _itemsInArea = new List<ItemView>();

    #endregion

    #region framework methods

    public override void Awake()
    {
        _cameraTransform = Camera.main.transform;
        base.Awake();
    }

    #endregion

    public ItemView GetFirstItem()
    {
        if (GetItems().FirstOrDefault() == null)
        {
            return null;
        }
        return GetItems().FirstOrDefault().GetComponentInParent<ItemView>();
    }

    public IEnumerable<ItemView> GetItems()
    {
        // Drops destroyed and disabled items; a destroyed Unity object compares equal to null.
        return _itemsInArea.Where(i => i != null && i.enabled);
    }

    private float GetDistanceToCamera(ItemView item)
    {
        return Vector3.Distance(_cameraTransform.position, item.cachedTransform.position);
    }

    private void OnTriggerEnter(Collider other)
    {
        ItemView item = other.GetComponentInParent<ItemView>();
        if (item == null || !app.view.Game.Scene.CanPickItem(item) || GetItems().Contains(item))
        {
            return;
        }

        _itemsInArea.Add(item);
        // The list is rebuilt after each add or remove. This removes dead entries and re-sorts by
        // distance at that moment, so the order is not refreshed between trigger events.
        _itemsInArea = GetItems().OrderBy(i => GetDistanceToCamera(i)).ToList();
    }

    private void OnTriggerExit(Collider other)
    {
        ItemView item = other.GetComponentInParent<ItemView>();
        if (item == null || !GetItems().Contains(item))
        {
            return;
        }

        _itemsInArea.Remove(item);
        _itemsInArea = GetItems().OrderBy(i => GetDistanceToCamera(i)).ToList();
    }
}
