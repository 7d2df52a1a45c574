/*
 * Holds the player's control mode, whether control is enabled, and a speed multiplier. Speed and
 * visibility values are read from the current dragon. Start restores the saved control mode and
 * falls back to Joystic when none is saved. Changing the mode saves it and re-enables control,
 * raising OnControlChanged. FreezeControl disables control and raises OnControlFreezed.
 */
using System;
using thelab.mvc;
using UnityEngine;

public class PlayerModel : Model<App>
{
    public Action<ControlMode> OnControlChanged = a => { };
    public Action OnControlFreezed = () => { };

    #region Accessors

    public float speedMultiplier { get; private set; }
    public ControlMode ControlMode { get; private set; }
    public bool IsControlEnabled { get; private set; }
    public float Speed { get { return app.model.Game.Dragons.GetCurrentSpeed(); } }
    public float ItemsVisibleDistance { get { return app.model.Game.Dragons.GetCurrentVisibleDistance(); } }
    public float TreasureVisibleAngle { get { return app.model.Game.Dragons.GetCurrentVisibleAngle(app.model.Game.CurrentGameMode.code); } }

    #endregion

    #region Unity

    private void Start()
    {
        // Cleared first so SetControl's equality check does not skip the saved mode. A saved None
        // makes SetControl return early, which triggers the fallback below.
        ControlMode = ControlMode.None;
        SetControl(app.model.Data.Settings.GetData().ControlMode);

        if (ControlMode == ControlMode.None)
            SetControl(InitialControlMode);

        SetSpeedMultiplier(1);
    }

    #endregion

    private ControlMode InitialControlMode
    {
        get
        {
            return ControlMode.Joystic;
        }
    }

    #region Methods

    public void SetControl(ControlMode control)
    {
        // Choosing the current mode again does nothing: no save and no event.
        if (control == ControlMode)
            return;

        ControlMode = control;
        ReleaseControl();
        app.model.Data.Settings.SetControlMode(control);
    }

    public void FreezeControl()
    {
        IsControlEnabled = false;
        OnControlFreezed();
    }

    public void ReleaseControl()
    {
        IsControlEnabled = true;
        OnControlChanged(ControlMode);
    }

    public void Reset()
    {
        // Unlike Start, there is no Joystic fallback here. A saved None leaves ControlMode at
        // None, and the explicit ReleaseControl still raises OnControlChanged.
        ControlMode = ControlMode.None;
        SetControl(app.model.Data.Settings.GetData().ControlMode);
        ReleaseControl();
    }

    public void SetSpeedMultiplier(float multiplier)
    {
        speedMultiplier = multiplier;
    }

    #endregion
}
