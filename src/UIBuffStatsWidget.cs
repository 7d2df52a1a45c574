/*
 * Fills a before-and-after table for upgrading a power-up: the old column reads the power-up
 * currently in the game model, and the new column reads the configured parameters for the given
 * update level. Initialize first turns rows on or off for the power-up, then fetches its typed
 * parameters and writes duration and cooldown through SetBasicParams. Speed also shows
 * acceleration and Treasures also shows radius; the other four handled ids use only duration and
 * cooldown. GetTerm picks a localized comparison word for two values.
 */
using UnityEngine;
using UnityEngine.UI;
using thelab;
using thelab.mvc;
using I2.Loc;

public class UIBuffStatsWidget : View<App>
{
  [SerializeField]
  [Header("Duration")]
  private RectTransform _durationStats;
  [SerializeField] private Text _durationOld;
  [SerializeField] private Text _durationNew;

  [SerializeField]
  [Header("Cooldown")]
  private RectTransform _cooldownStats;
  [SerializeField] private Text _cooldownOld;
  [SerializeField] private Text _cooldownNew;

  [Header("Radius")]
  [SerializeField]
  private RectTransform _radiusStats;
  [SerializeField] private Text _radiusOld;
  [SerializeField] private Text _radiusNew;

  [SerializeField]
  [Header("Acceleration")]
  private RectTransform _accelerationStats;
  [SerializeField] private Text _accelerationOld;
  [SerializeField] private Text _accelerationNew;

  public void Initialize(PowerUpId id, int update)
  {
    SetWidgetsActive(id);
    // An id outside these six cases writes no text, so earlier values stay in place.
    switch (id)
    {
      case PowerUpId.Timer:
        var timerPrms = app.model.Data.Configuration.PowerUps.GetParamsWithUpdate<TimerBasicParams>(update);
        SetBasicParams(timerPrms, id);
        break;
      case PowerUpId.Objects:
        var objectsPrms = app.model.Data.Configuration.PowerUps.GetParamsWithUpdate<ObjectsBasicParams>(update);
        SetBasicParams(objectsPrms, id);
        break;
      case PowerUpId.Speed:
        var speedPrms = app.model.Data.Configuration.PowerUps.GetParamsWithUpdate<SpeedBasicParams>(update);
        SetBasicParams(speedPrms, id);
        // Old acceleration is the live speed power-up's Multiplier; new acceleration is the
        // configured Acceleration.
        _accelerationOld.text = app.model.Game.PowerUps.GetPowerUp<MoveSpeedPowerUp>().Multiplier.ToString();
        _accelerationNew.text = speedPrms.Acceleration.ToString();
        break;
      case PowerUpId.Treasures:
        var treasuresPrms = app.model.Data.Configuration.PowerUps.GetParamsWithUpdate<TreasuresBasicParams>(update);
        SetBasicParams(treasuresPrms, id);
        // Old radius is read from the CrystallsShowPowerUp instance in the game model.
        _radiusOld.text = app.model.Game.PowerUps.GetPowerUp<CrystallsShowPowerUp>().Radius.ToString();
        _radiusNew.text = treasuresPrms.Radius.ToString();
        break;
      case PowerUpId.Double:
        var doublePrms = app.model.Data.Configuration.PowerUps.GetParamsWithUpdate<DoubleBasicParams>(update);
        SetBasicParams(doublePrms, id);
        break;
      case PowerUpId.Hide:
        var hidePrms = app.model.Data.Configuration.PowerUps.GetParamsWithUpdate<HideBasicParams>(update);
        SetBasicParams(hidePrms, id);
        break;
    }
  }

  private void SetWidgetsActive(PowerUpId id)
  {
    // Duration and cooldown rows are always visible; radius shows only for Treasures and
    // acceleration only for Speed. Other ids leave those two rows as they were.
    _durationStats.gameObject.SetActive(true);
    _cooldownStats.gameObject.SetActive(true);

    switch (id)
    {
      case PowerUpId.Timer:
        _radiusStats.gameObject.SetActive(false);
        _accelerationStats.gameObject.SetActive(false);
        break;
      case PowerUpId.Objects:
        _radiusStats.gameObject.SetActive(false);
        _accelerationStats.gameObject.SetActive(false);
        break;
      case PowerUpId.Speed:
        _radiusStats.gameObject.SetActive(false);
        _accelerationStats.gameObject.SetActive(true);
        break;
      case PowerUpId.Treasures:
        _radiusStats.gameObject.SetActive(true);
        _accelerationStats.gameObject.SetActive(false);
        break;
      case PowerUpId.Double:
        _radiusStats.gameObject.SetActive(false);
        _accelerationStats.gameObject.SetActive(false);
        break;
      case PowerUpId.Hide:
        _radiusStats.gameObject.SetActive(false);
        _accelerationStats.gameObject.SetActive(false);
        break;
    }
  }

  private void SetBasicParams(PowerUpBasicParams prms, PowerUpId powerUp)
  {
    // Old values use the model's Duration and CooldownTime, new values use the params' Duration
    // and Cooldown, all as default ToString text.
    _durationOld.text = app.model.Game.PowerUps.GetById(powerUp).Duration.ToString();
    _durationNew.text = prms.Duration.ToString();
    _cooldownOld.text = app.model.Game.PowerUps.GetById(powerUp).CooldownTime.ToString();
    _cooldownNew.text = prms.Cooldown.ToString();
  }

  public string GetTerm(float value1, float value2)
  {
    // A larger first value gives the Increase term: GetTerm(5, 3) returns it, GetTerm(3, 5)
    // returns Decrease, and equal values return Retain.
    if (value1 > value2)
      return ScriptLocalization.Get("UI/Terms/Increase");
    if (value1 < value2)
      return ScriptLocalization.Get("UI/Terms/Decrease");
    return ScriptLocalization.Get("UI/Terms/Retain");
  }
}
