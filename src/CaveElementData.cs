using System;

[Serializable]
public class CaveElementData
{
    public CaveElement id;
    public bool isUnlocked;
    public bool isActivated;

    /// <summary>
    /// Only id is set here; isUnlocked is not assigned from the parameter and keeps its default of
    /// false.
    /// </summary>
    public CaveElementData(CaveElement id, bool isUnlocked)
    {
        this.id = id;
    }

    public CaveElementData(CaveElement id)
    {
        this.id = id;
        isUnlocked = false;
        isActivated = false;
    }
}
