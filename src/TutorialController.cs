/*
 * Starts and completes tutorial tasks or sections looked up by code in the tutorial model. A
 * lookup that yields nothing is ignored through the task type's bool check.
 */
using UnityEngine;

public class TutorialController : thelab.mvc.Controller<App>
{

    #region Game API

    public void StartTask(TutorialTaskCode code)
    {
        var task = app.model.Tutorial.GetTaskEntity(code);

        if (task)
            task.RunTask();
    }

    public void StartSection(TutorialSectionCode code)
    {
        var task = app.model.Tutorial.GetTaskEntity(code);

        if (task)
            task.RunTask();
    }

    public void CompleteTask(TutorialTaskCode code, bool onlyRuning = false)
    {
        var task = app.model.Tutorial.GetTaskEntity(code);

        if (task)
        {
            // With onlyRuning set, a task that is not currently running is left untouched; by
            // default the task is completed whether or not it is running.
            if (onlyRuning && !task.IsRunning)
                return;

            task.CompleteTask();
        }
    }

    public void CompleteSection(TutorialSectionCode code)
    {
        var task = app.model.Tutorial.GetTaskEntity(code);

        if (task)
        {
            task.CompleteTask();
        }
    }

    #endregion
}
