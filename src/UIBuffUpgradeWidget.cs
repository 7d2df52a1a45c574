/*
 * Confirmation popup for a power-up upgrade: Initialize stores the power-up id and fills in its
 * name, the cost of the level and the stats table. Apply tells the power-up controller to upgrade
 * the stored id, invokes OnBuffUpgraded and then hides the popup, so Initialize must run first.
 */
using System;
using System.Linq;
using DoozyUI;
using thelab.mvc;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(UIElement))]
public class UIBuffUpgradeWidget : View<App>
{
  [Serializable]
  public struct IconByBuff
  {
    public PowerUpId Id;
    public Image Icon;
  }
  
  [SerializeField]
  [Header("UI Elements:")]
  private Text _buffName;

  [SerializeField]
  [Header("Widgets:")]
  private UIBuffStatsWidget _statsWidget;
  [SerializeField] private UIPriceWidget _priceWidget;

  private UIElement _cachedElement;
  private PowerUpId _code;

  public IconByBuff[] BuffImages;

  public UIElement UIElementCached
  {
    // The UIElement is fetched once and cached; RequireComponent ensures the GameObject has one.
    get { return _cachedElement != null ? _cachedElement : (_cachedElement = GetComponent<UIElement>()); }
  }

  public bool IsShowing { get; private set; }

  public void Initialize(PowerUpId powerUp, int update)
  {
    _code = powerUp;
    _buffName.text = app.model.Game.PowerUps.GetById(powerUp).DisplayName.ToUpper();
    _priceWidget.Initialize(app.model.Data.Configuration.PowerUps.GetUpdateCost(powerUp, update).ToCostParameters);
    _statsWidget.Initialize(powerUp, update);
  }

  public void Show()
  {
    // Show and Hide go through UIManager by element name, skip when the element is already in that
    // state, and update IsShowing only when they act.
    if (UIElementCached.isVisible)
      return;
      
    UIManager.ShowUiElement(UIElementCached.elementName);
    IsShowing = true;
  }

  public void Hide()
  {
    if (!UIElementCached.isVisible)
      return;
      
    UIManager.HideUiElement(UIElementCached.elementName);
    IsShowing = false;
  }

  public void OnCancelBtnClicked()
  {
    Hide();
  }

  public void OnApplyBtnClicked()
  {
    app.controller.Data.PowerUps.UpdatePowerUp(_code);
    OnBuffUpgraded();
    
    Hide();
  }

  /// <summary>
  /// Starts as an empty delegate, so invoking it needs no null check.
  /// </summary>
  public Action OnBuffUpgraded = () => { };

  public void InitializeImage(PowerUpId id)
  {

    // Expects an entry for id; icons for every other id are switched off.
    BuffImages.FirstOrDefault(b => b.Id == id).Icon.gameObject.SetActive(true);

    BuffImages.Where(b => b.Id != id).ToList().ForEach(b => b.Icon.gameObject.SetActive(false));
  }
}
