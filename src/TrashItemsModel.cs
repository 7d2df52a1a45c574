using UnityEngine;
using thelab.mvc;

/// <summary>
/// Trash - SpriteItems для локации
/// </summary>
public class TrashItemsModel : SpriteItemsModel
{
    /// <summary>
    /// The location these trash sprites belong to.
    /// </summary>
    public Locations Location;
}
