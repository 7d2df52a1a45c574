/// <summary>
/// Gallery unlocks are forwarded to GalleryDataModel.
/// </summary>
public class GalleryController : thelab.mvc.Controller<App>
{
    private GalleryDataModel _model { get { return app.model.Data.Gallery; } }

    #region Game API

    public void UnlockItem(IItemResource item)
    {
        _model.UnlockItem(item);
    }

    #endregion
}
