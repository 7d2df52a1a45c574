/*
 * Forwards location, UI and cave scene loading and unloading to the scenes model, passing along an
 * optional callback that defaults to null.
 */
using UnityEngine;
using System;

public class ScenesController : thelab.mvc.Controller<App>
{
    private ScenesModel _model { get { return app.model.Scenes; } }

    #region Game API

    public void LoadLocation(GameModeModel.Code gameMode, Locations location, Action callback = null)
    {
        // GameController passes StartLocationLoading here as the completion callback.
        _model.LoadLocation(gameMode, location, callback);
    }

    public void UnloadLocation(Action callback = null)
    {
        _model.UnloadLocation(callback);
    }

    public void LoadUI(Action callback = null)
    {
        _model.LoadUI(callback);
    }

    public void LoadCave(Action callback = null)
    {
        _model.LoadCave(callback);
    }

    public void UnloadCave(Action callback = null)
    {
        _model.UnloadCave(callback);
    }

    #endregion

}
