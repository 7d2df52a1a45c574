/*
 * Describes one difficulty level of a game mode: its number, whether its challenge is turned off,
 * its unlock state in saved progress, and an attached location model.
 */
using UnityEngine;

public class DifficultyModel : thelab.mvc.Model<App> {

    [Header("Отключение таймера, мусора, рангов:")] 
    [SerializeField] bool IsChallengeDisabled;
    [Tooltip("Разлочена ли сложность - актуально только для эдитора;")]
    [SerializeField]
    bool _isEditorUnlocked = true;

	public int Number;
    public GameModeModel.Code GameMode;

    Ranks _currentStatus = Ranks.None;

    LocationModel _locationModel;

    public DifficultyModel ()
    {
    }

    public bool GetDifficultyUnlocked(GameModeModel.Code gameMode, Locations location)
    {
        return app.model.Data.Configuration.General.IsAllDiffUnlocked || 
            app.model.Data.GameProgress.IsDifficultyUnlocked(gameMode, location, Number);
    }

    public bool IsUnlocked
    {
        get
        {
            var mode = GameMode;
            // Uses the location of the current scene, not the attached LocationModel, so a running
            // scene controller is needed.
            var location = app.controller.Game.Scene.CurrentLocation.Location;
            return GetDifficultyUnlocked(mode, location);
        }
    }

    public bool GetChallengeDisabled ()
    {
        return IsChallengeDisabled;
    }

    public LocationModel Location
    {
        get
        {
            return _locationModel;
        }
    }

    public void SetLocation(LocationModel model)
    {
        _locationModel = model;
    }

    public Ranks CurrentStatus
    {
        get{ return _currentStatus; }
        private set{ _currentStatus = value; }
    }

    public void SetUnlocked(GameModeModel.Code gameMode, Locations location)
    {
        // Records the unlock in saved progress, then resets CurrentStatus. This is the only place
        // that setter is used.
        app.model.Data.GameProgress.UnlockDifficulty(gameMode, location, Number);
        CurrentStatus = Ranks.None;
    }
}
