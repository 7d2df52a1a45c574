/*
 * Holds which game mode is in play: none, quest or arcade.
 */
using thelab.mvc;

public class GameModeModel : Model<App>
{
    public Code code;

    public enum Code
    {
        None,
        Quest,
        Arcade
    }
}
