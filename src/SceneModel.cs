/*
 * Relays scene start-up through a begin event carrying the game status and a separate completion
 * event, and passes location queries and selection to the assigned LocationsModel.
 */
using System;
using System.Collections.Generic;
using thelab.mvc;

public class SceneModel : Model<App>
{
    public LocationsModel Locations;

    public event Action<GameModel.GameStatus> OnInitializationBegin = a => { }; //Action<инфо о запуске>  
    public event Action OnInitializationComplete = () => { }; 

    /// <summary>
    /// Raises only the begin event; OnInitializationComplete fires separately through
    /// CompleteInitialization.
    /// </summary>
    public void Initialize(GameModel.GameStatus status)
    {
        OnInitializationBegin.Invoke(status);
    }


    public void CompleteInitialization()
    {
        OnInitializationComplete.Invoke();
    }


    public void SetLocation(Locations code)
    {
        Locations.SetLocation(code);
    }

    public IEnumerable<LocationModel> GetLocations(GameModeModel.Code gameMode)
    {
        return Locations.GetLocations(gameMode);
    }

    public LocationModel GetDefaultLocation(GameModeModel.Code gameMode)
    {
        return Locations.GetDefaultLocation(gameMode);
    }
}
