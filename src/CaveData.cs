/*
 * Saved cave state: quest flag, sign check count, element records, exit pose, award timing and
 * activated interactables. The constructor creates exit and award objects so newly built data has
 * both.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class CaveData : Data
{
    public bool questComplete;
    public int signsCheckCount;
    public List<CaveElementData> elements = new List<CaveElementData>();
    public CaveExitData exitData;
    public CaveAwardsData awardsData;
    public List<CaveInteractableElement> activatedElements = new List<CaveInteractableElement>();

    public CaveData()
    {
        exitData = new CaveExitData();
        awardsData = new CaveAwardsData();
    }
}
