/*
 * Computes a search timer length from the configured base time and the location and difficulty
 * factors for the game mode.
 */
using thelab.mvc;
using UnityEngine;

public class TimeConfigModel : Model<App> {

    [SerializeField]
    private Configuration _configFile;
    public Configuration Config{get{return _configFile;}}

    public int GetTimerTimeByObject(LocationModel location, GameModeModel.Code gameMode, DifficultyModel difficult) {
        int objectTime = Config.Objects.SearchTime;
        var locationTimeFactor = 0f;
        var difficultyTimeFactor = 0f;
        // Quest reads the Quest tables; every other mode reads the Arcade tables.
        if (gameMode == GameModeModel.Code.Quest){
            locationTimeFactor = Config.Quest.Maps.Time.GetTimeByLocation(location.Location);
            difficultyTimeFactor = Config.Quest.Difficulties.Time.GetTimeByDifficulty(difficult.Number).TimeFactor;
        }else{
            locationTimeFactor = Config.Arcade.Maps.Time.GetTimeByLocation(location.Location);
            difficultyTimeFactor = Config.Arcade.Difficulties.Time.GetTimeByDifficulty(difficult.Number).TimeFactor;
        }

        // Multiplies the base search time by both factors and rounds the result; for example, 60 ×
        // 1.5 × 0.8 gives 72.
        return Mathf.RoundToInt(objectTime*locationTimeFactor*difficultyTimeFactor);
    }
}
