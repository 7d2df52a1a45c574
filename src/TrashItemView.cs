/*
 * A sprite item that hides itself while the Hide power-up runs. When the power-up activates, it
 * waits 1.5 real-time seconds and then hides its cover and itself; when the power-up stops, it
 * shows again. It subscribes to these events in Awake and unsubscribes in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using thelab.mvc;

public class TrashItemView : ItemSpriteView
{
    protected override bool shouldShow
    {
        get
        {
            // The Hide power-up is fetched once and cached; the item should show only while that
            // power-up is inactive.
            return !hideBuff.IsActive;
        }
    }
    private IPowerUp _hideBuff;
    private IPowerUp hideBuff
    {
        get
        {
            if (_hideBuff==null)
            {
                _hideBuff = app.model.Game.PowerUps.GetById(PowerUpId.Hide);
            }
            return _hideBuff;
        }
    }

    public override void Awake()
    {
        base.Awake();
        app.model.Game.PowerUps.OnPowerUpActivate += OnPowerUpActivate;
        app.model.Game.PowerUps.OnPowerUpStopped += OnPowerUpStopped;
    }

    private void OnPowerUpStopped(IPowerUp powerUp)
    {
        if (powerUp.Id != PowerUpId.Hide)
        {
            return;
        }

        Show();
    }

    private void OnPowerUpActivate(IPowerUp powerUp)
    {
        if (powerUp.Id != PowerUpId.Hide)
        {
            return;
        }

        StartCoroutine(HideTrashCoroutine());
    }

    private IEnumerator HideTrashCoroutine()
    {
        // A real-time wait, so the delay still passes when game time is paused.
        yield return new WaitForSecondsRealtime(1.5f);
        _cover.Hide(() => { });
        Hide();
    }


    public override void OnDestroy()
    {
        base.OnDestroy();
        app.model.Game.PowerUps.OnPowerUpActivate -= OnPowerUpActivate;
        app.model.Game.PowerUps.OnPowerUpStopped -= OnPowerUpStopped;
    }
}
