/*
 * Holds a power-up id set in the inspector and, on Initialize, shows the cost of the power-up's
 * first level read from configuration.
 */
using thelab.mvc;
using UnityEngine;
using UnityEngine.UI;

public class UIDragonBuffWidget : View<App>
{
  [SerializeField] private PowerUpId _powerUpId;
  
  [Space(10)]
  [SerializeField] private Text _name;
  [SerializeField] private Image _icon;
  [SerializeField] private Text _description;
  [SerializeField] private Text _duration;
  [SerializeField] private Text _cooldown;
  
  public UIPriceWidget PriceWidget;

  public PowerUpId GetId()
  {
    return _powerUpId;
  }


  public void Initialize(IPowerUp powerUp)
  {
    // The cost is looked up by the passed power-up's Id, not by _powerUpId.
    var priceParams = app.model.Data.Configuration.PowerUps.GetCost(powerUp.Id, 1).ToCostParameters;
    PriceWidget.Initialize(priceParams);
  }
}
