using System.Collections.Generic;

/// <summary>
/// Roulette sequences are built by RouletteModel.
/// </summary>
public class RouletteController : thelab.mvc.Controller<App>
{
    private RouletteModel _model { get { return app.model.Game.Roulette; } }

    #region Game API

    public List<RouletteCellData> CreateMixedSequence()
    {
        return _model.CreateMixedSequence();
    }

    #endregion
}
