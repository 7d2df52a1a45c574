/*
 * Groups the arcade and quest config models and resolves look sensitivity for each game mode.
 */
using UnityEngine;

public class GameModesConfigModel : thelab.mvc.Model<App>
{
    [SerializeField] private Configuration _configFile;
    [SerializeField] private ArcadeConfigModel _arcade;
    [SerializeField] private QuestConfigModel _quest;

    public Configuration Config { get { return _configFile; } }
    public ArcadeConfigModel Arcade { get { return _arcade; } }
    public QuestConfigModel Quest { get { return _quest; } }

    public Vector2 LookSensitivity(GameModeModel.Code mode)
    {
        switch (mode)
        {
            case GameModeModel.Code.Arcade:
                return Arcade.LookSensitivity;
        }
        // Only Arcade has a configured sensitivity; every other mode, Quest included, gets
        // Vector2.one.
        return Vector2.one;
    }
}
