  /*
   * Panel that pages through a dragon's stats, skills and description sections and titles each
   * page from the scroller's current index. Next and previous clicks are throttled by
   * ClickInterval.
   */
  using System;
  using I2.Loc;
  using UnityEngine;
  using UnityEngine.UI;

  public class UIDragonParametersWidget : MonoBehaviour
  {
    public Text WidgetHeader;
    public UIElementsScrolling Scrolling;
    public UIDragonSkillsWidget SkillsWidget;
    public UIDragonStatsWidget StatsWidget;
    public UIDragonDescriptionWidget DescriptionWidget;


    [Header("Параметры пролистывания")]
    public float ClickInterval;
    private float _prevClickTime;

    public void Initialize(DragonResource resource)
    {
      // Initialize resets the scroller to the first section, with an empty callback, before
      // filling the three sub-widgets.
      Scrolling.SwitchToElement(0, () =>
      {
      }, false);
      SkillsWidget.Initialize(resource);
      StatsWidget.Initialize(resource);
      DescriptionWidget.Initialize(resource);

      WidgetHeader.text = GetSectionHeader();
    }

    public string GetSectionHeader()
    {
      switch (Scrolling.CurrentIndex)
      {
        case 0: return ScriptLocalization.Get("UI/Terms/Stats").ToUpper();
        case 1: return ScriptLocalization.Get("UI/Terms/Skills").ToUpper();
        case 2: return ScriptLocalization.Get("UI/Terms/Description").ToUpper();
        // Any index beyond 2 shows SECRET.
        default: return "Secret".ToUpper();
      }
    }

    public void OnNextBtnHandler()
    {
      // Clicks within ClickInterval of the last accepted click are ignored: with an interval of
      // 0.5 and a click at 10.0, a click at 10.3 is dropped and one at 10.6 is accepted.
      if (Time.time < _prevClickTime + ClickInterval)
        return;
      
      Scrolling.SetNextElement(() =>
      {
      });
      WidgetHeader.text = GetSectionHeader();
      _prevClickTime = Time.time;
    }

    public void OnPrevBtnHandler()
    {
      if (Time.time < _prevClickTime + ClickInterval)
        return;

      Scrolling.SetPrevElement(() =>
      {
      });
      WidgetHeader.text = GetSectionHeader();
      _prevClickTime = Time.time;
    }
  }
