using UnityEngine;

/// <summary>
/// Cave travel and pause are forwarded to CaveModel; exit point and element unlocks to the saved
/// CaveDataModel. An element is paid for with its configured cost when it is unlocked.
/// </summary>
public class CaveController : thelab.mvc.Controller<App>
{
    private CaveModel _model { get { return app.model.Cave; } }
    private CaveDataModel _data { get { return app.model.Data.Cave; } }

    #region Game API

    public void GoToCave()
    {
        _model.GoToCave();
    }

    public void ExitCave()
    {
        _model.ExitCave();
    }

    public void PauseGame()
    {
        _model.PauseGame();
    }

    public void ResumeGame()
    {
        _model.ResumeGame();
    }

    public void SetExitByPortal(bool value)
    {
        _data.SetExitByPortal(value);
    }

    public void SetExitPosition(Vector3 position)
    {
        _data.SetExitPosition(position);
    }

    public void SetExitRotation(Vector3 rotation)
    {
        _data.SetExitRotation(rotation);
    }

    public void UnlockElement(CaveElement id)
    {
        if (_data.IsElementUnlocked(id))
        {
            return;
        }

        app.controller.Data.Currency.SpendCost(app.model.Data.Configuration.Cave.GetElementCost(id));
        _data.UnlockElement(id);
    }

    #endregion
}
