using System;

[Serializable]
public class CaveElementData
{
    public CaveElement id;
    public bool isUnlocked;
    public bool isActivated;

    /// <summary>
    /// Sets id and isUnlocked; isActivated keeps its default of false.
    /// </summary>
    public CaveElementData(CaveElement id, bool isUnlocked)
    {
        this.id = id;
        this.isUnlocked = isUnlocked;
    }

    public CaveElementData(CaveElement id)
    {
        this.id = id;
        isUnlocked = false;
        isActivated = false;
    }
}
