/*
 * A shell cover entry keyed by its serialized number, which serves both as its string identifier
 * and as the lookup key for its cost in configuration.
 */
using thelab.mvc;
using UnityEngine;
using UnityEngine.UI;

public class ItemCoverResource : Model<App>, IResourceModel
{
    [SerializeField] private int _number;

    public GameObject EffectPrefab;
    public GameObject ExplosionEffectPrefab;
  
    public ItemCoverResource ()
    {
    }

    public int GetNumber()
    {
        return _number;
    }

    public CostParameters GetCost()
    {
        return app.model.Data.Configuration.NewConfig.Objects.Shells.GetCostByNumber(GetNumber()).ToCostParameters;
    }

    public string GetIdentifier()
    {
        return _number.ToString();
    }
}
