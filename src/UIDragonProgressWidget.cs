/*
 * Shows the selected dragon's upgrade progress as an image fill, together with its skin icon. It
 * refreshes when the model reports a dragon or skin selection. On an upgrade it turns on an
 * effect, redraws the fill halfway through _upgradeAnimDuration, and turns the effect off at its
 * end. Subscriptions are made on enable and removed on disable.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using thelab.mvc;

public class UIDragonProgressWidget : View<App>
{
    [SerializeField]
    private Image _progressFilling;
    [SerializeField]
    private Image _dragonIcon;
    [SerializeField]
    private GameObject _dragonUpgradeEffect;

    [SerializeField]
    private float _upgradeAnimDuration;


    private void OnUpdateHandler(DragonModel model, int count)
    {
        _dragonUpgradeEffect.SetActive(true);
        // Both waits use scaled time, so a paused game delays the redraw and the effect's end.
        StartCoroutine(UpdateViewCour(_upgradeAnimDuration/2f));
        StartCoroutine(UpgradeEffectDisableCour(_upgradeAnimDuration));
    }

    private void OnEnable()
    {
        app.model.Data.Dragons.OnDragonSelected += OnDragonSelected;
        app.model.Data.Dragons.OnSkinSelected += OnSkinSelected;

        app.model.Game.Dragons.OnDragonUpgraded += OnUpdateHandler;
    }

    private void OnDisable()
    {
        app.model.Data.Dragons.OnDragonSelected -= OnDragonSelected;
        app.model.Data.Dragons.OnSkinSelected -= OnSkinSelected;

        app.model.Game.Dragons.OnDragonUpgraded -= OnUpdateHandler;
    }

    private void OnSkinSelected(DragonData dragonData, string s)
    {
        UpdateView();
    }

    private void OnDragonSelected(DragonData dragonData)
    {
        UpdateView();
    }

    /// <summary>
    /// Each image is optional; a missing one is skipped.
    /// </summary>
    public void Initialize(int fillPoints, Sprite icon)
    {
        if (_progressFilling != null)
        {
            // The float cast avoids integer division: 3 of 10 points gives a fill of 0.3, where
            // integer division would give 0.
            _progressFilling.fillAmount = fillPoints / (float)MaxFillPoints;
        }
        if (_dragonIcon != null)
        {
            _dragonIcon.sprite = icon;
        }
    }

    public void UpdateView()
    {
        Initialize(CurrentProgressPoint, app.model.Game.Dragons.SelectedDragon.SkinResource.GetIcon());
    }

    /// <summary>
    /// Both point values are looked up by the selected dragon's type, so they follow any change of
    /// selection.
    /// </summary>
    public int CurrentProgressPoint
    {
        get { return app.model.Game.Dragons.GetUpgradeFactor(app.model.Game.Dragons.SelectedDragon.Resource.GetDragonType()); }
    }

    private int MaxFillPoints
    {
        get { return app.model.Data.Configuration.Dragons.GetMaxProgressPoints(app.model.Game.Dragons.SelectedDragon.Resource.GetDragonType()); }
    }

    private IEnumerator UpdateViewCour(float delay)
    {
        yield return new WaitForSeconds(delay);
        UpdateView();
    }

    private IEnumerator UpgradeEffectDisableCour(float delay)
    {
        yield return new WaitForSeconds(delay);
        _dragonUpgradeEffect.SetActive(false);
    }
}
