/*
 * Shows a world label for one cave element in the current language and dissolves it once the
 * element is activated. Activation state is kept in the app's cave data. Each time the tooltip is
 * enabled, an already activated element disables it again.
 */
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using VacuumShaders.Fragmentum;
using static System.Linq.Enumerable;
using ObreMex.SuperInvoke;

public class CaveInteractableTooltip : thelab.mvc.View<App>
{
    [Serializable]
    public struct WorldTextObjects
    {
        public Localization Language;
        public FragmentumDissolveGroup Object;
    }

    public WorldTextObjects[] TextObjects;
    public CaveInteractableElement Id;

    public void Initialize()
    {
        if (app.model.Data.Cave.IsElementActivated(Id))
        {
            gameObject.SetActive(false);
            return;
        }
        
        SetLocalization(app.model.Settings.CurrentLocalization);
    }

    void OnEnable()
    {
        Initialize();
    }

    public void SetLocalization(Localization loc)
    {
        // Every label whose language differs from loc is disabled, so only matching labels stay
        // visible.
        TextObjects.ToList().ForEach(t =>
            t.Object.gameObject.SetActive(t.Language == loc));
    }

    public FragmentumDissolveGroup CurrentActiveLabel
    {
        get
        {
            // FirstOrDefault over this struct array yields a default entry with a null Object when
            // no language matches.
            return TextObjects.FirstOrDefault(o => o.Language == app.model.Settings.CurrentLocalization).Object;
        }
    }

    public void SetActive()
    {
        if (app.model.Data.Cave.IsElementActivated(Id))
            return;

        // The element is marked activated before the animation starts, so a second call returns at
        // the check above.
        app.controller.Data.Cave.ActivateElement(Id);

        CurrentActiveLabel.Dissolve(1);

        // The shrink to zero scale starts 1.1 seconds later, so the dissolve is seen first.
        SuperInvoke.Run(() =>
       {
           transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InQuad);
       }, 1.1f);
    }

    public bool IsActivated
    {
        get
        {
            return app.model.Data.Cave.IsElementActivated(Id);
        }
    }
}
