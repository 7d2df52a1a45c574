/*
 * Serializable tutorial progress: the completed section and task codes, both lists starting empty.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TutorialData : Data
{
    public List<TutorialSectionCode> CompletedSections = new List<TutorialSectionCode>();
    public List<TutorialTaskCode> CompletedTasks = new List<TutorialTaskCode>();
}
