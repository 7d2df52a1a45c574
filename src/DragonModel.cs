/// <summary>
/// Pairs an owned dragon's resource with its chosen skin. The constructor applies the saved
/// selected skin. SetSkin throws when the resource has no skin with that id, and the previous skin
/// stays in place.
/// </summary>
public class DragonModel
{
    public DragonModel(DragonResource resource, DragonData data)
    {
        Resource = resource;
        SetSkin(data.selectedSkin);
    }
    
    public DragonResource Resource { get; private set; }
    public DragonSkinResource SkinResource { get; private set; }

    public void SetSkin(string skinId)
    {
        var skin = Resource.GetSkinResource(skinId);
        if (skin == null)
        {
            throw new System.Exception(string.Format("Cannot find skin resource with id {0} for dragon {1}", skinId, Resource.GetIdentifier()));
        }

        SkinResource = skin;
    }
}
