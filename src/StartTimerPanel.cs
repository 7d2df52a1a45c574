/*
 * Starts a timer with a count of 3 and two callbacks: one pauses the game, the other hides this
 * panel, resumes the game and opens the start screen.
 */
using UnityEngine;

public class StartTimerPanel : PanelView
{
    public StartTimerUIView TimerView;
    public override void Initialize()
    {
        TimerView.ShowTimer(3, () =>
        {
            app.controller.Game.PauseGame();
        },
        () =>
        {
            Hide();
            app.controller.Game.ResumeGame();
            app.controller.Panels.OpenPanel<StartScreenPanel>();
        });
    }
}
