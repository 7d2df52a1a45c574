/*
 * Wraps one cover resource that is fixed at construction.
 */
using UnityEngine;

public class ItemCoverModel
{
    public ItemCoverModel(ItemCoverResource resource)
    {
        Resource = resource;
    }

    public ItemCoverResource Resource { get; private set; }
}
