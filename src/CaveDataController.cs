/// <summary>
/// Cave interactions and the quest are forwarded to the saved CaveDataModel.
/// </summary>
public class CaveDataController : thelab.mvc.Controller<App>
{
    private CaveDataModel _model { get { return app.model.Data.Cave; } }

    #region Game API

    public void ActivateElement(CaveInteractableElement id)
    {
        _model.ActivateElement(id);
    }

    public void CheckSign()
    {
        _model.SignChecked();
    }

    public void FinishQuest()
    {
        _model.FinishQuest();
    }

    #endregion
}
