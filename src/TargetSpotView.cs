/*
 * HUD marker that points at the next item to find. Show aims the marker at that item's scene
 * object and unhides it, while Hide and Start hide it.
 */
using System.Linq;
using UnityEngine;

public class TargetSpotView : thelab.mvc.View<App>
{
    public bl_HudManager Hud;
    private bl_HudInfo _target;

    /// <summary>
    /// Uses the manager's first HUD, and creates one when the list is empty.
    /// </summary>
    private bl_HudInfo target
    {
        get
        {
            if (_target == null)
            {
                _target = Hud.Huds.FirstOrDefault();
            }

            if (_target == null)
            {
                Hud.CreateHud(new bl_HudInfo());
                _target = Hud.Huds.FirstOrDefault();
            }

            return _target;
        }
    }

    /// <summary>
    /// Does nothing without a game status. If the next item has no scene object, an error is logged
    /// and the previous target is kept, but the marker is still shown.
    /// </summary>
    public void Show()
    {
        var gameSession = app.model.Game.Status;
        if (gameSession == null)
        {
            return;
        }

        Hud.LocalPlayer = app.view.Game.Player.cachedTransform;
        OnNextTargetActivated(gameSession.NextFoundedItem);
        target.Hide = false;
    }

    public void Hide()
    {
        target.Hide = true;
    }

    private void Start()
    {
        Hide();
    }

    private void OnNextTargetActivated(IItemResource item)
    {
        var instantiatedItem = app.view.Game.Scene.InstantiatedByModel(item);
        if (instantiatedItem == null)
        {
            Debug.LogError("Cannot find instantiated scene object of " +
                           item.GetIdentifier());
            return;
        }

        UpdateTarget(instantiatedItem.cachedTransform);
    }

    public void UpdateTarget(Transform _transform)
    {
        target.m_Target = _transform;
    }
}
