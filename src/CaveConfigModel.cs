/*
 * Maps each cave element to its cost, read from the Cave.Cost section of a serialized
 * Configuration asset. Unlike the other config models, it derives directly from MonoBehaviour
 * rather than thelab.mvc.Model<App>.
 */
using UnityEngine;

public class CaveConfigModel : MonoBehaviour
{
    [SerializeField] private Configuration _newConfig;

    public Configuration NewConfig { get { return _newConfig; } }

    /// <summary>
    /// Each CaveElement case converts its own cost entry with ToCostParameters, so a new element
    /// needs its own case here to get a configured cost.
    /// </summary>
    public CostParameters GetElementCost(CaveElement element)
    {
        switch (element)
        {
            case CaveElement.Food:
                return NewConfig.Cave.Cost.Food.ToCostParameters;
            case CaveElement.Lair:
                return NewConfig.Cave.Cost.Lair.ToCostParameters;
            case CaveElement.Circle:
                return NewConfig.Cave.Cost.Circle.ToCostParameters;
            case CaveElement.Pool:
                return NewConfig.Cave.Cost.Pool.ToCostParameters;
            case CaveElement.Roots:
                return NewConfig.Cave.Cost.Roots.ToCostParameters;
            case CaveElement.Spiders:
                return NewConfig.Cave.Cost.Spiders.ToCostParameters;
            case CaveElement.Crystals:
                return NewConfig.Cave.Cost.Crystals.ToCostParameters;
            case CaveElement.Mushrooms:
                return NewConfig.Cave.Cost.Mushrooms.ToCostParameters;
            case CaveElement.Vegetation:
                return NewConfig.Cave.Cost.Vegetation.ToCostParameters;
            case CaveElement.Tree:
                return NewConfig.Cave.Cost.Tree.ToCostParameters;
            case CaveElement.Bats:
                return NewConfig.Cave.Cost.Bats.ToCostParameters;
            case CaveElement.Butterflies:
                return NewConfig.Cave.Cost.Butterflies.ToCostParameters;
            case CaveElement.Fishes:
                return NewConfig.Cave.Cost.Fishes.ToCostParameters;
            case CaveElement.Fireflies:
                return NewConfig.Cave.Cost.Fireflies.ToCostParameters;
            default:
                // Any CaveElement without a case gets an all-zero cost rather than an error.
                return new CostParameters(0, 0, 0, 0);
        }
    }
}
