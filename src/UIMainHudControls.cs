/*
 * Shows the on-screen control widget that matches the player's control mode, and hides all of them
 * while GameView.DisplayJoysticks is false. OnEnable subscribes to mode changes, applies the
 * current mode at once and sets the d-pad for cave or quest play. OnDisable removes the handler,
 * so a disabled HUD gets no updates.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using thelab.mvc;

public class UIMainHudControls : View<App>
{
    [SerializeField] private RectTransform _joystick;
    [SerializeField] private RectTransform _tiltJoystick;
    [SerializeField] private RectTransform _dPad;
    [SerializeField] private RectTransform _target;
    [SerializeField] private RectTransform _swipeControl;
    [SerializeField] private RectTransform _secondSwipeControl;
    

    private void Update()
    {
        // Checked every frame: while joysticks are not displayed, every control except the target
        // is switched off, and the activeSelf checks avoid needless SetActive calls.
        if (GameView.DisplayJoysticks)
        {
            return;
        }
        
        // Mode changes never touch the d-pad, so once this hides it, only the next OnEnable shows
        // it again.
        if(_dPad.gameObject.activeSelf)
            _dPad.gameObject.SetActive(false);
        if(_joystick.gameObject.activeSelf)
            _joystick.gameObject.SetActive(false);
        if (_tiltJoystick.gameObject.activeSelf)
            _tiltJoystick.gameObject.SetActive(false);
        if(_swipeControl.gameObject.activeSelf)
            _swipeControl.gameObject.SetActive(false);
        if(_secondSwipeControl.gameObject.activeSelf)
            _secondSwipeControl.gameObject.SetActive(false);

    }

    private void OnEnable()
    {
        app.model.Game.Player.OnControlChanged += OnControlChanged;
        OnControlChanged(app.model.Game.Player.ControlMode);

        _dPad.gameObject.SetActive(app.model.Cave.IsInCave || 
                                   app.model.Game.CurrentGameMode.code == GameModeModel.Code.Quest);
    }

    private void OnDisable()
    {
        app.model.Game.Player.OnControlChanged -= OnControlChanged;
    }

    private void OnControlChanged(ControlMode mode)
    {
        // Joystic selects the stick, Swipe selects both swipe areas, and any other mode selects
        // the tilt joystick.
        if (mode == ControlMode.Joystic)
        {
            OnGyroDisabled();
        }
        else if(mode == ControlMode.Swipe)
        {
            OnSwipeEnabled();
        }
        else
        {
           OnGyroEnabled();
        }
    }

    private void OnGyroEnabled()
    {
        _tiltJoystick.gameObject.SetActive(true);
        _joystick.gameObject.SetActive(false);
        _swipeControl.gameObject.SetActive(false);
        _secondSwipeControl.gameObject.SetActive(false);


        // The target is optional and may be left unassigned; its visibility comes from the
        // collect-by-spot setting, which is asked with true only in tilt mode.
        if (_target != null)
        {
            _target.gameObject.SetActive(app.model.Data.Configuration.General.GetCollectBySpot(true));
        }
    }

    private void OnGyroDisabled()
    {
        _joystick.gameObject.SetActive(true);
        _tiltJoystick.gameObject.SetActive(false);
        _swipeControl.gameObject.SetActive(false);
        _secondSwipeControl.gameObject.SetActive(false);

        if (_target != null)
        {
            _target.gameObject.SetActive(app.model.Data.Configuration.General.GetCollectBySpot(false));
        }
    }

    private void OnSwipeEnabled()
    {
        _joystick.gameObject.SetActive(false);
        _tiltJoystick.gameObject.SetActive(false);
        _swipeControl.gameObject.SetActive(true);
        _secondSwipeControl.gameObject.SetActive(true);
        if (_target != null)
        {
            _target.gameObject.SetActive(app.model.Data.Configuration.General.GetCollectBySpot(false));
        }
    }
}
