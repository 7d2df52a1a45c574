/*
 * Base for inspector-configured resources, giving each one a string id that serves as its lookup
 * key.
 */
using System;
using UnityEngine;

public class ResourceModel : thelab.mvc.Model<App>, IResourceModel
{
    [SerializeField]
    private string _id;

    public virtual string GetIdentifier()
    {
        return _id;
    }

    private void OnValidate()
    {
        // Runs in the editor when values change, so "Red Dragon" becomes "red_dragon". An empty id
        // takes the GameObject's name as is, without this normalising.
        _id = _id.Replace(" ", "_").ToLower();
        if (string.IsNullOrEmpty(_id))
        {
            _id = gameObject.name;
        }
    }

    public enum ResourceType
    {

        Dragon,
        DragonView,
        AlphabetItem,
        AnimalsItem,
        FruitsItem,
        CandiesItem,
        Trash,
        GarbageForAlphabet,
        Crystall,
        CarsItem,
        FlowersItem,
        ItemCover,
        Coin,
        Reward

    }

	
}
